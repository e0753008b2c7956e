/*
 * Builds a receipt-width report layout for FastReport by keeping its whole definition as one XML
 * string and loading it each time an instance is constructed. The constructor calls
 * InitializeComponent, which joins the XML, passes it to LoadFromString and then calls
 * InternalInit, in that order. The layout reads only string report parameters whose names start
 * with p_, so a caller sets those parameters before preparing the report, and each text object
 * prints its bracketed parameter as given. The private one-line helpers forward to System.Math,
 * System.Convert and FastReport's StdFunctions, and the public fields carry the names of the bands
 * and objects declared in the XML.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using FastReport;
using FastReport.Data;
using FastReport.Barcode;
using FastReport.Table;
using FastReport.Utils;

namespace FastReport
{
    /// <summary>
    /// Derives from FastReport.Report, so the pages, dictionary and objects that
    /// InitializeComponent loads become this instance's own.
    /// </summary>
    public class DanfeNfeVarejoEcologica : FastReport.Report
    {
        /// <summary>
        /// A separate field from the instance itself: IsNull passes this field, not this, to
        /// StdFunctions.IsNull, and nothing in this class assigns it.
        /// </summary>
        public Report Report;

        public FastReport.Engine.ReportEngine Engine;

        /// <summary>
        /// Top band, 47.25 high: the logo sits at the left, and three 11.34-high text rows start at
        /// left 62.37 with tops 0, 11.34 and 22.68: emitter info, address and a fixed title.
        /// </summary>
        public PageHeaderBand PageHeader;

        /// <summary>
        /// Contingency banner band, 28.35 high: two centered bold titles of fixed text, framed by
        /// short horizontal lines on each side and full-width rules at its top and bottom; no
        /// parameter feeds it.
        /// </summary>
        public DataBand DivisaoI;

        /// <summary>
        /// Tax summary band, 73.71 high with a dotted bottom border: a gray notice with a dashed
        /// border comes first, then the base and three added amounts, with labels on the left and
        /// values right-aligned at left 179.55.
        /// </summary>
        public DataBand DivisaoIbsCbs;

        /// <summary>
        /// Sits at top 82, which is DivisaoI's top 50.45 plus its height 28.35 (78.8) plus a gap of
        /// 3.2; the bands below keep that spacing, e.g. DivisaoV at 82 + 22.68 + 3.2 = 107.88.
        /// </summary>
        public DataBand DivisaoIV;

        /// <summary>
        /// Change row, one 11.34-high line bound to p_Troco.
        /// </summary>
        public DataBand DivisaoIX;

        /// <summary>
        /// Discount row; like the other single-row bands it uses a label column from 7.56 to 177.66
        /// and a right-aligned value column from 179.55 to 279.72, inside the 281.99 width.
        /// </summary>
        public DataBand DivisaoV;

        public DataBand DivisaoVI;

        public DataBand DivisaoVII;

        /// <summary>
        /// Amount-to-pay band; CanGrow lets it lengthen when the payment type or paid value text,
        /// which can also grow, wraps onto more lines.
        /// </summary>
        public DataBand DivisaoVIII;

        /// <summary>
        /// Access key band: a fixed bold heading, then the URL and the key centered across 270.27;
        /// only the key text and the band can grow.
        /// </summary>
        public DataBand DivisaoX;

        /// <summary>
        /// Single bold centered line bound to p_AmbHomol; the band grows if that text wraps.
        /// </summary>
        public DataBand DivisaoXI;

        /// <summary>
        /// QR code on the left and a text column on the right that starts at 141.75, which is the
        /// code's left 3.78 plus its width 132.3 plus a 5.67 gap.
        /// </summary>
        public DataBand DivisaoXII;

        /// <summary>
        /// Container band with no height of its own that nests Data1, Data2 and Data3, so the three
        /// message rows print one after another, each growing to fit its text.
        /// </summary>
        public DataBand DivisaoXIII;

        /// <summary>
        /// Footer holding a fixed one-line text and a small JPEG logo at left 255.15, right at the
        /// text's right edge (9.45 + 245.7 = 255.15).
        /// </summary>
        public PageFooterBand PageFooter;

        /// <summary>
        /// The page is 74.6 mm wide with zero side margins, which in FastReport's 96-per-inch units
        /// is 74.6 / 25.4 × 96 ≈ 281.95, matching the 281.99 band width; UnlimitedHeight lets the
        /// page length follow the content rather than the 107 mm paper height.
        /// </summary>
        public ReportPage NFCeEcologica;

        /// <summary>
        /// QR code whose content comes from p_QRCode, drawn in a fixed 132.3 square with AutoSize
        /// off, UTF-8 encoding, low (L) error correction and a quiet zone, and without printed
        /// text.
        /// </summary>
        public BarcodeObject Barcode1;

        /// <summary>
        /// First message row, bound to p_MsgImpressao, bold and centered; GrowToBottom stretches
        /// the text object to the grown height of its band.
        /// </summary>
        public DataBand Data1;

        /// <summary>
        /// Second message row; of the three rows, only its text object sets MergeMode to Vertical.
        /// </summary>
        public DataBand Data2;

        /// <summary>
        /// Third message row, bound to p_InfoComplement.
        /// </summary>
        public DataBand Data3;

        /// <summary>
        /// Full-width rule at the top of DivisaoI; Line6 closes the band at 27.97, and Line2–Line5
        /// and Line7–Line10 are 56.7-wide rungs at left 0 and at left 224.91 (224.91 + 56.7 =
        /// 281.61, the right edge).
        /// </summary>
        public LineObject Line1;

        public LineObject Line2;

        public LineObject Line3;

        public LineObject Line4;

        public LineObject Line5;

        public LineObject Line6;

        public LineObject Line7;

        public LineObject Line8;

        public LineObject Line9;

        public LineObject Line10;

        public PictureObject LogoRodape;

        /// <summary>
        /// Header image in PNG, 57.46 wide at left 4.16, so it ends just before the text column at
        /// 62.37.
        /// </summary>
        public PictureObject imgLogo;

        /// <summary>
        /// Fixed footer text, not bound to any parameter.
        /// </summary>
        public TextObject MsgRodape;

        /// <summary>
        /// Fixed notice text on a dark gray fill with a dashed border, at the top of the tax band.
        /// </summary>
        public TextObject Text1;

        public TextObject lblAmbHomol;

        public TextObject lblChave;

        public TextObject lblChaveAcessTitle;

        public TextObject lblDesconto;

        public TextObject lblDescontoTitle;

        public TextObject lblDocAuxNFCeTitle;

        public TextObject lblDtHrReceb;

        public TextObject lblEmitContTitle;

        public TextObject lblEnderecoEmit;

        /// <summary>
        /// Shows the fixed heading of the paid-value column, not a parameter; the payment type
        /// itself is printed by lblTipoPag.
        /// </summary>
        public TextObject lblFormaPag;

        public TextObject lblFormaPagTitle;

        public TextObject lblFrete;

        public TextObject lblFreteTitle;

        public TextObject lblInfoCompl;

        public TextObject lblInfoConsumidor;

        public TextObject lblInfosEmit;

        public TextObject lblInfosNFCe;

        public TextObject lblLeiDilma;

        /// <summary>
        /// Shares its rectangle with lblNumProt (left 141.75, top 56.7, width 134.19), so when both
        /// have text they print over each other.
        /// </summary>
        public TextObject lblMsgFiscal;

        public TextObject lblMsgImpress;

        public TextObject lblNumProt;

        public TextObject lblPendAutTitle;

        /// <summary>
        /// Fixed text sharing top 69.93 and the same column with lblDtHrReceb, overlapping the same
        /// way lblMsgFiscal and lblNumProt do.
        /// </summary>
        public TextObject lblPendenteAut;

        public TextObject lblQtdItens;

        public TextObject lblQtdItensTitle;

        public TextObject lblTipoPag;

        public TextObject lblTroco;

        public TextObject lblTrocoTitle;

        public TextObject lblUrlDanfe;

        /// <summary>
        /// Bold amount from p_vNF, printed in the bold "Valor a pagar" row.
        /// </summary>
        public TextObject lblVlrNF;

        public TextObject lblVlrOutros;

        public TextObject lblVlrOutrosTitle;

        /// <summary>
        /// Paid-value column, bound to p_VlrPag; it can grow in step with lblTipoPag beside it.
        /// </summary>
        public TextObject lblVlrPAg;

        public TextObject lblVlrPagarTitle;

        public TextObject lblVlrTotal;

        public TextObject lblVlrTotalTitle;
        /// <summary>
        /// Text2 to Text5 are the fixed labels of the tax band; Text3 to Text5 start at left 74.84,
        /// indented from Text2 at 7.56.
        /// </summary>
        public TextObject Text2;
        public TextObject Text3;
        public TextObject Text4;
        public TextObject Text5;
        /// <summary>
        /// Text7 to Text10 hold the tax values; top to bottom they run Text10 (22.68), Text8
        /// (34.02), Text7 (45.36), Text9 (56.7), not in name order.
        /// </summary>
        public TextObject Text7;
        public TextObject Text8;
        public TextObject Text9;
        public TextObject Text10;

        /// <summary>
        /// Returns null for every expression and ignores Value, so this class itself evaluates no
        /// expression text.
        /// </summary>
        protected override object CalcExpression(string expression, Variant Value)
        {
            return null;
        }

        /// <summary>
        /// Math.Abs throws OverflowException for the type's minimum, here -128, because +128 does
        /// not fit; the short, int and long overloads below behave the same way at their minimums.
        /// </summary>
        private sbyte Abs(sbyte value)
        {
            return Math.Abs(value);
        }

        private short Abs(short value)
        {
            return Math.Abs(value);
        }

        private int Abs(int value)
        {
            return Math.Abs(value);
        }

        private long Abs(long value)
        {
            return Math.Abs(value);
        }

        private float Abs(float value)
        {
            return Math.Abs(value);
        }

        private double Abs(double value)
        {
            return Math.Abs(value);
        }

        private decimal Abs(decimal value)
        {
            return Math.Abs(value);
        }

        /// <summary>
        /// Inputs outside -1..1 give NaN rather than an exception; Acos, Asin and Atan all return
        /// radians.
        /// </summary>
        private double Acos(double d)
        {
            return Math.Acos(d);
        }

        private double Asin(double d)
        {
            return Math.Asin(d);
        }

        private double Atan(double d)
        {
            return Math.Atan(d);
        }

        /// <summary>
        /// Rounds toward positive infinity: -2.3 becomes -2 and 2.1 becomes 3.
        /// </summary>
        private double Ceiling(double a)
        {
            return Math.Ceiling(a);
        }

        private decimal Ceiling(decimal d)
        {
            return Math.Ceiling(d);
        }

        private double Cos(double d)
        {
            return Math.Cos(d);
        }

        private double Exp(double d)
        {
            return Math.Exp(d);
        }

        /// <summary>
        /// Rounds toward negative infinity: -2.7 becomes -3, whereas Truncate gives -2.
        /// </summary>
        private double Floor(double d)
        {
            return Math.Floor(d);
        }

        private decimal Floor(decimal d)
        {
            return Math.Floor(d);
        }

        /// <summary>
        /// Natural logarithm; 0 gives negative infinity and negative inputs give NaN, with no
        /// exception.
        /// </summary>
        private double Log(double d)
        {
            return Math.Log(d);
        }

        /// <summary>
        /// With one overload per numeric type, mixed arguments resolve by implicit conversion, e.g.
        /// Maximum(1, 2.5) picks the double overload; the Minimum overloads resolve the same way.
        /// </summary>
        private int Maximum(int val1, int val2)
        {
            return FastReport.Functions.StdFunctions.Maximum(val1, val2);
        }

        private long Maximum(long val1, long val2)
        {
            return FastReport.Functions.StdFunctions.Maximum(val1, val2);
        }

        private float Maximum(float val1, float val2)
        {
            return FastReport.Functions.StdFunctions.Maximum(val1, val2);
        }

        private double Maximum(double val1, double val2)
        {
            return FastReport.Functions.StdFunctions.Maximum(val1, val2);
        }

        private decimal Maximum(decimal val1, decimal val2)
        {
            return FastReport.Functions.StdFunctions.Maximum(val1, val2);
        }

        private int Minimum(int val1, int val2)
        {
            return FastReport.Functions.StdFunctions.Minimum(val1, val2);
        }

        private long Minimum(long val1, long val2)
        {
            return FastReport.Functions.StdFunctions.Minimum(val1, val2);
        }

        private float Minimum(float val1, float val2)
        {
            return FastReport.Functions.StdFunctions.Minimum(val1, val2);
        }

        private double Minimum(double val1, double val2)
        {
            return FastReport.Functions.StdFunctions.Minimum(val1, val2);
        }

        private decimal Minimum(decimal val1, decimal val2)
        {
            return FastReport.Functions.StdFunctions.Minimum(val1, val2);
        }

        /// <summary>
        /// Math.Round without a mode rounds halves to even: 2.5 gives 2 and 3.5 gives 4; the
        /// overloads with digits do the same at the given place, e.g. Round(2.345m, 2) gives 2.34.
        /// </summary>
        private double Round(double a)
        {
            return Math.Round(a);
        }

        private decimal Round(decimal d)
        {
            return Math.Round(d);
        }

        private double Round(double value, int digits)
        {
            return Math.Round(value, digits);
        }

        private decimal Round(decimal d, int decimals)
        {
            return Math.Round(d, decimals);
        }

        private double Sin(double a)
        {
            return Math.Sin(a);
        }

        /// <summary>
        /// Negative inputs give NaN rather than an exception.
        /// </summary>
        private double Sqrt(double d)
        {
            return Math.Sqrt(d);
        }

        private double Tan(double a)
        {
            return Math.Tan(a);
        }

        /// <summary>
        /// Drops the fraction toward zero: -2.7 gives -2 and 2.7 gives 2.
        /// </summary>
        private double Truncate(double d)
        {
            return Math.Truncate(d);
        }

        private decimal Truncate(decimal d)
        {
            return Math.Truncate(d);
        }

        private int Asc(char c)
        {
            return FastReport.Functions.StdFunctions.Asc(c);
        }

        private char Chr(int i)
        {
            return FastReport.Functions.StdFunctions.Chr(i);
        }

        private string Insert(string s, int startIndex, string value)
        {
            return FastReport.Functions.StdFunctions.Insert(s, startIndex, value);
        }

        private int Length(string s)
        {
            return FastReport.Functions.StdFunctions.Length(s);
        }

        private string LowerCase(string s)
        {
            return FastReport.Functions.StdFunctions.LowerCase(s);
        }

        private string PadLeft(string s, int totalWidth)
        {
            return FastReport.Functions.StdFunctions.PadLeft(s, totalWidth);
        }

        private string PadLeft(string s, int totalWidth, char paddingChar)
        {
            return FastReport.Functions.StdFunctions.PadLeft(s, totalWidth, paddingChar);
        }

        private string PadRight(string s, int totalWidth)
        {
            return FastReport.Functions.StdFunctions.PadRight(s, totalWidth);
        }

        private string PadRight(string s, int totalWidth, char paddingChar)
        {
            return FastReport.Functions.StdFunctions.PadRight(s, totalWidth, paddingChar);
        }

        private string Remove(string s, int startIndex)
        {
            return FastReport.Functions.StdFunctions.Remove(s, startIndex);
        }

        private string Remove(string s, int startIndex, int count)
        {
            return FastReport.Functions.StdFunctions.Remove(s, startIndex, count);
        }

        private string Replace(string s, string oldValue, string newValue)
        {
            return FastReport.Functions.StdFunctions.Replace(s, oldValue, newValue);
        }

        private string Substring(string s, int startIndex)
        {
            return FastReport.Functions.StdFunctions.Substring(s, startIndex);
        }

        private string Substring(string s, int startIndex, int length)
        {
            return FastReport.Functions.StdFunctions.Substring(s, startIndex, length);
        }

        private string TitleCase(string s)
        {
            return FastReport.Functions.StdFunctions.TitleCase(s);
        }

        private string Trim(string s)
        {
            return FastReport.Functions.StdFunctions.Trim(s);
        }

        private string UpperCase(string s)
        {
            return FastReport.Functions.StdFunctions.UpperCase(s);
        }

        private DateTime AddDays(DateTime date, double value)
        {
            return FastReport.Functions.StdFunctions.AddDays(date, value);
        }

        private DateTime AddHours(DateTime date, double value)
        {
            return FastReport.Functions.StdFunctions.AddHours(date, value);
        }

        private DateTime AddMinutes(DateTime date, double value)
        {
            return FastReport.Functions.StdFunctions.AddMinutes(date, value);
        }

        private DateTime AddMonths(DateTime date, int value)
        {
            return FastReport.Functions.StdFunctions.AddMonths(date, value);
        }

        private DateTime AddSeconds(DateTime date, double value)
        {
            return FastReport.Functions.StdFunctions.AddSeconds(date, value);
        }

        private DateTime AddYears(DateTime date, int value)
        {
            return FastReport.Functions.StdFunctions.AddYears(date, value);
        }

        private TimeSpan DateDiff(DateTime date1, DateTime date2)
        {
            return FastReport.Functions.StdFunctions.DateDiff(date1, date2);
        }

        private DateTime DateSerial(int year, int month, int day)
        {
            return FastReport.Functions.StdFunctions.DateSerial(year, month, day);
        }

        private int Day(DateTime date)
        {
            return FastReport.Functions.StdFunctions.Day(date);
        }

        private string DayOfWeek(DateTime date)
        {
            return FastReport.Functions.StdFunctions.DayOfWeek(date);
        }

        private int DayOfYear(DateTime date)
        {
            return FastReport.Functions.StdFunctions.DayOfYear(date);
        }

        private int DaysInMonth(int year, int month)
        {
            return FastReport.Functions.StdFunctions.DaysInMonth(year, month);
        }

        private int Hour(DateTime date)
        {
            return FastReport.Functions.StdFunctions.Hour(date);
        }

        private int Minute(DateTime date)
        {
            return FastReport.Functions.StdFunctions.Minute(date);
        }

        private int Month(DateTime date)
        {
            return FastReport.Functions.StdFunctions.Month(date);
        }

        private string MonthName(int month)
        {
            return FastReport.Functions.StdFunctions.MonthName(month);
        }

        private int Second(DateTime date)
        {
            return FastReport.Functions.StdFunctions.Second(date);
        }

        private int WeekOfYear(DateTime date)
        {
            return FastReport.Functions.StdFunctions.WeekOfYear(date);
        }

        private int Year(DateTime date)
        {
            return FastReport.Functions.StdFunctions.Year(date);
        }

        private string Format(string format, params object[] args)
        {
            return FastReport.Functions.StdFunctions.Format(format, args);
        }

        private string FormatCurrency(object value)
        {
            return FastReport.Functions.StdFunctions.FormatCurrency(value);
        }

        private string FormatCurrency(object value, int decimalDigits)
        {
            return FastReport.Functions.StdFunctions.FormatCurrency(value, decimalDigits);
        }

        private string FormatDateTime(DateTime value)
        {
            return FastReport.Functions.StdFunctions.FormatDateTime(value);
        }

        private string FormatDateTime(DateTime value, string format)
        {
            return FastReport.Functions.StdFunctions.FormatDateTime(value, format);
        }

        private string FormatNumber(object value)
        {
            return FastReport.Functions.StdFunctions.FormatNumber(value);
        }

        private string FormatNumber(object value, int decimalDigits)
        {
            return FastReport.Functions.StdFunctions.FormatNumber(value, decimalDigits);
        }

        private string FormatPercent(object value)
        {
            return FastReport.Functions.StdFunctions.FormatPercent(value);
        }

        private string FormatPercent(object value, int decimalDigits)
        {
            return FastReport.Functions.StdFunctions.FormatPercent(value, decimalDigits);
        }

        /// <summary>
        /// Convert.ToBoolean gives false for null and throws FormatException for strings other than
        /// true or false in any letter case.
        /// </summary>
        private bool ToBoolean(object value)
        {
            return System.Convert.ToBoolean(value);
        }

        /// <summary>
        /// Throws OverflowException outside 0..255; a double is rounded to even first, so 255.4
        /// gives 255 but 255.5 rounds to 256 and throws.
        /// </summary>
        private byte ToByte(object value)
        {
            return System.Convert.ToByte(value);
        }

        private char ToChar(object value)
        {
            return System.Convert.ToChar(value);
        }

        /// <summary>
        /// Null gives DateTime.MinValue; strings are parsed with the current culture, so the same
        /// text can read differently on another machine.
        /// </summary>
        private DateTime ToDateTime(object value)
        {
            return System.Convert.ToDateTime(value);
        }

        /// <summary>
        /// Null gives 0 rather than an exception.
        /// </summary>
        private decimal ToDecimal(object value)
        {
            return System.Convert.ToDecimal(value);
        }

        private double ToDouble(object value)
        {
            return System.Convert.ToDouble(value);
        }

        /// <summary>
        /// Null gives 0, and doubles round halves to even, so 2.5 gives 2 and 3.5 gives 4.
        /// </summary>
        private int ToInt32(object value)
        {
            return System.Convert.ToInt32(value);
        }

        private string ToRoman(object value)
        {
            return FastReport.Functions.StdFunctions.ToRoman(value);
        }

        private float ToSingle(object value)
        {
            return System.Convert.ToSingle(value);
        }

        /// <summary>
        /// An overload taking an argument, not an override of object.ToString(); Convert.ToString
        /// gives an empty string for null.
        /// </summary>
        private string ToString(object value)
        {
            return System.Convert.ToString(value);
        }

        private string ToWords(object value)
        {
            return FastReport.Functions.StdFunctions.ToWords(value);
        }

        private string ToWords(object value, string currencyName)
        {
            return FastReport.Functions.StdFunctions.ToWords(value, currencyName);
        }

        private string ToWords(object value, string one, string many)
        {
            return FastReport.Functions.StdFunctions.ToWords(value, one, many);
        }

        private string ToWordsIn(object value)
        {
            return FastReport.Functions.StdFunctions.ToWordsIn(value);
        }

        private string ToWordsIn(object value, string currencyName)
        {
            return FastReport.Functions.StdFunctions.ToWordsIn(value, currencyName);
        }

        private string ToWordsIn(object value, string one, string many)
        {
            return FastReport.Functions.StdFunctions.ToWordsIn(value, one, many);
        }

        private string ToWordsDe(object value)
        {
            return FastReport.Functions.StdFunctions.ToWordsDe(value);
        }

        private string ToWordsDe(object value, string currencyName)
        {
            return FastReport.Functions.StdFunctions.ToWordsDe(value, currencyName);
        }

        private string ToWordsDe(object value, string one, string many)
        {
            return FastReport.Functions.StdFunctions.ToWordsDe(value, one, many);
        }

        private string ToWordsEnGb(object value)
        {
            return FastReport.Functions.StdFunctions.ToWordsEnGb(value);
        }

        private string ToWordsEnGb(object value, string currencyName)
        {
            return FastReport.Functions.StdFunctions.ToWordsEnGb(value, currencyName);
        }

        private string ToWordsEnGb(object value, string one, string many)
        {
            return FastReport.Functions.StdFunctions.ToWordsEnGb(value, one, many);
        }

        private string ToWordsEs(object value)
        {
            return FastReport.Functions.StdFunctions.ToWordsEs(value);
        }

        private string ToWordsEs(object value, string currencyName)
        {
            return FastReport.Functions.StdFunctions.ToWordsEs(value, currencyName);
        }

        private string ToWordsEs(object value, string one, string many)
        {
            return FastReport.Functions.StdFunctions.ToWordsEs(value, one, many);
        }

        private string ToWordsFr(object value)
        {
            return FastReport.Functions.StdFunctions.ToWordsFr(value);
        }

        private string ToWordsFr(object value, string currencyName)
        {
            return FastReport.Functions.StdFunctions.ToWordsFr(value, currencyName);
        }

        private string ToWordsFr(object value, string one, string many)
        {
            return FastReport.Functions.StdFunctions.ToWordsFr(value, one, many);
        }

        private string ToWordsNl(object value)
        {
            return FastReport.Functions.StdFunctions.ToWordsNl(value);
        }

        private string ToWordsNl(object value, string currencyName)
        {
            return FastReport.Functions.StdFunctions.ToWordsNl(value, currencyName);
        }

        private string ToWordsNl(object value, string one, string many)
        {
            return FastReport.Functions.StdFunctions.ToWordsNl(value, one, many);
        }

        private string ToWordsRu(object value)
        {
            return FastReport.Functions.StdFunctions.ToWordsRu(value);
        }

        private string ToWordsRu(object value, string currencyName)
        {
            return FastReport.Functions.StdFunctions.ToWordsRu(value, currencyName);
        }

        private string ToWordsRu(object value, bool male, string one, string two, string many)
        {
            return FastReport.Functions.StdFunctions.ToWordsRu(value, male, one, two, many);
        }

        private string ToWordsUkr(object value)
        {
            return FastReport.Functions.StdFunctions.ToWordsUkr(value);
        }

        private string ToWordsUkr(object value, string currencyName)
        {
            return FastReport.Functions.StdFunctions.ToWordsUkr(value, currencyName);
        }

        private string ToWordsUkr(object value, bool male, string one, string two, string many)
        {
            return FastReport.Functions.StdFunctions.ToWordsUkr(value, male, one, two, many);
        }

        private string ToWordsSp(object value, string currencyName)
        {
            return FastReport.Functions.StdFunctions.ToWordsSp(value, currencyName);
        }

        private string ToWordsSp(object value)
        {
            return FastReport.Functions.StdFunctions.ToWordsSp(value);
        }

        private string ToWordsSp(object value, string one, string many)
        {
            return FastReport.Functions.StdFunctions.ToWordsSp(value, one, many);
        }

        private string ToWordsPersian(object value, string currencyName)
        {
            return FastReport.Functions.StdFunctions.ToWordsPersian(value, currencyName);
        }

        private string ToWordsPersian(object value)
        {
            return FastReport.Functions.StdFunctions.ToWordsPersian(value);
        }

        private string ToWordsPersian(object value, string one, string many)
        {
            return FastReport.Functions.StdFunctions.ToWordsPersian(value, one, many);
        }

        private string ToLetters(object value)
        {
            return FastReport.Functions.StdFunctions.ToLetters(value);
        }

        private string ToLetters(object value, bool isUpper)
        {
            return FastReport.Functions.StdFunctions.ToLetters(value, isUpper);
        }

        private string ToLettersRu(object value)
        {
            return FastReport.Functions.StdFunctions.ToLettersRu(value);
        }

        private string ToLettersRu(object value, bool isUpper)
        {
            return FastReport.Functions.StdFunctions.ToLettersRu(value, isUpper);
        }

        private string ToWordsPl(object value, string currencyName)
        {
            return FastReport.Functions.StdFunctions.ToWordsPl(value, currencyName);
        }

        private string ToWordsPl(object value)
        {
            return FastReport.Functions.StdFunctions.ToWordsPl(value);
        }

        private string ToWordsPl(object value, string one, string many)
        {
            return FastReport.Functions.StdFunctions.ToWordsPl(value, one, many);
        }

        /// <summary>
        /// The choices are ordinary arguments, so every one is evaluated before the call, whichever
        /// gets picked.
        /// </summary>
        private object Choose(double index, params object[] choice)
        {
            return FastReport.Functions.StdFunctions.Choose(index, choice);
        }

        /// <summary>
        /// truePart and falsePart are both evaluated before the call, so neither side is skipped as
        /// it would be with the ?: operator.
        /// </summary>
        private object IIf(bool expression, object truePart, object falsePart)
        {
            return FastReport.Functions.StdFunctions.IIf(expression, truePart, falsePart);
        }

        private object Switch(params object[] expressions)
        {
            return FastReport.Functions.StdFunctions.Switch(expressions);
        }

        /// <summary>
        /// Passes the Report field rather than this instance to StdFunctions.IsNull.
        /// </summary>
        private bool IsNull(string name)
        {
            return FastReport.Functions.StdFunctions.IsNull(Report, name);
        }

        /// <summary>
        /// Appends fixed chunks into one XML string, and the chunk boundaries fall mid-token, so
        /// only the joined text is valid XML. LoadFromString must run before InternalInit. Every
        /// dictionary parameter is a String with an empty default, so any parameter left unset
        /// prints as blank; both logos are embedded inline as base64 image data.
        /// </summary>
        private void InitializeComponent()
        {
            string resourceText =
                "\uFEFF<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<Report ScriptLanguage=\"CSharp\" ReportInfo." +
                "Created=\"10/20/2021 14:16:04\" ReportInfo.Modified=\"07/14/2025 19:24:30\" ReportInfo.Creat" +
                "orVersion=\"2024.2.0.0\">\r\n  <Dictionary>\r\n    <Parameter Name=\"p_InfosEmit\" DataTyp" +
                "e=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_EnderecoEmit\" DataType=\"Sys" +
                "tem.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_cProd\" DataType=\"System.String\" " +
                "AsString=\"\"/>\r\n    <Parameter Name=\"p_xProd\" DataType=\"System.String\" AsString=\"\"/" +
                ">\r\n    <Parameter Name=\"p_qTrib\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Para" +
                "meter Name=\"p_VlUnitProd\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Nam" +
                "e=\"p_vTotal\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_QtdTota" +
                "lProd\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_VlrTotalProd\"" +
                " DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_Desconto\" DataType=\"S" +
                "ystem.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_VlrOutros\" DataType=\"System.String" +
                "\" AsString=\"\"/>\r\n    <Parameter Name";
            resourceText +=
                "=\"p_Frete\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_vNF\" DataTy" +
                "pe=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_FormaPag\" DataType=\"System.S" +
                "tring\" AsString=\"\"/>\r\n    <Parameter Name=\"p_TipoPag\" DataType=\"System.String\" AsStr" +
                "ing=\"\"/>\r\n    <Parameter Name=\"p_VlrPag\" DataType=\"System.String\" AsString=\"\"/>\r\n   " +
                " <Parameter Name=\"p_Troco\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name" +
                "=\"p_UrlDanfe\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_Chave\"" +
                " DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_AmbHomol\" DataType=\"S" +
                "ystem.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_InfoConsumidor\" DataType=\"System.S" +
                "tring\" AsString=\"\"/>\r\n    <Parameter Name=\"p_InfosNFCe\" DataType=\"System.String\" AsS" +
                "tring=\"\"/>\r\n    <Parameter Name=\"p_MsgFiscal\" DataType=\"System.String\" AsString=\"\"/>\r\n" +
                "    <Parameter Name=\"p_NumProt\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter" +
                " Name=\"p_DtHrRecebimento\" ";
            resourceText +=
                "DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_MsgImpressao\" DataTyp" +
                "e=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_LeiDilma\" DataType=\"System" +
                ".String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_InfoComplement\" DataType=\"System.Stri" +
                "ng\" AsString=\"\"/>\r\n    <Parameter Name=\"p_QRCode\" DataType=\"System.String\" AsString" +
                "=\"\"/>\r\n    <Parameter Name=\"p_valorBaseIbsCbs\" DataType=\"System.String\" AsString=\"\"/" +
                ">\r\n    <Parameter Name=\"p_valorCbs\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Par" +
                "ameter Name=\"p_valorIbsUf\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Na" +
                "me=\"p_valorIbsMun\" DataType=\"System.String\" AsString=\"\"/>\r\n  </Dictionary>\r\n  <Repo" +
                "rtPage Name=\"NFCeEcologica\" PaperWidth=\"74.6\" PaperHeight=\"107\" LeftMargin=\"0\" RightMarg" +
                "in=\"0\" Watermark.Font=\"Arial, 60pt\" UnlimitedHeight=\"true\">\r\n    <PageHeaderBand Name=" +
                "\"PageHeader\" Width=\"281.99\" Height=\"47.25\">\r\n      <PictureObject Name=\"imgLogo\" Left=" +
                "\"4.16\" Width=\"57.46\" Height=\"34.";
            resourceText +=
                "02\" ImageFormat=\"Png\" Image=\"iVBORw0KGgoAAAANSUhEUgAAAPAAAACdCAYAAACKP/UWAAAABGdBTUEAALGPC/xhBQAAOr9JREFUeF7tnQecJkWZ/1lg04SdTawuLMIuSlLBCIcggoAgiifqnaeYOUVOPRXR+59ZURHFA07UMxxmPA8kKaAiplORDIISJC1J0pLTLsH/99v009bb88aZd2bemenn8/l9qrq6cj2/quru6qq1prjMAGuDmWAJ2HTdddfdbp111tlr5syZb8T+3lmzZh0yZ86crw0ODp4wMDDwW3BuX1/fm/OwlVRSSZelHwzNnTt3GSR8OubemO9ae+21DwXfmjdv3o8h5Jm4XwI5bwD3c/+vkPWvEPevM2bM+CvhCxAmcxPe1w2/d2C+FEwkiU07UEklU0I2mD179vmMkndJPK4LQnotUctuklIziKp7M0h0TUbha/v7+5+GfazEWcEAWAgeBzYAK+hwtsTcCfMVmG+iTO+wo8JeSSWTWyDhlzAKogXZwhQSVZNRuHCrhxh1I6z2CAt5MpPrP9BhPBH7aMQp/CBYCjYHf0en8g+k+3HSOQHzAtJYif0OiPoQ94s8Rn7Av4BKKpncgqJfGdPcMoJ0KXElZxA13OrBsJIlRnDBFDxzI72fMRI7QrYrs8DjwdMJ+xJMn7OPJi/ng78Q14O4PQpSghYdiHn2mrIW97C/DbOSSia1zEH5V2MWhJTMQbqU2LoFodshcJBGkEbNPeMC/4t9EagnsyD7hsSxMwT8V8j2FdI+Q7LSmawu50VThJtmuVOKawmdh3k7qKSSySsQYRuMQrFTogUZJKKECfdGCFIbT4RNw8W9ILZ2nruP47l4fa6VJZB2e9z/Dbdj8X8hbqvmz5+f+Xf0jvhScuK3sBtn2FPoPydtcY35CbAuqKSSySko/PslRarconydjqbeC6R+ypBMxL06wqZxpERjdL2Ye8dA+j+C27h+JOKOKW8QNk1Tez3C6jf8l+9HHvL8n4B9CFRSyeQUFPp4jLpEiNH";
            resourceText +=
                "Oe3E/V/xwexjcCi6FML/D/STsR4L34te3vduBHYjnHsMaX0riZjCNeu4i8hAkNc56/slHZqb3wi0P8xfsG4JKKukJmQ22AP+Aon4YfAsl/QXmBeBi8AeU/jSU9yD8ZIrL/fNiuiviZRVT6Ucwb+behYaBfN8k/Cdx2w+8EDwF+BJqAZgH+oDpOyX1DXF8Z92QKe4awg5LY6SoR8iAZdFNSHAR/oPwqRvl8hGikkomTCTRG8EJEOMWzDU8VxZKXEYoNVPTc/Hr4o0bQabQoeA5vgHWAxJyHTAigSC+NS6IozlaBPk003w7wocfyxp2EWFiSi5y/+8B1aKOSsZV1kb5noV5HIp6n8oZo2g7U9RQZvAWwmdvoFPkZL8X+/PBaOXdoIhbApXJNRIkZcgIHOXP857ZfSGnP+tEtwgTdZSHcRq9GFRSybiICxeOR/mc4maKWFbmsLfC3Llz7w/Fj2ltKLdx4vZ77I7CI5V1IexPMLN8BZG8boW0TI3QqKz522q/C99Z7156bTqDg4Mu76ykkjGXJ6CAVwYJYjoYyh7X6VSyEeopf8SjKdny63eCkcos8uoIVzedZtBPK3/Wg/kU1Mt9uN2Em48G/w9sBRZQzp9a1iiT4QJRB9y7DXM0HVUllbQWRopTMArl1YwRtB1SlBFhjCt9Ngzk7n8Bm3A9EpkDSZyKF/FHfkcC82uehGSko7ob90vAiaSzDyT2xZwrtlJZyr2ax4QgdFzncX4R+4if9SuppB1ZGQoco0d5tI37cZ0o/RrtgbhfHpWCYGk8TKU/hTkSWUL+Ho30gsSR904Q5SDsPZgXYX4H938CLgJpRjyCzjgRc1hdpfnI6+G1oHqhVcnYCIp4OUamyEGKUMogW7h7jVLeC2kuRlH/G7d39/X1XRCETZXXMBE+TMGIdivxfw/79mAkspdxR57SdFohzR/5Xk3YP2L/Gu6vwlwG/FTVrmwN1pQ7qxR53h4gfjuFTuKupJL2BEVWieuSLRSe0XIVpP0N9o/j5vfajYDfZ5XtuX8DZua3Hpl";
            resourceText +=
                "9mUV4iSvpdwB+3x2REM+XIw1fHjm6m2eXPmoHjzQChFpNvpxxfJfwksq/l/xVcCQyhzh/gJnlJa23gATOSXwH8C+luaCSSroq/iKXKVw68ubrl3+J21sw/cfVFzL1RhGnmm+BTPcHsVISQ97bsX+ZeJ6BOQeMVrYg/h2I147guSU4qrtSqy7Iw99hPgmMuAMpyU6UO3tzHwQO0gqv4x55vp/6+Ar5fgJulVTSNTk/CBwYHBzUXIPC+124HelDMb8fHYDAfgcK60uczUD5JdBUEf8dPjHIG0jJG9f6cSbC9R/AtqB6Lq5k9OIzLEahbCkJgc+G7coSppQXugMH9kPAdBlp9qajyv4ZLhO3jCAy9eS35A+B+aCSSkYlfwrFS0cSlEzzKNDJ6Omz8XT79rmAuvqxdVdv5E3dgsDafcwAv8Puzh+VVDJiuQoUz60iGYV9wVWNEq3lqeA0UJA2yJoSWEQ9654/uvgm+8OYI32ZVsl0FpTs5rKShQIysjzM9QpQSWvxZd6m1OeXIOQq8GiMtiKt47SzDD/51wBH42rhRyVtyxwU68F0VKhj7gMq6Uz8keHtkPNqno/v8W081zV1W88N8xHC/Bf2aglmJW2JywQz5Sl/ShL56OC320pGJn10jrtins5s5oa0jmPktfOMDjQZjX2seTVotLdXJZVkb6BfjFEzGgTyTx4qlyu1YtFGJSMTn2+fBnE/D0n/NHfu3GG/W/rSMG0HyP4Q1z+h/nfhulvfrSuZSoJyHBy9voiRIB2FXe2EWT0Hd0dcCLMxeAcE/SUEdVlqUdeiXPf4uZs2+iruLoSpXnRV8jdBOX6FUSxJ1B5QscIN5alOG+i+LKL+nQF9e2Bg4LZ0So170Q4+H+ekvm5wcPBzmMtBJZVk33dvT3t8ocKkowKK9QBm9VJl7MTp8dY8shxER5r9WJIi2ifapL+/Xz9u2eOeYZVMY3l+TJklbXkEjmuU6nzMauo29uL02kPg3oD5G/cgwyzeUIsgMyT2854r6KpdP6ar9PX1ucFcoRyBVGH";
            resourceText +=
                "yaZ1voat1u+Mr7iu9I1PpozHvs6ONKXZq0sk+iJ+vce0unpVMI1mCAviXUKYMKWm1pyMyvX51WNfEibt3+svjpyCqW/QU7SRsJ0dlTPfhrmZJ00Ug7wclaEzJ4sVJ+vIk3DH9c6aSiZf5tM9rwV/Sxx1JPDg4eCt2f5WsZBrIMhSg2BQunoNTe3wDRlnu5HnL0/sq6R1xVH4mnbBnL/ut2LZys4Vqs4BpILORY3yjGc9SwpE4JXKMzCjH2ZgebF1Jb4obA/rPtUfOVDLFZVb+PJvt6OjUS9KmRPa6RORvY1aL6yupZILF6dVrwC0pQVOUR+D8u+P+oJJKKplA8X/eA3mWvRkzI2gsCkhHX5G+HAF3gKeBSiqpZAJkHQj5FEbWY4GrqTLC5i89CvLGdcCRGLeV2P8ZdGMTukoqqaRD2ZJp8Bcg6UoJGi+lApI3CCxhw85zsVuvnoF/1z5X+xi3J9aTsxxPdBRLcrj8NBBuntzYrhiv/xWncXmdQrfyIg6/B+sW+UnzJFL3kSKNL4V5Gss/13wUNI16aS8ZGBjITGabjxPYJ9UA5KZyr4GwJ86ZM+fGeKZNyFkzRQ53kfu9E+IehulBZ5W0L4+nvk8H1/Foci24BlwNrgJXUueBP1PnnqHcltAm29MeVxLvtWDl3LlzxTXgamE6xLmSe+6rVXzqI8yzcTvb/Bg2DZfnqxGuImxTkF4ZUbbsmjy7q8jfP5aTUctCdHkvyvApdPdEyHkBZbjMcuRlKuNa8nDtggULrp03b9615HclJD6QePzs1rPiHy2vofKPxX4NyKbKZL4gp6BghV0iC0dmkRP5OmDFV//9di7Lqe8rYiYjoo4D+MmAH8nW7vfaPcCwuMogTs9iTncA3RU3N5If5pd7Ywr0zDXabwKjkecPDg7+r2SElA+g2xF3TVmirlNEGcMP5P801723pTEZs8G+AG6gkA9hxn+7NWS18CmZVbKwCwuN6WZs2cn6lYxIlqMsf8asqdt6wJ8rpto9HzkjcCvQpp6KURCYawm8KpR5PIF";
            resourceText +=
                "eusn9iAiMnm5L+J+hv67vrom3PCA1guFC/+UD9XAw9p4j8Eso0O2SMydggWi0egUuVwrh3cvYg7Kn6qbr4yXLqVunx0XP3wz4/+RjwVpKRuBG8XpPsx6Baf9VEU6zXaTx10O9MCkgjTrVKYHnkGcf3bLZY6CRfrdC+NOkQ+g5Am9K47hxek3BRDIdzpDaYxpCRWUmBbTRq09EXRCUJJtCl5WtEfB7OmY7L1c8g6puHClIt4bAyK64rcKs638skc8C9wVtCXW3MXr7c/UySJeOorpZr5rpzLIZPFXEAUwQVgL3zmMhhTvJjGHNYMHSa2GBrYSokCCt/rC7F9MJwDd5lXRHllPnV2Bmdd4M+qENbsFseWQNbZgROMLVg/eI73rsbU2hIx8jRTm+Mjok8FOAp1wW4dXdsKdpho6neUkRYcpcID+9RWDfrmFkmaORMjMqIK5FFCR6r5zUvuzYD1TfdrsrTqGvSBWpEcIP7XEAZisZNgLXS4O0JXD6DqMgcAC3cUE+hW5JYPTTo1kvaUTY0Omo6XaW0F/LOHtuCu1qqshkWviUvOEeblTWo8C3n57QV0n3JZtCYxZt0AihmLThqZitdppsawpNnH5BKAhMu7d8iRX5CLMTpPFCkBp39PMR4mz1DLwJ+Tsr1V8R8YbepuQt+03viyBsGT1H4IGBgWut9Mh8WoGpexTIa3rFH2H3r5VKxkbaJrDwWc6OGLvHsTSTrhO4rOjku4bMhmkF/UWYFJYLtHoL7T5eJxkPZqafYQ9EPrQbZ6QVbkHwcjhhfN63XPn93iIwmTsrChRkTR/uwy0qAf+PYp6IW/VP79hJRwROFK/VVHNMRmA7fe+FrggVPvXTLiSL8YROcv0g5htBXUFXPxqDjmE1DRt5CTev00EozEgnEP7DLIOO8lOYvbNTCRn1EKwig1E4kb9AGDYq9/X1rcF+JKgOKRsbaZvAEkdIGJT5+7g1W1o5GgLf3ojA4a7Sk4/T0ZvDBW6Ho0+HtQLEOoywmUmYDLpr4v5Z4mz0gm5TkP3Kmg4";
            resourceText +=
                "6gXAjrhp388m9+8n3xeA4yuvRM4eRTgbzomketGtyfTj5OwK/L8JvT8mGFOImzKJwmlH46KGsBBGNBYn9xvYBUO3a0H3paAQOEMZ2bHa0aNcJHPoiSF/TWYD/e4/5undGw5+aJweayFvkJ89LobNCXcZ0RZkbFmyHDq+POSX01wLVPM9EBQSB04YKMoN7GZ39w6in14ZOQpHAV2IWdd4I0T62V25/Oagr3M8IHMreCPjraARWN7xnp08+3MJ2POSJ5fy4bW64pfoagxH3ziN/juZT7qvJFvPmzfPjfVbQlMihIGW7FZX7uw/3l2BW0j1pm8BC8mrmjzw+2tT9TtkBgWs+IzUjcLgFSejQx4XAjJ7Hmnaqk4HQX+9ZN3kePTHEv4mmrBwQvVZMO7QL7XFP0+u4r18a7z7s24BKuiMr2iVw2g6aKK0rpuoelTIWBE6RvysZDwIPgnvT/EQnls8My2X0ZMZOfruclPI4KuGXacFbNZgIxSHsnZhFo1cyKlkBGdomcNpOeXvsCIaJBG6nfesRmPZtSWBJBMaDwFtRP75ILdJukjffYm8Epr7QUDvReMVUGnu5MhrCkRnzmv7HfnquZHTSNoFFdKIxjWUq7bfKYRsHThUCU96Do6xt4Ftg2vxc43EnHxgaGhp21mwjpCTPFekcUK2LHp10RGCRd6ABp9HD2gA/e0wFApM/tyaum4cSHoToW2JOK1kIjstfiLSFMokZhU/GXn0jHrm0TeAYfYUESkwX9tfIFCHwOqRxZanDqgvye1W+Jc60E8/OubjdaUrasDai14R1/+fquMqRyfKREFgkiv1RUCNThMB+Aip+wGkE8wpcH+6hbtNStqUCim1jGyEdfVG6wk7P9wjK5eHR1SkMnUvbBBa5shbXtgnhPWiu5nPSKAi8C8Rs+jODGCcC95Of7D2N6WnWg3lF//ykNpkWavgzynr5ApP1c9P95IRLl1Po1nKW+0+g5m1fI0TjqjxUcGafN2/eg9jfh300H85nE48zgun0cqwjAgvrX6QdKqjZTHC";
            resourceText +=
                "PTSVhEnJpsRUpmlxhanhVevREVQhNzgUb2mDzoHO8f5c44n5m5aUoFMPfGS2SZ0TxZdh3t5J+W1vwCqgrmFkZlNhM8w1rMuMqZktCc+FkcAltjHMoWpeB4WZgCfvw54i1nOxtLewRI/fBZ7t31b8aUY1hTa06RDJb/DZQfELNcLEVkW9pTI7bfldZj0BgVNtrj+Qke/94cUVHl2ym+m1EQNu2iTJwtZL4ApTMOg+1NZiaX2ElSZvhfDZMttNjOJt1UR2kbTfBF2tI8TewmObrPo57vmMxSyt3BO9nu0ZwHXYhrTYDbBNNFZPqmZ/bZt5C1D9rjeUpCRuLjC4JgpCZ61ZBUQd7yjJyqPbEEcWXPrUsg8aHsMOuW8KCzTE1O08Yx0uuxBS7yQ4zeMGbY8GEcbw8o3qTPIw9jwPsa4UFZKq2YFwPT0mEZ+b6OYXaOtrwu+3Qj/EQ4WJYlDWlHLtHXvqXrD4VWrVxVCrDF3fJZEq46KVXdVEsNUeWnDGTRx3F9wsrpgdfUvLV7N/ueKhBPI9c1PxKQPU0xv1gd1l5krJ7c2/BJb9zf9MiXzYuoFHQPuU59ka1iQKqDPHbl/CC5Ss9Wut59QMyeBgBBp0YSi6PffVHbbTGT7x8mnmezIpxsZrHWmWIBjv2l4Ijq5YkfaXJeV1TqAFO9y7uHkuq/+c+xvR3vbn5AFdb0E8XzOt/l0NZ8W8JX06O9cPuqfO7bsWRGs2/aIWqGV7q6W+SvbE/rkW2yUBnhH7MxyfuzqTXVnBd2h5W2ujzjbvV9uAr4J9aMmKDXZrOHGfYHR57BY+Kqgl9AMmVGiZPzPztCJ9Lm8l41AJbfQ+8CMIUVYnRvZQNgCuSSHkWz77K4YEKOGJgjjL3ruUi+lwdCC08iIPW45f3y5TrK3VvAIJWXzfOnZxPtMj7eL+aIZ3a1Z4UNsUEcR+1OTl0srSWEBiRcR4W7xGSPNEsAYsc6l7KaYqOOWlUxl9e4Y0O2gkvT6MvFHqwCNRv/fG8Pk7Ua5";
            resourceText +=
                "9ALmkx6jDoYLaWi2pqwRuB7cvTO89M6YxJZCDFhKNoLEdTvi8AJkqt9udj9W5X8MnIjYF/VBFRYhEmIDZZG+xl7WcqTw9yhdqa/SIupzUzyL2xrLLWjFYdpiGaAbq4YnJNl4NeL9aElJhQQtImhhLJlkbiFLHHFu7wWKgDXbPMMnTuH/t+0AXqDNxdSGyxJr16Qs5B7lVvHmE1o7ffHJ3tEg5ZA3slBPvHn/Yb4ksPAK8UnCIo4DO9r1nKzxmkWs+gVQjJPgJu+KCIFOzbjCz/Z6i+hQjm1MLS9fUqkqQNhuxBr8DPGyWzwrZ7eB1tnVrK7frIKwm2wwuvDWsz/dRdYu4pT6kjO+vKEwpBOi0iygUsdOotBvVVejQ7qDHQqXk3jxx5a+8KaJE+VXOfDy9cZ2JaTrAAA9vcxmUTgsj27LCSMDbKuMfLaFflrHpG1oq0q+e2k5vqEPF9T6pxsLbOJLgPx8rxfJWP/+RP8AaxJa7WXn7vUlHR0ezr67n6fp0Ib5qPFH9hh/v5fuR4xhFNY3E1LuMGtB9P8Ao3xGwZWWrAV3a5lJDPFlr7nDy5s+u5P0Jwg9XjIXM0rf5z+6sVnqh/58k7oRgOAy03FLupbLsp3LJaCZzm/qbkIt7m+M9UC9R1aiWsu+jSeNzV7Je0X38SsPtoHzZ7CnOnbdRkm6CX8/7U9eUrrQtI8bN1RBg9F/nbGZvzIe4LnNftjdnUd+/DWOs6B2bJt+cRL7Axo+mSsJGdQj1Gu+VGBEyPpSZYsJEzDKiHmIcJdO/S0ieQyQgGL+8GOdPUcNDv/Bm+cMGDJDNOx/Q7OsxZpTh1Q/NpdKnpDy5eGQtyq1egPD/KXXrqW0rvX37H+nrpJOHcUs0lN30nG/rG4u+9h8Ff0WU3JJVd9z8DI3vvZVBMpMpr3ZpzIKk8jnJd5CtLu2bgD6eBlSAiJx5xCk0xp1zPOTcqxRlkV2l5LIxoUgZfLpqMvSjHZNGtVTq+UT8SiW";
            resourceText +=
                "c8tpGMG4b4PbAxyY+jdDe0CeLwQIJuePXEhjG5czkC03t2c5tXhl6K6bUeFqTXAAbvzsXc3MObzuw8HOtGtXs0VxTWO9pCCkEgRetvq3uMeWtw8E/ugr1rS3CpQUZWn8bbspgPBq/vE02mWMTaMxu0aSwQOYLSEwkclWNpotUeKPjo6a9V5HLE6iBoFpYPMs6G6AyCt+tp0c9TVf4Lh4M+zlS/LCn7R6gxjJpSWvmLfKdiwCfnq2bFNWkl9IP6kKw7/z+PL8Rk+2ksDz+27WjBwanCjr4xg+vsNBUN0xUepKnFmtlDC53s2ruTD0LrfEyqWTI9vRNpuMr04/YvHIoKzu5Z6VEb1UIaWJdl7ecmRSjsAq0r4KTzTH2Pj5KOmurmD05QlWvZVV9oyNMMXhSPgIiPKcLE2+RdRqwpDqHKsZIl+ByG3LMJvMhZKtnKe6i1LP0dPFoe7rVAuM0ps9NcaN2TbVt0cEi9iyFEcmQSaZ5wBhF/l1eJLl2k7RjoqmXQt1Xn+qPAFgvPWGl4hNxHOH30Nx45rwC6SOGaWW8aeNXMQdb0f7EqmgE2aD5xf3NiSn6NEahBLzkYlxgMi03OBuJ8BfzIc3XzOMtYNtbOaWHL3Vzmy6zIJdKmXM9RjgMZZZdeTsbv0Ui3fg97m9Blw3Z/v2V2FJLuLuMbJaPnRMkiBlk4qaBgSGDTSIJZ+9RyDtxnYHpJoDojNcuAGphhJkzgqz3Jw7BYtuMgRyKtvmN0XbKq8eyEMppYLglpT1UlXK4zhkXXaEs2VN8Yx60rgcH3b6kDrdiTklZZ7Gmh2fgxkkcv5wlwzsOZDAxZnQGTHcVfc5+x8RB0vt8JLwEJ+ko7E3mFrbIeFZ7HBm1Fw4Ad3IK9W8V7s7nDuk3mEbRbIhs4xNcIaEkmsVAiztwEovbsbU1BcGxSHtaQ7YXtCbZhf6Zr1qCnRpjjxTfeFSLDK1YPzM9MXf3rF3iZj1H/kzsupInEbAnhlLCkZcbpZiMNUcmFGPGy0";
            resourceText +=
                "TPsbjp6qfyhFZBcsLCsUyGewXV0FwhfwOYvuhC7YGDjPVVrkA4CsE47WaLIJqohtbXP15C88jvUaOEYlyChQTpCzp/XEG0JXXqnFaJzHUz1QTc77yiIKJ4WJzGA4X9e0y8nYwuHh0awmg29ujTjWTIsS8XPsSYzhXOfBqwKa2MwdrZTCM0q7yqZ4g8rYmRYN/GbEAEo01FMgg8oJOqZAcb3rs2nnSHmdbMYtGLBtfuJsHGdBHQcVpubNt19YmCOHrxUbgdVhdwlmBjvwe2rzn3HYPMFqnI6mVK2Zp1XkKcdJt+v4rpjdzQn/CWH0tFgUNpvcDBYh8bNiWdSimoPTqMRxaOOaUpzFHk6fkvdGcPCd4cDpaBj7KtBQzqk4MeZNa5QbIRMd5BRtz2mLFdqYUiLomyhVDRwq0Eb1xttTdt8dGRK5v5fw0LRAk9S2YMbxR8AXFM1pRaDh0w7WQ/M0U2OhcQmkrUCQLgsJCghLTO9VZHvQmDYzm7wiDUoqjDo9NUY2Jvi6eRZzlTgJc0KHIqPYkp5o4wWQjlzGcXDqUrdEh7BpZUT/6PM7ulS2Z+W6KHKzvhRmpTgDvtKnyuIwOsQhX6UjgmPVK2dMvrbs7PWxRdZSTwrTzp1NlmKmOrGFJt0yJdtq6XjMcFAfh/xhUSZkjeBDY9qOtakltYzwTSKfm1jjSdtvXvJsJSnqUZ6eb8Z+OGJt6ygzRbo45dXa18tqtPAnq58wBuTyl4DSMuhSWn6x3/KZpd4nlTzfqwGaHy40oWtBzTvkZyMHdEf3ZiXEmWjuVuGkm0JRn8AL8NthlpsPA5EbdsAnpBBwXoebl5sYSXhwpsJM2pKhfkQwq0pfAx2wsxjqxYIkhqWH2BPtfKW4vWrA2vPkuvDPqwytHmWk0IwwnsgkQG2IRWqs9HnEG6MqLNmGuEr8dq15dizc7w0bHb8W1DAhYwpcYmL1qwGgLZzYKK0sW0jYdKVEoW8LmILRFx39PPTV4SG/YF3wJu8vOgVHJtF";
            resourceText +=
                "ioyHbh6LkxvhoLaU3oB0cTFGXrv4Xpsg1sGKQj1Ih6pALUBOlydvg3g2Ht0KlPMCRCiORIvGl3wH4TZl8DSEf2Y1m8v9lXmcFNoVU/uuP2J0dnFGrGZv1tHBvHyyb4Uf/iFhrG2Fo2r4vCGG+nCnJjP2hsz4kSqbfu7+zYzfxYXTwHbbxy5RpUR9pjY3J/5hx9WujhGq1Oa9KM3XxIZ3PLD6AYmBm8QzY7mgupqmmBBSE2E6oYxKdiH4ehFGkFFHp8gF61hHQ+H7Z4FnyS4aEYDIFrFz7zvbi3kNyNFs+XkjnyFX5fvg8xN6p1FWPf8CVD14sX7C9aXmzb7m2OtLkmNN/X+rTW4Z+jfzThpmqTu0sRq7eaR6TEfb2dCqD5BRsm5ubzkYGCsrmnRqJdWaJbrq1HzVI+yOZtMzs3KKtNT6yM2WPc0n3KBtfIyKqXtBZz6y9xMMmpYX/GhIqpXP1uyUOIkWDuS1eHbIWlXTmqHamdCFezsUWlrq6lXmCQjOYXJqrwKh8sl6+H+t1rqzl1lUzO9dKCrZBlPfH0Q/KJYkr6xJ9x/lXhSs+Tuw+rlVB2a6dAgnfkC6MbSqDR9F0B8f0TJEMFbezmRDrNu1FbcHk76a6d8XrrdqIu1Ob+rJR9qq9q26d4vp49UqNZBjGOR/ZtxtY4tTGvVvUQPuiekgYcHFyH3yIzHqUAczErI2yW+aBTpxBoaT/OOgVFhsr+5oyZ9RRZKJwq+LN9cs2MDaVM5P/k/XoFhV49Qm+3TxtZ0CKZq9VQnxf4l0fuzzXTxmjO5wZGVNOZu7P/6fO7uDJKTjnxgJxLlMZEqaH9Ax4w7BTeL04ntuq5/a7Cd+Owt5vPWwXNUv2LRlkqjyhK+OT9Qri7ykbGjKM2djXqTzqKoFHp3qt6jfsIZgZvvbUV9rRdzFM1awPlTeV/v3qgw8FGzKAVPnm0P/ZKYWqzvEy+ah6qbrK6Jz7HSH0Xk2mbnT0uzkm7aNmnCVOdUCXEjWz4";
            resourceText +=
                "/1hXdkAXPnVmq8lw6sSl4tCeQPQzs7rYxvHqfMhMIqMkxO9Zm2swOuZPUzqHyfRO8DqXr9qXJj9PTS4sfHVw8NkKOPcwqa+IBuZbvWR89S+s5F7rcXWa5SRgcQSbRQ1O0CB6SYdKM7PXiHNiC8Jbl9vF6AL6pwpqzVBFutRxg7MaDhYYzIPkPJtlmc8mJZx5UXM2Ai9OiBJZDZlglmewQZItXmxe4jvDsixeEAfnPGZLMhu/xGkyL7sKFBrpcRjzuJW6bPmR6MTWOkqt30gzOdmn66Fgfw7NoLiE2Gnf8CvscS4bMH8cnl8UugySXyFQyR7Ed9BVTuy4xGPJC8ybfLvKJTUYb1KFGLdJXIH8txsBtH6bdHhLwkKRXDlU2mxB5RkoH4/tqlcpcoMNcpWhWfaHnX6RObhohXFyH5ZBnA3LF6P3Hh4HIOrLVGnA5wAlLnnjfR/aEw6sXDpsOflhtFKGaV87sCSKdKOaNb6q6PUqm3+RBkRzOaeUSfGpvCxQOnnGhlzcD2zpYXSYNrM78T5ZoCCMrgx6XprZcFWtrSmnbu7wDrAubuT/Rvqcy7fl4mYhpF9UmoxeO9wfCHe9/R2EJYEq0C8RfZm5bGjkfW1m/9Jhx57llM4U5UN4Ah2nY6uE1HH0ln8rvw3eSSd9v7PYfN8u8zc2jc6LFLyVgm+2Dz/4Dsn8fPzV5uNnbZjWGfn4Lr3Gu/9WJsVs7lG1qkZOUJmbTjjZTIfeUaOhfYJLh65+UAlxbVfs9ypR3YxuhEbSJjWLGHjiSbpqVbpGO8hb6tKdyZXhuxHY9SU6Ne/eUnsmZCSqWW3Uuz59BHMZt8kPZt2Fs4Zc/gYdCfV4wx0XjnQ+nm6Zn8t1XSI8RWR0H2l3tDDHC24u2BOMC6tmjmNI7NhIHjm2L1cSSYyJ93fDPT1m6k9g4DkY3jB0I4vfiPVtEw+6CTDm2wnMgBFJvw3GgLrlUqUE5LfQXdUGvN9FXQ+G/RF+kfTeh6gQ/5MNwjyStj4";
            resourceText +=
                "7FG2MOY7Vx0BgGvmSkKpSpgyMuxaJxn1C6bhsWlnw1tvs8RSLCuNFXzrBh1F0KvM1zQnv3wDv3GuH7mUtfu+/FvZOaq4knz3vOFZU3NQZXVOoHLKl6ggyFv/wUqtI1TZWUHnN6Q7xY7cUlRiDXiKwYG6OqltlnDNCsCH60NT7E3uQJWlB6sEqRXy/M+s6i4l9yvJN0D1RR7wlUJW61cIC35S/ebWvH9AXbYmVvJ5Bm0q0c6UUobyn/K9bFFbfLNcz3wnBHxF05w3SWXmuvf7sF77bNTyrYuyBlcI0QtfJIIEGdlVM2Wr2/NsTWrjjI91HXVbQkI5tJhsd3cIUpsYgq9H10IGFpcBtq1vVdEGEPgCmbMtfrlF+N2l1bFZm1wbEFtUxsTVWgahuOnpLnAFTdnsb3ZxLf1elpQhvTMt3kPPl3b7fd9GG9azS7NPRWoeRMXEhCtRKhZbyeP6F7o5Q8JzWhgUlcCOj1ojTdz+MIPpeZfK3eIqhYNpo5VnbAIGWONpEk1r6y8U2f75fEqJhqgjqb5Xv/bwN4q9+SRBP6oyONYqEnJg+oXzqjyVFfzkrROcErCdYq6oHLdFtRR3gnX+JDMNuCC3ScnHw99FKpeQTQHC/wIXhEpfiMWh6nZ1XsFrnEUQK4q52VhULXBXSBrHYgNLErqDrdJRovzsvbk4ADOW+q2G/qX2RzmxW/oRvW7lvqj1zXOzzsdLNjXPeBAA5/0f5hPAr6xPFiAJ89eRvpqhBNd8b88i2uqGtjPlUd0VNeqLRaVDdYOwsJ5QJ6fTDbhVoHS2XOJxMtakOMU1ctaAabzkeXTnU37xFHa6jk5Uj71yK45cFi9tZVWmeq2Hgb4uowtWdRbm4MnZCaaPYkV1hb6zXsZ9ba6tH8XGIsvSKH5ZW5WXDR1XNrvzM3c0bBIaI0VkpFzfnl1vkeq3TrLs4MqFVhIHYTotVJGOwnxBiM8Lot7MZzvj5f8jx0jX2hezpr4CGQ";
            resourceText +=
                "n8Dvw12+mvQ4v9MrMVEsSKjx2y0J+7jYhIqpjh1w1oIC94lt1HYdOwn4DZ8xxmcQvQPCgxIiS7iAzw4Uw3MS2qW5W7vwsChujbrhdMYE2FLljE5yGO1gxwH4Hd27HHA7cIZbT3vyw8fHD63PDqBSvuiN6ww7KflGHPDm6yFoobtyb5ZzZ2Ij3k5g5DaqYPG37D0QKjDBvvhntFT2EoJuiEOmZGUNU4IMGDqVVHOAQOn7FH1Hv17y9xLGzkdgZBSiCuwt4EgOUXjkuvTEqQSxmxvGdnZClQgujVG9aqQx6VzHxrWfM6xHbHYL0oyTPOXKvOQXBjQsSiOQ2PbpxZxs4snlJjoVeRqJJBZTSTCHLl4w7g5xlCG6eD4jtcMeN4VIJpGUHt6L2HNgA5VLN9I4i2dd9vNwR0hHTRbYIBwemcKp1mZSvaR9zPuCwddgr8wUD5W0YgizLw5IwHuqCRmLuN4c0jTwhZBvJmFvb3TCWU1mTWrv3z6fSEX8XfRe9XLBJEi0m9BLWaD9XzTBoj1BJpBxWDSdVHT4gIbPrVZN1WVMbTXrWUVp4rFEM9AHahfJ0xgkCbEKOa1ymsktcmmfvQjtyv9MXcbZC1oAnj2OyRSavWGYrRejU4YsH3avZ1PNfNjXXJZYh4G3UxgsYRmaHbM5gncPOcOqPiHj61fzPyT4ILzKQxe8AoAhBDv/CsnOTvVhTj6HvfvGIZjJzgZUkH5t6h1FrvdAOfw0lNRMXk2a4YvhMfFU9Lgln8JzBC8QL2gKz5TXcd8I89OQTMMEhFsgkCWPqnmNUtxfmwMqx65ZeH8qhJ5pUbZFrvQLUzVsLZVHLFaeT9bvxzD43bVu2N6HXSsmyDpS0KqmWNwkkSnU7HkELlGOMeFh7KCJT5bIJc9hWgn1jWdYwUINt42I3RGJDOLfW0kZXzpZ2RhSc97QSRvi71H6p8g9WZ75xI6RfczrgOnVZbk4ePVvKBBnRyTIBCS7ZGRrIcgHLdPk";
            resourceText +=
                "oZ3ah5M69JZbi5TmmxMUtRSCeI5O12tgtPpQeMxqxtAxGudM9UDVhAVMtgTAmeb9LA8Gj7IL5yHc8tg8yIqsqmTfSCdbYNGqPoimLoEaYbyiYkTpdHXaBQSGqmwuj5kJ4wZk0ctqKaxUwTrCH0RO2CoLxHtLqjiMxCxLr6AXNs42f9MSh0lXIB9ldIlUbAmnMtlthgkMD3yYfxWOf6zrYeTPCwzyQWqH97a24LeGlI5t2g3qK0VEVR5ZZ6M5KDV3xcY6lhYjNLyVtxkNSgR4ScDNR2gm+6gLOV5Vhy1dtSsJe2Pu5GD0WbcWoSbHSNdt3OoDtdFVQ7XWMYuOPbzBi5D5xwOexIJHMj2P1g6d1M6E9ZQpC3bZyDWWl4gNU3eSGyQCMJyWIV7NwBw0vuI8Ga2efTOzRa0ViBNyGaxZmTqOdLJ3CQNIX2Nm9kJpOLSXThbq5Ocvsg4fSZB9E2hxxb2Q02a9QnM6sDhbVZeXrLF8JYsqstnjLjMSJ4ghHMXyhiOpeE4Pyw5btIdtuTEyQnPVEmyxajawXDEH7jyrVkVz9OqJCq19jqmXIQR4i8SBMkrAHhEvhkTPjWG8YAmxKoeKdtSyBXk1aGvGmDXkiiBuXyshFwR64gsKWkXW6RuKKaMS0tsVOjYzmN1gLNpMmvSP6V6QzqmFNPmAE7g2VyWnxnsbBRUL8VmnRpIHlIsIYo0nQP0CGhhXMY7XgF0PE2CUXnKWnbDT07a9G5x4Ni3LEJw1e2PqH7JTqBLdSfMeyoqFwcLNSmvXSqkVGnq2WU5dqFKfD8bNW9o9HmhY7Z3MsH3l06VGfMmvtnaJNh5UsmCTePYM4aUOfWPpkgIIJQ9hohndshiWSxPU96wDW0GIT0c8ArOcZ4MrTYYBbdTnHNuNHqwpTjHMUtaa1NWtgE7HqnDsHtcKsbotpBOlG0M5ct37C0Q8DrwEo2zAfobIRQXCT07c5wUyDsHgVxMY8BTmHTYoX3sd7Gc1ziY7hxwkL0kvMsO0AVc8S6IPI";
            resourceText +=
                "L98z8dVAdG0WM1EYq00SFfQOTsR2S4HRTiUR0Dppb05K23RTYNuj7tRrYiaTQQtGzSyGNdazKVHKnqu4Wd2PtIbiPQeSUWVIGpDUsVSYqwdzNyWB9lrbQbBObLWr55qntAp8U2KrDE0egsKRIjvIckm0jP0hIw5uPqJVb2iKuPxeMKgmCfNYwtsZpcCeXTkcbN7vBC1a0BbnIttqDw2QAnBsNtmSy8iqbAHZSttDnbibs7KsYiq0p7F9AkX1FBz1KRsp7EXoNCqRx7ip6CgW0LfXRkUAxNhbqVlCN0QxUaNDV7Oj5cjT1EAvBcrmMCbw4ghyRNQdxM7hiG6PO5jXYCvPL8b1Ly7Hp0JAnQOzPRSC1qJVGfcFDHkuF4ZXqN3TqIhcYYkr0DTf3Oo3DgjZJoQYSbTKLPBBYPkXW1MW40gMRi9Lsap3anDZaoPXJhrG82rVDtGZ4BnTvsDqDlLwP9BqDc8KRbOk9CdBjSJbIjn05Do7ckG8FoaWVKRsnrhKJRfq28CQ9oPxBxGxl40f7mVgKlbj6B3vA06SxdRNePKRIUk1F5I0V81CeRjtqSxmSZmVawUP6x8HA7ozmbqwzGbIk1y2zB5UFhAvnMaVS7ePTPxg7Uj7sb0DDmk0iBjqB9MRFCgUy86MkP8sSS3C2SZcFTMa4CIQc0vcoIcZw5aQcnYd6ZpftxlhrqXgMdLAWljaThr5Ht4SrLpkXOHKjdfVKKw1B8MgyF0oQQ7dXjSvo8FjMvtIbtIEsZ9L6BUvFdhwrOPdS3wfOqw8uH0VyIwjZc1l5CRNhmy6zmcJtSYh7HuDhSgiMgNCsVAiFwwWNUZfr1RvqTxmyPzSpctwRIMHeCsZVKSvDVrp6XCIrHwdrSIAY4SsiBdNVSTTBEDHn3Dqsf0kkXn6QHUg7NIP0WdidhxAMMuodjSLF0Bz1SGTQdITbJN6zuG81pDyT6bx5PiwVXqBA3w9tF3xrwtUPqzGXP5xv0bjc9G1Pl8RcVHiHwzTdYxZ0wWvfg";
            resourceText +=
                "aR4hjxR20R4BRRnh0Mh9Lix6zV8b4tbCYMmwK4hHIWDVNjnHoJHpXDETDljeXHVTuTrS5JNZX4t0vPZPNnDqxs2gbFgvtGWtO1ujUCQKx3v0BFkz9IKqUw2bQEr1xdBY7MwJwfhU8yzjp4otTBOYLZiRUd3OjnEgrEtZgKwrqnuMVnWGKqsS2ijGuOEi19oXLU6Bd5ch8sWjA7qJRlbrNWVoO6IORdpbM3KPDvjxyWMowcmQ0ROs4X4aZzOSlI7EdXBvYv3hH0wgBM0UzSR2Fwd3BnkN1XVDsGDuXWk8YQSBRnpsQiCbgFgdY8XowN0vJ9yFNh45xRHwK4jwXyxHJMFpJiB8jSbWaNYsMgfEBybnDrqsS7hPNGTihlK8Ul7ivXTEG0VqYDNntG0B3w4mi2kc1FvgCBWcKCKyqMt6JuKT3n7hxMjkcOU1G8eSoZDv3j9KLyHRaXd8Vwbpbr8tcJB2dQmOVjeaymFaSfcUm7ep6CUTOSR6oYprqM3E3YrOwmgwQ1SBoOGcxNMD3eYsotqQiQKnfPO3aBXn0pW7MqCpqx0ORWnv5tSRiUROs5Hh7sR50X5UCPCnPsgkaPvUJgkgCPcnGIBDmWmVI2fYKphv94mvvOPIvKV6I7TkBAFVQpdRPMcCENXnSfqWgIRrHkr5RTc7R0jHhtkDX3BRfFUFHYnKGXpRfDaJqQP3UZO3ONWgQDZBsmUNYm8hGnVs3F2aAQEkU1BUMQk6hE3bLzNxbuyqFP2CuCkj5sKrPpJXAq5tDoocHqwMDJkuDxsVi6RlVtuhtKxPnqKX7AhSOI3UwHMzqD0nxQ7ZzPHkHP1EEJwqETe2JUGQJwRgR3K4C8qgVqJfDo1fs3ClFHjpF9CqV3hBpjtWyfYzgR4PyjPAjZxbqZG3GrdtvRcM7yOwQw7Nk3dMrbrJiOMWRIxIbSN3OiDTuc5QdHCbbUEpbscISEDc4LJqHePPwGiwmmLn7UbfL61mlsZa8KQE6Yx8wxHVN9xTO";
            resourceText +=
                "6L7OvWupSbbaRfXv4Xpsg1sGKQj1Ih6pALUBOlydvg3g2Ht0KlPMCRCiORIvGl3wH4TZl8DSEf2Y1m8v9lXmcFNoVU/uuP2J0dnFGrGZv1tHBvHyyb4Uf/iFhrG2Fo2r4vCGG+nCnJjP2hsz4kSqbfu7+zYzfxYXTwHbbxy5RpUR9pjY3J/5hx9WujhGq1Oa9KM3XxIZ3PLD6AYmBm8QzY7mgupqmmBBSE2E6oYxKdiH4ehFGkFFHp8gF61hHQ+H7Z4FnyS4aEYDIFrFz7zvbi3kNyNFs+XkjnyFX5fvg8xN6p1FWPf8CVD14sX7C9aXmzb7m2OtLkmNN/X+rTW4Z+jfzThpmqTu0sRq7eaR6TEfb2dCqD5BRsm5ubzkYGCsrmnRqJdWaJbrq1HzVI+yOZtMzs3KKtNT6yM2WPc0n3KBtfIyKqXtBZz6y9xMMmpYX/GhIqpXP1uyUOIkWDuS1eHbIWlXTmqHamdCFezsUWlrq6lXmCQjOYXJqrwKh8sl6+H+t1rqzl1lUzO9dKCrZBlPfH0Q/KJYkr6xJ9x/lXhSs+Tuw+rlVB2a6dAgnfkC6MbSqDR9F0B8f0TJEMFbezmRDrNu1FbcHk76a6d8XrrdqIu1Ob+rJR9qq9q26d4vp49UqNZBjGOR/ZtxtY4tTGvVvUQPuiekgYcHFyH3yIzHqUAczErI2yW+aBTpxBoaT/OOgVFhsr+5oyZ9RRZKJwq+LN9cs2MDaVM5P/k/XoFhV49Qm+3TxtZ0CKZq9VQnxf4l0fuzzXTxmjO5wZGVNOZu7P/6fO7uDJKTjnxgJxLlMZEqaH9Ax4w7BTeL04ntuq5/a7Cd+Owt5vPWwXNUv2LRlkqjyhK+OT9Qri7ykbGjKM2djXqTzqKoFHp3qt6jfsIZgZvvbUV9rRdzFM1awPlTeV/v3qgw8FGzKAVPnm0P/ZKYWqzvEy+ah6qbrK6Jz7HSH0Xk2mbnT0uzkm7aNmnCVOdUCXEjWz4";
            resourceText +=
                "PTSVhEnJpsRUpmlxhanhVevREVQhNzgUb2mDzoHO8f5c44n5m5aUoFMPfGS2SZ0TxZdh3t5J+W1vwCqgrmFkZlNhM8w1rMuMqZktCc+FkcAltjHMoWpeB4WZgCfvw54i1nOxtLewRI/fBZ7t31b8aUY1hTa06RDJb/DZQfELNcLEVkW9pTI7bfldZj0BgVNtrj+Qke/94cUVHl2ym+m1EQNu2iTJwtZL4ApTMOg+1NZiaX2ElSZvhfDZMttNjOJt1UR2kbTfBF2tI8TewmObrPo57vmMxSyt3BO9nu0ZwHXYhrTYDbBNNFZPqmZ/bZt5C1D9rjeUpCRuLjC4JgpCZ61ZBUQd7yjJyqPbEEcWXPrUsg8aHsMOuW8KCzTE1O08Yx0uuxBS7yQ4zeMGbY8GEcbw8o3qTPIw9jwPsa4UFZKq2YFwPT0mEZ+b6OYXaOtrwu+3Qj/EQ4WJYlDWlHLtHXvqXrD4VWrVxVCrDF3fJZEq46KVXdVEsNUeWnDGTRx3F9wsrpgdfUvLV7N/ueKhBPI9c1PxKQPU0xv1gd1l5krJ7c2/BJb9zf9MiXzYuoFHQPuU59ka1iQKqDPHbl/CC5Ss9Wut59QMyeBgBBp0YSi6PffVHbbTGT7x8mnmezIpxsZrHWmWIBjv2l4Ijq5YkfaXJeV1TqAFO9y7uHkuq/+c+xvR3vbn5AFdb0E8XzOt/l0NZ8W8JX06O9cPuqfO7bsWRGs2/aIWqGV7q6W+SvbE/rkW2yUBnhH7MxyfuzqTXVnBd2h5W2ujzjbvV9uAr4J9aMmKDXZrOHGfYHR57BY+Kqgl9AMmVGiZPzPztCJ9Lm8l41AJbfQ+8CMIUVYnRvZQNgCuSSHkWz77K4YEKOGJgjjL3ruUi+lwdCC08iIPW45f3y5TrK3VvAIJWXzfOnZxPtMj7eL+aIZ3a1Z4UNsUEcR+1OTl0srSWEBiRcR4W7xGSPNEsAYsc6l7KaYqOOWlUxl9e4Y0O2gkvT6MvFHqwCNRv/fG8Pk7Ua5";
            resourceText +=
                "9ALmkx6jDoYLaWi2pqwRuB7cvTO89M6YxJZCDFhKNoLEdTvi8AJkqt9udj9W5X8MnIjYF/VBFRYhEmIDZZG+xl7WcqTw9yhdqa/SIupzUzyL2xrLLWjFYdpiGaAbq4YnJNl4NeL9aElJhQQtImhhLJlkbiFLHHFu7wWKgDXbPMMnTuH/t+0AXqDNxdSGyxJr16Qs5B7lVvHmE1o7ffHJ3tEg5ZA3slBPvHn/Yb4ksPAK8UnCIo4DO9r1nKzxmkWs+gVQjJPgJu+KCIFOzbjCz/Z6i+hQjm1MLS9fUqkqQNhuxBr8DPGyWzwrZ7eB1tnVrK7frIKwm2wwuvDWsz/dRdYu4pT6kjO+vKEwpBOi0iygUsdOotBvVVejQ7qDHQqXk3jxx5a+8KaJE+VXOfDy9cZ2JaTrAAA9vcxmUTgsj27LCSMDbKuMfLaFflrHpG1oq0q+e2k5vqEPF9T6pxsLbOJLgPx8rxfJWP/+RP8AaxJa7WXn7vUlHR0ezr67n6fp0Ib5qPFH9hh/v5fuR4xhFNY3E1LuMGtB9P8Ao3xGwZWWrAV3a5lJDPFlr7nDy5s+u5P0Jwg9XjIXM0rf5z+6sVnqh/58k7oRgOAy03FLupbLsp3LJaCZzm/qbkIt7m+M9UC9R1aiWsu+jSeNzV7Je0X38SsPtoHzZ7CnOnbdRkm6CX8/7U9eUrrQtI8bN1RBg9F/nbGZvzIe4LnNftjdnUd+/DWOs6B2bJt+cRL7Axo+mSsJGdQj1Gu+VGBEyPpSZYsJEzDKiHmIcJdO/S0ieQyQgGL+8GOdPUcNDv/Bm+cMGDJDNOx/Q7OsxZpTh1Q/NpdKnpDy5eGQtyq1egPD/KXXrqW0rvX37H+nrpJOHcUs0lN30nG/rG4u+9h8Ff0WU3JJVd9z8DI3vvZVBMpMpr3ZpzIKk8jnJd5CtLu2bgD6eBlSAiJx5xCk0xp1zPOTcqxRlkV2l5LIxoUgZfLpqMvSjHZNGtVTq+UT8SiW";
            resourceText +=
                "\"/>\r\n      <TextObject Name=\"lblInfosEmit\" Left=\"62.37\" Width=\"218.11\" Height=\"11.34\" Text=\"[p_InfosEmit]\" Font=\"Times New Roman, 7pt\"/>\r\n      <TextObject Name=\"lblEnderecoEmit\" Left=\"62.37\" Top=\"11.34\" Width=\"218.11\" Height=\"11.34\" Text=\"[p_EnderecoEmit]\" Font=\"Times New Roman, 7pt\"/>\r\n      <TextObject Name=\"lblDocAuxNFCeTitle\" Left=\"62.37\" Top=\"22.68\" Width=\"218.11\" Height=\"11.34\" Text=\"DANFE Simplificado - Varejo\" Font=\"Times New Roman, 6.15pt\"/>\r\n    </PageHeaderBand>\r\n    <DataBand Name=\"DivisaoI\" Top=\"50.45\" Width=\"281.99\" Height=\"28.35\" Guides=\"9.45\">\r\n      <LineObject Name=\"Line1\" Width=\"281.99\"/>\r\n  ";
            resourceText +=
                "    <TextObject Name=\"lblEmitContTitle\" Left=\"56.7\" Top=\"6.43\" Width=\"168.21\" Height=\"10.21\" Text=\"EMITIDA EM CONTINGÊNCIA\" HorzAlign=\"Center\" Font=\"Times New Roman, 8pt, style=Bold\"/>\r\n      <TextObject Name=\"lblPendAutTitle\" Left=\"79.38\" Top=\"17.39\" Width=\"124.74\" Height=\"7.56\" Text=\"Pendente de Autorização\" Padding=\"0, 0, 0, 0\" HorzAlign=\"Center\" Font=\"Times New Roman, 6pt, style=Bold\"/>\r\n      <LineObject Name=\"Line2\" Top=\"5.67\" Width=\"56.7\"/>\r\n      <LineObject Name=\"Line3\" Top=\"11.34\" Width=\"56.7\"/>\r\n      <LineObject Name=\"Line4\" Top=\"17.01\" Width=\"56.7\"/>\r\n      <LineObject Name=\"Line5\" Top=\"22.68\" Width=\"56.7\"/>\r\n      <LineObject Name=\"Line6\" Top=\"27.97\" Width=\"281.99\"/>\r\n      <LineObject Name=\"Line7\" Left=\"224.91\" Top=\"5.67\" Width=\"56.7\"/>\r\n      <LineObject Name=\"Line8\" Left=\"224.91\" Top=\"11.34\" Width=\"56.7\"/>\r\n      <LineObject Name=\"Line9\" Left=\"224.91\" Top=\"17.01\" Width=\"56.7\"/>\r\n      <LineObject Name=\"Line10\" Left=\"224.91\" Top=\"";
            resourceText +=
                "22.68\" Width=\"56.7\"/>\r\n    </DataBand>\r\n    <DataBand Name=\"DivisaoIV\" Top=\"82\" Width=\"281.99\" Height=\"22.68\">\r\n      <TextObject Name=\"lblQtdItensTitle\" Left=\"7.56\" Width=\"170.1\" Height=\"11.34\" Text=\"Qtde. total de itens\" Font=\"Times New Roman, 7pt\"/>\r\n      <TextObject Name=\"lblQtdItens\" Left=\"179.55\" Width=\"100.17\" Height=\"11.34\" Text=\"[p_QtdTotalProd]\" HorzAlign=\"Right\" Font=\"Times New Roman, 7pt\"/>\r\n      <TextObject Name=\"lblVlrTotalTitle\" Left=\"7.56\" Top=\"11.34\" Width=\"170.1\" Height=\"11.34\" Text=\"Valor total R$\" Font=\"Times New Roman, 7pt\"/>\r\n      <TextObject Name=\"lblVlrTotal\" Left=\"179.55\" Top=\"11.34\" Width=\"100.17\" Height=\"11.34\" Text=\"[p_VlrTotalProd]\" HorzAlign=\"Right\" Font=\"Times New Roman, 7pt\"/>\r\n    </DataBand>\r\n    <DataBand Name=\"DivisaoV\" Top=\"107.88\" Width=\"281.99\" Height=\"11.34\">\r\n      <TextObject Name=\"lblDescontoTitle\" Left=\"7.56\" Width=\"170.1\" Height=\"11.34\" Text=\"Desconto R$\" Font=\"Times New Roman, 7pt\"/>\r\n      <TextOb";
            resourceText +=
                "ject Name=\"lblDesconto\" Left=\"179.55\" Width=\"100.17\" Height=\"11.34\" Text=\"[p_Desconto]\" HorzAlign=\"Right\" Font=\"Times New Roman, 7pt\"/>\r\n    </DataBand>\r\n    <DataBand Name=\"DivisaoVI\" Top=\"122.42\" Width=\"281.99\" Height=\"11.34\">\r\n      <TextObject Name=\"lblVlrOutrosTitle\" Left=\"7.56\" Width=\"170.1\" Height=\"11.34\" Text=\"Valor outros (+) R$\" Font=\"Times New Roman, 7pt\"/>\r\n      <TextObject Name=\"lblVlrOutros\" Left=\"179.55\" Width=\"100.17\" Height=\"11.34\" Text=\"[p_VlrOutros]\" HorzAlign=\"Right\" Font=\"Times New Roman, 7pt\"/>\r\n    </DataBand>\r\n    <DataBand Name=\"DivisaoVII\" Top=\"136.96\" Width=\"281.99\" Height=\"11.34\">\r\n      <TextObject Name=\"lblFreteTitle\" Left=\"7.56\" Width=\"170.1\" Height=\"11.34\" Text=\"Frete R$\" Font=\"Times New Roman, 7pt\"/>\r\n      <TextObject Name=\"lblFrete\" Left=\"179.55\" Width=\"100.17\" Height=\"11.34\" Text=\"[p_Frete]\" HorzAlign=\"Right\" Font=\"Times New Roman, 7pt\"/>\r\n    </DataBand>\r\n    <DataBand Name=\"DivisaoIbsCbs\" Top=\"151.5\" Width=\"";
            resourceText +=
                "281.99\" Height=\"73.71\" Border.Lines=\"Bottom\" Border.BottomLine.Style=\"Dot\">\r\n      <TextObject Name=\"Text1\" Left=\"7.56\" Top=\"5.67\" Width=\"272.16\" Height=\"15.12\" Border.Lines=\"All\" Border.Style=\"Dash\" Fill.Color=\"DarkGray\" Text=\"IBS e CBS não será cobrado em 2026 (LCP 214/25, Art. 348, § 1)\" HorzAlign=\"Center\" VertAlign=\"Center\" Font=\"Times New Roman, 6.75pt\"/>\r\n      <TextObject Name=\"Text2\" Left=\"7.56\" Top=\"22.68\" Width=\"122.85\" Height=\"11.34\" Text=\"Base de Cálculo IBS/CBS R$\" Font=\"Times New Roman, 7pt\"/>\r\n      <TextObject Name=\"Text3\" Left=\"74.84\" Top=\"34.02\" Width=\"56.7\" Height=\"11.34\" Text=\"(+) CBS R$\" Font=\"Times New Roman, 7pt\"/>\r\n      <TextObject Name=\"Text4\" Left=\"74.84\" Top=\"45.36\" Width=\"66.15\" Height=\"11.34\" Text=\"(+) IBS UF R$\" Font=\"Times New Roman, 7pt\"/>\r\n      <TextObject Name=\"Text5\" Left=\"74.84\" Top=\"56.7\" Width=\"75.6\" Height=\"11.34\" Text=\"(+) IBS Mun. R$\" Font=\"Times New Roman, 7pt\"/>\r\n      <TextObject Name=\"Text7\" Left=\"17";
            resourceText +=
                "9.55\" Top=\"45.36\" Width=\"100.17\" Height=\"11.34\" Text=\"[p_valorIbsUf]\" HorzAlign=\"Right\" Font=\"Times New Roman, 7pt\"/>\r\n      <TextObject Name=\"Text8\" Left=\"179.55\" Top=\"34.02\" Width=\"100.17\" Height=\"11.34\" Text=\"[p_valorCbs]\" HorzAlign=\"Right\" Font=\"Times New Roman, 7pt\"/>\r\n      <TextObject Name=\"Text9\" Left=\"179.55\" Top=\"56.7\" Width=\"100.17\" Height=\"11.34\" Text=\"[p_valorIbsMun]\" HorzAlign=\"Right\" Font=\"Times New Roman, 7pt\"/>\r\n      <TextObject Name=\"Text10\" Left=\"179.55\" Top=\"22.68\" Width=\"100.17\" Height=\"11.34\" Text=\"[p_valorBaseIbsCbs]\" HorzAlign=\"Right\" Font=\"Times New Roman, 7pt\"/>\r\n    </DataBand>\r\n    <DataBand Name=\"DivisaoVIII\" Top=\"228.41\" Width=\"281.99\" Height=\"34.02\" CanGrow=\"true\">\r\n      <TextObject Name=\"lblVlrPagarTitle\" Left=\"7.56\" Width=\"170.1\" Height=\"11.34\" Text=\"Valor a pagar R$\" Font=\"Times New Roman, 7pt, style=Bold\"/>\r\n      <TextObject Name=\"lblVlrNF\" Left=\"179.55\" Width=\"100.17\" Height=\"11.34\" Text=\"[p_vNF]\" HorzAlign=";
            resourceText +=
                "\"Right\" Font=\"Times New Roman, 7pt, style=Bold\"/>\r\n      <TextObject Name=\"lblFormaPagTitle\" Left=\"7.56\" Top=\"11.34\" Width=\"170.1\" Height=\"11.34\" Text=\"FORMA DE PAGAMENTO\" Font=\"Times New Roman, 7pt\"/>\r\n      <TextObject Name=\"lblFormaPag\" Left=\"179.55\" Top=\"11.34\" Width=\"100.17\" Height=\"11.34\" Text=\"VALOR PAGO R$\" HorzAlign=\"Right\" Font=\"Times New Roman, 7pt\"/>\r\n      <TextObject Name=\"lblTipoPag\" Left=\"7.56\" Top=\"22.68\" Width=\"170.1\" Height=\"11.34\" CanGrow=\"true\" Text=\"[p_TipoPag]\" Font=\"Times New Roman, 7pt\"/>\r\n      <TextObject Name=\"lblVlrPAg\" Left=\"179.55\" Top=\"22.68\" Width=\"100.17\" Height=\"11.34\" CanGrow=\"true\" Text=\"[p_VlrPag]\" HorzAlign=\"Right\" Font=\"Times New Roman, 7pt\"/>\r\n    </DataBand>\r\n    <DataBand Name=\"DivisaoIX\" Top=\"265.63\" Width=\"281.99\" Height=\"11.34\">\r\n      <TextObject Name=\"lblTrocoTitle\" Left=\"7.56\" Width=\"170.1\" Height=\"11.34\" Text=\"Troco R$\" Font=\"Times New Roman, 7pt\"/>\r\n      <TextObject Name=\"lblTroco\" Left=\"179.55\"";
            resourceText +=
                " Width=\"100.17\" Height=\"11.34\" Text=\"[p_Troco]\" HorzAlign=\"Right\" Font=\"Times New Roman, 7pt\"/>\r\n    </DataBand>\r\n    <DataBand Name=\"DivisaoX\" Top=\"280.17\" Width=\"281.99\" Height=\"35.91\" CanGrow=\"true\">\r\n      <TextObject Name=\"lblChaveAcessTitle\" Left=\"7.56\" Top=\"1.89\" Width=\"270.27\" Height=\"11.34\" Text=\"Consulte pela chave de acesso em\" HorzAlign=\"Center\" Font=\"Times New Roman, 7pt, style=Bold\"/>\r\n      <TextObject Name=\"lblUrlDanfe\" Left=\"7.56\" Top=\"13.23\" Width=\"270.27\" Height=\"11.34\" Text=\"[p_UrlDanfe]\" HorzAlign=\"Center\" Font=\"Times New Roman, 7pt\"/>\r\n      <TextObject Name=\"lblChave\" Left=\"7.56\" Top=\"24.57\" Width=\"270.27\" Height=\"11.34\" CanGrow=\"true\" Text=\"[p_Chave]\" HorzAlign=\"Center\" Font=\"Times New Roman, 7pt\"/>\r\n    </DataBand>\r\n    <DataBand Name=\"DivisaoXI\" Top=\"319.28\" Width=\"281.99\" Height=\"28.35\" CanGrow=\"true\">\r\n      <TextObject Name=\"lblAmbHomol\" Left=\"7.56\" Top=\"9.45\" Width=\"270.27\" Height=\"11.34\" CanGrow=\"true\" Text=\"[p_AmbH";
            resourceText +=
                "omol]\" HorzAlign=\"Center\" Font=\"Times New Roman, 7pt, style=Bold\"/>\r\n    </DataBand>\r\n    <DataBand Name=\"DivisaoXII\" Top=\"350.83\" Width=\"281.99\" Height=\"134\" CanGrow=\"true\">\r\n      <BarcodeObject Name=\"Barcode1\" Left=\"3.78\" Width=\"132.3\" Height=\"132.3\" AutoSize=\"false\" Text=\"[p_QRCode]\" ShowText=\"false\" AllowExpressions=\"true\" Barcode=\"QR Code\" Barcode.ErrorCorrection=\"L\" Barcode.Encoding=\"UTF8\" Barcode.QuietZone=\"true\" Barcode.ShowMarker=\"false\"/>\r\n      <TextObject Name=\"lblInfoConsumidor\" Left=\"141.75\" Top=\"9.45\" Width=\"134.19\" Height=\"11.34\" CanGrow=\"true\" Text=\"[p_InfoConsumidor]\" Font=\"Times New Roman, 7pt\"/>\r\n      <TextObject Name=\"lblInfosNFCe\" Left=\"141.75\" Top=\"28.35\" Width=\"134.19\" Height=\"11.34\" CanGrow=\"true\" Text=\"[p_InfosNFCe]\" Font=\"Times New Roman, 7pt, style=Bold\"/>\r\n      <TextObject Name=\"lblMsgFiscal\" Left=\"141.75\" Top=\"56.7\" Width=\"134.19\" Height=\"11.34\" CanGrow=\"true\" Text=\"[p_MsgFiscal]\" Font=\"Times New Roman, 7pt, style";
            resourceText +=
                "=Bold\"/>\r\n      <TextObject Name=\"lblNumProt\" Left=\"141.75\" Top=\"56.7\" Width=\"134.19\" Height=\"11.34\" CanGrow=\"true\" Text=\"[p_NumProt]\" Font=\"Times New Roman, 7pt\"/>\r\n      <TextObject Name=\"lblPendenteAut\" Left=\"141.75\" Top=\"69.93\" Width=\"134.19\" Height=\"11.34\" Text=\"Pendente de autorização\" Font=\"Times New Roman, 7pt, style=Bold\"/>\r\n      <TextObject Name=\"lblDtHrReceb\" Left=\"141.75\" Top=\"69.93\" Width=\"134.19\" Height=\"11.34\" CanGrow=\"true\" Text=\"[p_DtHrRecebimento]\" Font=\"Times New Roman, 7pt\"/>\r\n    </DataBand>\r\n    <DataBand Name=\"DivisaoXIII\" Top=\"488.03\" Width=\"281.99\" CanGrow=\"true\">\r\n      <DataBand Name=\"Data1\" Top=\"491.23\" Width=\"281.99\" Height=\"10.21\" CanGrow=\"true\">\r\n        <TextObject Name=\"lblMsgImpress\" Width=\"281.61\" Height=\"10.21\" CanGrow=\"true\" GrowToBottom=\"true\" Text=\"[p_MsgImpressao]\" HorzAlign=\"Center\" Font=\"Times New Roman, 7pt, style=Bold\"/>\r\n      </DataBand>\r\n      <DataBand Name=\"Data2\" Top=\"504.64\" Width=\"281.99\" Heigh";
            resourceText +=
                "t=\"10.21\" CanGrow=\"true\">\r\n        <TextObject Name=\"lblLeiDilma\" Width=\"281.61\" Height=\"10.21\" CanGrow=\"true\" GrowToBottom=\"true\" Text=\"[p_LeiDilma]\" HorzAlign=\"Center\" Font=\"Times New Roman, 7pt\" MergeMode=\"Vertical\"/>\r\n      </DataBand>\r\n      <DataBand Name=\"Data3\" Top=\"518.05\" Width=\"281.99\" Height=\"10.21\" CanGrow=\"true\">\r\n        <TextObject Name=\"lblInfoCompl\" Width=\"281.61\" Height=\"10.21\" CanGrow=\"true\" GrowToBottom=\"true\" Text=\"[p_InfoComplement]\" HorzAlign=\"Center\" Font=\"Times New Roman, 7pt\"/>\r\n      </DataBand>\r\n    </DataBand>\r\n    <PageFooterBand Name=\"PageFooter\" Top=\"531.46\" Width=\"281.99\" Height=\"11.34\" CanGrow=\"true\">\r\n      <TextObject Name=\"MsgRodape\" Left=\"9.45\" Width=\"245.7\" Height=\"11.34\" Text=\"Documento emitido por Beltaro Fiscal Flow | www.beltaro.com.br/fiscal-flow\" HorzAlign=\"Center\" Font=\"Times New Roman, 6pt\"/>\r\n      <PictureObject Name=\"LogoRodape\" Left=\"255.15\" Width=\"18.9\" Height=\"11.34\" ImageFormat=\"Jpeg\" Image=\"/9j/4A";
            resourceText +=
                "AQSkZJRgABAgEAlgCWAAD/7gAOQWRvYmUAZAAAAAAB/+EASkV4aWYAAE1NACoAAAAIAAMBGgAFAAAAAQAAADIBGwAFAAAAAQAAADoBKAADAAAAAQACAAAAAAAAAJYAAAABAAAAlgAAAAEAAP/iDFhJQ0NfUFJPRklMRQABAQAADEhMaW5vAhAAAG1udHJSR0IgWFlaIAfOAAIACQAGADEAAGFjc3BNU0ZUAAAAAElFQyBzUkdCAAAAAAAAAAAAAAAAAAD21gABAAAAANMtSFAgIAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAEWNwcnQAAAFQAAAAM2Rlc2MAAAGEAAAAbHd0cHQAAAHwAAAAFGJrcHQAAAIEAAAAFHJYWVoAAAIYAAAAFGdYWVoAAAIsAAAAFGJYWVoAAAJAAAAAFGRtbmQAAAJUAAAAcGRtZGQAAALEAAAAiHZ1ZWQAAANMAAAAhnZpZXcAAAPUAAAAJGx1bWkAAAP4AAAAFG1lYXMAAAQMAAAAJHRlY2gAAAQwAAAADHJUUkMAAAQ8AAAIDGdUUkMAAAQ8AAAIDGJUUkMAAAQ8AAAIDHRleHQAAAAAQ29weXJpZ2h0IChjKSAxOTk4IEhld2xldHQtUGFja2FyZCBDb21wYW55AABkZXNjAAAAAAAAABJzUkdCIElFQzYxOTY2LTIuMQAAAAAAAAAAAAAAEnNSR0IgSUVDNjE5NjYtMi4xAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAABYWVogAAAAAAAA81EAAQAAAAEWzFhZWiAAAAAAAAAAAAAAAAAAAAAAWFlaIAAAAAAAAG+iAAA49QAAA5BYWVogAAAAAAAAYpkAALeFAAAY2lhZWiAAAAAAAAAkoAAAD4QAALbPZGVzYwAAAAAAAAAWSUVDIGh0dHA6Ly93d3cuaWVjLmNoAAAAAAAAAAAAAAAWSUVDIGh0dHA6Ly93d3";
            resourceText +=
                "cuaWVjLmNoAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAGRlc2MAAAAAAAAALklFQyA2MTk2Ni0yLjEgRGVmYXVsdCBSR0IgY29sb3VyIHNwYWNlIC0gc1JHQgAAAAAAAAAAAAAALklFQyA2MTk2Ni0yLjEgRGVmYXVsdCBSR0IgY29sb3VyIHNwYWNlIC0gc1JHQgAAAAAAAAAAAAAAAAAAAAAAAAAAAABkZXNjAAAAAAAAACxSZWZlcmVuY2UgVmlld2luZyBDb25kaXRpb24gaW4gSUVDNjE5NjYtMi4xAAAAAAAAAAAAAAAsUmVmZXJlbmNlIFZpZXdpbmcgQ29uZGl0aW9uIGluIElFQzYxOTY2LTIuMQAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAdmlldwAAAAAAE6T+ABRfLgAQzxQAA+3MAAQTCwADXJ4AAAABWFlaIAAAAAAATAlWAFAAAABXH+dtZWFzAAAAAAAAAAEAAAAAAAAAAAAAAAAAAAAAAAACjwAAAAJzaWcgAAAAAENSVCBjdXJ2AAAAAAAABAAAAAAFAAoADwAUABkAHgAjACgALQAyADcAOwBAAEUASgBPAFQAWQBeAGMAaABtAHIAdwB8AIEAhgCLAJAAlQCaAJ8ApACpAK4AsgC3ALwAwQDGAMsA0ADVANsA4ADlAOsA8AD2APsBAQEHAQ0BEwEZAR8BJQErATIBOAE+AUUBTAFSAVkBYAFnAW4BdQF8AYMBiwGSAZoBoQGpAbEBuQHBAckB0QHZAeEB6QHyAfoCAwIMAhQCHQImAi8COAJBAksCVAJdAmcCcQJ6AoQCjgKYAqICrAK2AsECywLVAuAC6wL1AwADCwMWAyEDLQM4A0MDTwNaA2YDcgN+A4oDlgOiA64DugPHA9MD4APsA/kEBgQTBCAELQQ7BEgEVQRjBHEEfgSMBJoEqAS2BMQE0wThBPAE/gUNBRwFKwU6BUkFWAVnBXcFhgWWBaYFtQXFBdUF5Q";
            resourceText +=
                "X2BgYGFgYnBjcGSAZZBmoGewaMBp0GrwbABtEG4wb1BwcHGQcrBz0HTwdhB3QHhgeZB6wHvwfSB+UH+AgLCB8IMghGCFoIbgiCCJYIqgi+CNII5wj7CRAJJQk6CU8JZAl5CY8JpAm6Cc8J5Qn7ChEKJwo9ClQKagqBCpgKrgrFCtwK8wsLCyILOQtRC2kLgAuYC7ALyAvhC/kMEgwqDEMMXAx1DI4MpwzADNkM8w0NDSYNQA1aDXQNjg2pDcMN3g34DhMOLg5JDmQOfw6bDrYO0g7uDwkPJQ9BD14Peg+WD7MPzw/sEAkQJhBDEGEQfhCbELkQ1xD1ERMRMRFPEW0RjBGqEckR6BIHEiYSRRJkEoQSoxLDEuMTAxMjE0MTYxODE6QTxRPlFAYUJxRJFGoUixStFM4U8BUSFTQVVhV4FZsVvRXgFgMWJhZJFmwWjxayFtYW+hcdF0EXZReJF64X0hf3GBsYQBhlGIoYrxjVGPoZIBlFGWsZkRm3Gd0aBBoqGlEadxqeGsUa7BsUGzsbYxuKG7Ib2hwCHCocUhx7HKMczBz1HR4dRx1wHZkdwx3sHhYeQB5qHpQevh7pHxMfPh9pH5Qfvx/qIBUgQSBsIJggxCDwIRwhSCF1IaEhziH7IiciVSKCIq8i3SMKIzgjZiOUI8Ij8CQfJE0kfCSrJNolCSU4JWgllyXHJfcmJyZXJocmtyboJxgnSSd6J6sn3CgNKD8ocSiiKNQpBik4KWspnSnQKgIqNSpoKpsqzysCKzYraSudK9EsBSw5LG4soizXLQwtQS12Last4S4WLkwugi63Lu4vJC9aL5Evxy/+MDUwbDCkMNsxEjFKMYIxujHyMioyYzKbMtQzDTNGM38zuDPxNCs0ZTSeNNg1EzVNNYc1wjX9Njc2cjauNuk3JDdgN5w31zgUOFA4jDjIOQU5Qjl/Obw5+To2OnQ6sjrvOy07azuqO+g8JzxlPKQ84z0iPWE9oT3gPiA+YD6gPuA/IT9hP6I/4kAjQGRApkDnQSlBakGsQe5CME";
            resourceText +=
                "JyQrVC90M6Q31DwEQDREdEikTORRJFVUWaRd5GIkZnRqtG8Ec1R3tHwEgFSEtIkUjXSR1JY0mpSfBKN0p9SsRLDEtTS5pL4kwqTHJMuk0CTUpNk03cTiVObk63TwBPSU+TT91QJ1BxULtRBlFQUZtR5lIxUnxSx1MTU19TqlP2VEJUj1TbVShVdVXCVg9WXFapVvdXRFeSV+BYL1h9WMtZGllpWbhaB1pWWqZa9VtFW5Vb5Vw1XIZc1l0nXXhdyV4aXmxevV8PX2Ffs2AFYFdgqmD8YU9homH1YklinGLwY0Njl2PrZEBklGTpZT1lkmXnZj1mkmboZz1nk2fpaD9olmjsaUNpmmnxakhqn2r3a09rp2v/bFdsr20IbWBtuW4SbmtuxG8eb3hv0XArcIZw4HE6cZVx8HJLcqZzAXNdc7h0FHRwdMx1KHWFdeF2Pnabdvh3VnezeBF4bnjMeSp5iXnnekZ6pXsEe2N7wnwhfIF84X1BfaF+AX5ifsJ/I3+Ef+WAR4CogQqBa4HNgjCCkoL0g1eDuoQdhICE44VHhauGDoZyhteHO4efiASIaYjOiTOJmYn+imSKyoswi5aL/IxjjMqNMY2Yjf+OZo7OjzaPnpAGkG6Q1pE/kaiSEZJ6kuOTTZO2lCCUipT0lV+VyZY0lp+XCpd1l+CYTJi4mSSZkJn8mmia1ZtCm6+cHJyJnPedZJ3SnkCerp8dn4uf+qBpoNihR6G2oiailqMGo3aj5qRWpMelOKWpphqmi6b9p26n4KhSqMSpN6mpqhyqj6sCq3Wr6axcrNCtRK24ri2uoa8Wr4uwALB1sOqxYLHWskuywrM4s660JbSctRO1irYBtnm28Ldot+C4WbjRuUq5wro7urW7LrunvCG8m70VvY++Cr6Evv+/er/1wHDA7MFnwePCX8Lbw1jD1MRRxM7FS8XIxkbGw8dBx7/IPci8yTrJuco4yrfLNsu2zDXMtc01zbXONs62zzfPuNA50LrRPNG+0j/SwdNE08bUSdTL1U7V0dZV1tjXXN";
            resourceText +=
                "fg2GTY6Nls2fHadtr724DcBdyK3RDdlt4c3qLfKd+v4DbgveFE4cziU+Lb42Pj6+Rz5PzlhOYN5pbnH+ep6DLovOlG6dDqW+rl63Dr++yG7RHtnO4o7rTvQO/M8Fjw5fFy8f/yjPMZ86f0NPTC9VD13vZt9vv3ivgZ+Kj5OPnH+lf65/t3/Af8mP0p/br+S/7c/23////bAEMABgQEBAUEBgUFBgkGBQYJCwgGBggLDAoKCwoKDBAMDAwMDAwQDA4PEA8ODBMTFBQTExwbGxscHx8fHx8fHx8fH//bAEMBBwcHDQwNGBAQGBoVERUaHx8fHx8fHx8fHx8fHx8fHx8fHx8fHx8fHx8fHx8fHx8fHx8fHx8fHx8fHx8fHx8fH//AABEIACIAOQMBEQACEQEDEQH/xAAaAAACAwEBAAAAAAAAAAAAAAAABgMFBwgE/8QAOxAAAQMCAgYIAwQLAAAAAAAAAgEDBAAFEQYhQRITNAcxUWEyUjM1NiJiY3EjFBWBoaJDo9NkVRZGCP/EABQBAQAAAAAAAAAAAAAAAAAAAAD/xAAUEQEAAAAAAAAAAAAAAAAAAAAA/9oADAMBAAIRAxEAPwDqmgKAoCgKBQzdzWyXlSUsG6S3FuSAjgwWGXHHCQu7guCN6e0koFTl/cMw8wc1jnSXtwMs2pXGbLbNrFHXiBW3HnNRKKEunUuhOhcQ1qgKAoCgKAoOZP8AoDP9ivN4C12dhl56BtNSryKIrhY6CjtH4BXpXWuKJox2geeRPNOxXCzwcpSQC33SE2jMUU0NyhHFVIep3WY610prRA2KgX8g3udfMpQLpO2fxUje7xW02R+7eNtNGnUNBNDvUZty+vS7m07Ftj33w7tWvwgDHBwgcNVXeaC29pOvDVQUMbnBld1xhx2NcYdqlmjcS9yohtQXCJcBweXoQtSkKJ+ugY5WZrXEzFDsElTamz2TehGQ4NO7pfjbA9bgp8Sj1UELl+tFyvM/KrTjpTGoiuTnWUwFgXvgAFd6BdJC2hHqTGgWsv8AIrlvZk";
            resourceText +=
                "RVt35k8n764Fv1+zdogNfsUHtvfJ7l7dWkRLS1bZAKhMy7aIxHWyTShDu02FVPmFaBl/LZH9xk/wAD+VQKHKa8wGsujl2U8Ea+WiRIizIDhILqEr5mBCK4KQGBoqEmigVc5qv+McyhxVEO8QGzw0YiaQRJP0iqpQaFzEiRj5d5iYJoVZbtcom28E2RVpgibwTVskKKlAnZyksXHIWWLKy2UvNlzZhu2PdlsOsPttAZTFNEVQBpMVJdfR9gWvKE40KFcbDNbVjNkOQb1+V0ttyUbpKoSxNUTbbMcNnw9HaoaDQFAUGWcw/fFo9reYx6p6l5id35fB20FrfPSs3+i+oxeK8nuReN+r4O3ZoGrNfta8eRwMni+H8kvO+n4+ygX7L73iek+3Y3DcV55cP/AEfV24UFr/vqcF6WXd4/iB7/ANDw/NjQX9AUBQf/2Q==\"/>\r\n    </PageFooterBand>\r\n  </ReportPage>\r\n</Report>\r\n";
            base.LoadFromString(resourceText);
            base.InternalInit();
        }

        /// <summary>
        /// Loading happens in the constructor, so each new instance parses the whole XML, embedded
        /// images included.
        /// </summary>
        public DanfeNfeVarejoEcologica()
        {
            InitializeComponent();
        }
    }
}
