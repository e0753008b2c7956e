/*
 * Builds an 80 mm wide retail receipt layout for an NF-e DANFE each time an instance is created.
 * The constructor calls InitializeComponent, which appends chunks of a report-definition XML
 * string, passes the whole string to LoadFromString and then calls InternalInit. Every printed
 * value comes from a report parameter with a p_ prefix, written in square brackets inside a text
 * object, table cell or barcode, so values are supplied by setting those parameters. The public
 * fields share their names with the objects declared in that layout. The private helpers give
 * expression code short names for System.Math, System.Convert, table aggregates and the library's
 * standard functions.
 */
namespace FastReport
{
  using System;
  using System.Drawing;
  using System.Drawing.Printing;
  using FastReport;
  using FastReport.Data;
  using FastReport.Barcode;
  using FastReport.Table;
  using FastReport.Utils;
  
  /// <summary>
  /// Leaves the whole class out of code coverage measurement.
  /// </summary>
  [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
  public class DanfeNfeVarejo : FastReport.Report
  {
    
    /// <summary>
    /// Shares its name with the base type; IsNull passes this field, not the current instance, to
    /// the library lookup.
    /// </summary>
    public Report Report;
    
    public FastReport.Engine.ReportEngine Engine;
    
    /// <summary>
    /// Shows p_valorBaseIbsCbs on the first line of DataIbsCbs; CbsValue, IbsUfValue and
    /// IbsMunValue sit below it in the same right-hand column, which starts at Left 179.55.
    /// </summary>
    public TextObject BaseCalcIbsCbsValue;
    
    public TextObject CbsValue;
    
    /// <summary>
    /// Cell1 to Cell5 make up Row1, one line per product: code, description, quantity followed by
    /// unit, unit value and line total, each bound to its own p_prod parameter.
    /// </summary>
    public TableCell Cell1;
    
    public TableCell Cell10;
    
    public TableCell Cell2;
    
    public TableCell Cell3;
    
    public TableCell Cell4;
    
    /// <summary>
    /// Cell6 to Cell10 make up Row2, the discount line. Only Cell7, a fixed label, and Cell10 carry
    /// text. Cell10 prints a minus sign before p_prodDesc, so a value of 1,50 shows as -1,50.
    /// </summary>
    public TableCell Cell5;
    
    public TableCell Cell6;
    
    public TableCell Cell7;
    
    public TableCell Cell8;
    
    public TableCell Cell9;
    
    /// <summary>
    /// The five column widths, 37.8 + 98.28 + 32.13 + 47.25 + 47.25, add up to 262.71, the width of
    /// Table1. Widening one column means narrowing another to keep the table inside the 264.6-wide
    /// band.
    /// </summary>
    public TableColumn Column1;
    
    public TableColumn Column2;
    
    public TableColumn Column3;
    
    public TableColumn Column4;
    
    public TableColumn Column5;
    
    /// <summary>
    /// Prints p_tipoViaDocumento centred and bold. It is nested inside DivisaoVIIpartI, below the
    /// number and series line.
    /// </summary>
    public DataBand CopyTypeRowData;
    
    /// <summary>
    /// Nested inside FreightRowData and framed by dotted top and bottom borders; its four value
    /// boxes read the base, CBS and the two IBS parameters.
    /// </summary>
    public DataBand DataIbsCbs;
    
    public DataBand DescTotItemsRowData;
    
    /// <summary>
    /// The page header. The logo sits at the left; issuer CNPJ and name, the address and a fixed
    /// title start at Left 56.7, just clear of the 57.46-wide logo. It owns the DivisaoVIIIpartI
    /// child band.
    /// </summary>
    public PageHeaderBand DivisaoI;
    
    /// <summary>
    /// Holds Table1 with the product rows. CanBreak lets a tall band split across pages, and
    /// CanShrink lets it lose height when its content is smaller.
    /// </summary>
    public DataBand DivisaoII;
    
    public DataBand DivisaoIICabecalho;
    
    /// <summary>
    /// A 1.89-high container whose nested bands print the totals block in this order: item count
    /// and total, discount, other values, freight with the IBS/CBS box, amount to pay with payment
    /// method, then change.
    /// </summary>
    public DataBand DivisaoIII;
    
    public DataBand DivisaoIIIpartI;
    
    public DataBand DivisaoIIIpartII;
    
    /// <summary>
    /// Prints a fixed heading, then p_urlAutorizacao and p_chave centred below it.
    /// </summary>
    public DataBand DivisaoIV;
    
    /// <summary>
    /// Prints a fixed bold line, then p_infoTributos and p_infAdicInfCpl; both can grow for long
    /// text.
    /// </summary>
    public DataBand DivisaoIX;
    
    /// <summary>
    /// Holds only the QR code; its height of 151.2 matches the code's square size.
    /// </summary>
    public DataBand DivisaoV;
    
    /// <summary>
    /// Prints p_infoConsumidor. KeepTogether and KeepDetail are set so the block is not split away
    /// from its content.
    /// </summary>
    public DataBand DivisaoVI;
    
    /// <summary>
    /// Child band of the page header with two bold fixed lines. Line1 and Line15 are full-width
    /// rules, and Line3 to Line14 are short stripes at both edges. The lines start at Left -18.9 or
    /// end past 264.6, so they reach beyond the band edges.
    /// </summary>
    public ChildBand DivisaoVIIIpartI;
    
    /// <summary>
    /// Prints a fixed bold notice in a band of its own.
    /// </summary>
    public DataBand DivisaoVIIIpartII;
    
    /// <summary>
    /// Hidden in the layout (Visible false). When shown, it prints p_mensagemContingencia followed
    /// by a fixed second line.
    /// </summary>
    public DataBand DivisaoVIIIpartIII;
    
    public DataBand DivisaoVIIpartI;
    
    public DataBand DivisaoVIIpartII;
    
    /// <summary>
    /// Hidden in the layout (Visible false). When shown, it prints p_MsgDestConsumidor at 15.75pt
    /// bold, far larger than the 7pt used elsewhere.
    /// </summary>
    public DataBand DivisaoX;
    
    public DataBand FreightRowData;
    
    public TextObject IbsMunValue;
    
    public TextObject IbsUfValue;
    
    /// <summary>
    /// Stretched into a 57.46 by 34.02 box with ShiftMode Never, so growing text beside it does not
    /// push it down. Its image data is embedded as PNG in the layout string.
    /// </summary>
    public PictureObject imgLogo;
    
    public TextObject lblAccessKeyTitle;
    
    public TextObject lblAdditionalInfo;
    
    public TextObject lblAllVlTotItems;
    
    public TextObject lblAllVlTotItemsTitle;
    
    public TextObject lblAmountPaidTitle;
    
    public TextObject lblAnotherMessageInfo;
    
    public TextObject lblAuthDate;
    
    public TextObject lblAuthProtocol;
    
    public TextObject lblCabEnderEmit;
    
    public TextObject lblCabInfoDoc;
    
    public TextObject lblCabInfoEmit;
    
    public TextObject lblCopyType;
    
    public TextObject lblDescTotItems;
    
    public TextObject lblDescTotItemsTitle;
    
    public TextObject lblFreight;
    
    public TextObject lblFreightTitle;
    
    public TextObject lblHomoEnv;
    
    public TextObject lblInfoAutPendDivVIII;
    
    public TextObject lblInfoConsumer;
    
    public TextObject lblInfoEmitDivVIII;
    
    public TextObject lblMessage;
    
    public TextObject lblNFCeInfo;
    
    public TextObject lblNFeIdColumns;
    
    public TextObject lblOtherVlTotItems;
    
    public TextObject lblOtherVlTotItemsTitle;
    
    public TextObject lblPaymentMethodTitle;
    
    public TextObject lblProdCodTitle;
    
    public TextObject lblProdDescrTitle;
    
    public TextObject lblProdQtdTitle;
    
    public TextObject lblProdVlTotTitle;
    
    public TextObject lblProdVlUnitTitle;
    
    /// <summary>
    /// The only text bound to an Int32 parameter, p_prodCount. Every other parameter is a string,
    /// so amounts arrive already formatted.
    /// </summary>
    public TextObject lblQtdTotItems;
    
    public TextObject lblQtdTotItemsTitle;
    
    /// <summary>
    /// Unlike its neighbours it has no CanGrow, so its height stays at 11.34 whatever the length of
    /// p_urlAutorizacao.
    /// </summary>
    public TextObject lblQueryUrl;
    
    public TextObject lblTaxBurdenInfo;
    
    public TextObject lblTaxMessage;
    
    public TextObject lblValueChange;
    
    public TextObject lblValueChangeTitle;
    
    public TextObject lblValuePaid;
    
    public TextObject lblVlToPayTotItems;
    
    public TextObject lblVlToPayTotItemsTitle;
    
    public LineObject Line1;
    
    public LineObject Line10;
    
    public LineObject Line11;
    
    public LineObject Line12;
    
    public LineObject Line13;
    
    public LineObject Line14;
    
    public LineObject Line15;
    
    public LineObject Line3;
    
    public LineObject Line4;
    
    public LineObject Line5;
    
    public LineObject Line6;
    
    public LineObject Line7;
    
    public LineObject Line8;
    
    public LineObject Line9;
    
    /// <summary>
    /// Footer image placed at Left 245.7 with width 18.9, filling the gap after Text2, which is
    /// 245.7 wide: 245.7 + 18.9 = 264.6.
    /// </summary>
    public PictureObject LogoRodape;
    
    /// <summary>
    /// A dotted line across the full footer width, drawn above the footer text.
    /// </summary>
    public LineObject MsgRodape;
    
    public DataBand OtherVlTotItemsRowData;
    
    /// <summary>
    /// Paper 80 mm wide with 5 mm margins on each side leaves 70 mm. At 3.78 units per millimetre
    /// that is 264.6, the width of every band. UnlimitedHeight lets the page grow past 180 mm for
    /// long receipts.
    /// </summary>
    public ReportPage Page;
    
    public PageFooterBand PageFooter;
    
    /// <summary>
    /// Encodes p_infNFeSuplQRCode as UTF-8 with error correction level H and a quiet zone. It is
    /// anchored on all sides with AutoSize off, so it keeps its 151.2 square size.
    /// </summary>
    public BarcodeObject QrCode;
    
    public TableRow Row1;
    
    public TableRow Row2;
    
    /// <summary>
    /// Sits in DivisaoII; its second row has no CanBreak, unlike Row1.
    /// </summary>
    public TableObject Table1;
    
    public TextObject Text1;
    
    public TextObject Text2;
    
    public TextObject TitleBaseCalcIbsCbs;
    
    public TextObject TitleCbs;
    
    public TextObject TitleIbsMun;
    
    public TextObject TitleIbsUf;
    
    /// <summary>
    /// Prints p_troco; it has no CanGrow, so a long value is clipped to 11.34 high.
    /// </summary>
    public DataBand ValueChangeRowData;
    
    /// <summary>
    /// Each aggregate delegates to the table that owns the cell, so the cell must belong to a
    /// TableObject. Sum, Min, Max, Avg and Count all follow this same path.
    /// </summary>
    private object Sum(TableCell cell)
    {
      return cell.Table.Sum(cell); 
    }
    
    private object Min(TableCell cell)
    {
      return cell.Table.Min(cell); 
    }
    
    private object Max(TableCell cell)
    {
      return cell.Table.Max(cell); 
    }
    
    private object Avg(TableCell cell)
    {
      return cell.Table.Avg(cell); 
    }
    
    private object Count(TableCell cell)
    {
      return cell.Table.Count(cell); 
    }
    
    protected override object CalcExpression(string expression, Variant Value)
    {
      return null; 
    }
    
    /// <summary>
    /// The integer overloads throw OverflowException for the smallest value: Abs of sbyte -128
    /// fails because +128 does not fit. The float, double and decimal overloads do not.
    /// </summary>
    private sbyte Abs(sbyte value)
    {
      return System.Math.Abs(value);
    }
    
    private short Abs(short value)
    {
      return System.Math.Abs(value);
    }
    
    /// <summary>
    /// Abs(int.MinValue) throws OverflowException, since 2147483648 exceeds int.MaxValue.
    /// </summary>
    private int Abs(int value)
    {
      return System.Math.Abs(value);
    }
    
    private long Abs(long value)
    {
      return System.Math.Abs(value);
    }
    
    private float Abs(float value)
    {
      return System.Math.Abs(value);
    }
    
    private double Abs(double value)
    {
      return System.Math.Abs(value);
    }
    
    private decimal Abs(decimal value)
    {
      return System.Math.Abs(value);
    }
    
    /// <summary>
    /// Acos and Asin return NaN for arguments outside -1..1. All the trigonometric helpers work in
    /// radians.
    /// </summary>
    private double Acos(double d)
    {
      return System.Math.Acos(d);
    }
    
    private double Asin(double d)
    {
      return System.Math.Asin(d);
    }
    
    private double Atan(double d)
    {
      return System.Math.Atan(d);
    }
    
    /// <summary>
    /// Ceiling and Floor differ on negatives: Ceiling(-1.5) is -1, while Floor(-1.5) is -2.
    /// </summary>
    private double Ceiling(double a)
    {
      return System.Math.Ceiling(a);
    }
    
    private decimal Ceiling(decimal d)
    {
      return System.Math.Ceiling(d);
    }
    
    private double Cos(double d)
    {
      return System.Math.Cos(d);
    }
    
    private double Exp(double d)
    {
      return System.Math.Exp(d);
    }
    
    private double Floor(double d)
    {
      return System.Math.Floor(d);
    }
    
    private decimal Floor(decimal d)
    {
      return System.Math.Floor(d);
    }
    
    /// <summary>
    /// Natural logarithm: Log(0) gives negative infinity, and a negative argument gives NaN.
    /// </summary>
    private double Log(double d)
    {
      return System.Math.Log(d);
    }
    
    /// <summary>
    /// The overload is chosen by argument type. Mixing an int and a decimal resolves to the decimal
    /// overload, because int converts implicitly to decimal but decimal does not convert implicitly
    /// to float or double.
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
    /// Math.Round without a mode rounds halves to the nearest even number: Round(2.5) is 2 and
    /// Round(3.5) is 4.
    /// </summary>
    private double Round(double a)
    {
      return System.Math.Round(a);
    }
    
    private decimal Round(decimal d)
    {
      return System.Math.Round(d);
    }
    
    private double Round(double value, int digits)
    {
      return System.Math.Round(value, digits);
    }
    
    /// <summary>
    /// Works on exact decimal digits and also rounds halves to even: Round(2.345m, 2) is 2.34,
    /// while Round(2.355m, 2) is 2.36.
    /// </summary>
    private decimal Round(decimal d, int decimals)
    {
      return System.Math.Round(d, decimals);
    }
    
    private double Sin(double a)
    {
      return System.Math.Sin(a);
    }
    
    /// <summary>
    /// Returns NaN for a negative argument instead of throwing.
    /// </summary>
    private double Sqrt(double d)
    {
      return System.Math.Sqrt(d);
    }
    
    private double Tan(double a)
    {
      return System.Math.Tan(a);
    }
    
    /// <summary>
    /// Drops the fraction toward zero: Truncate(-1.7) is -1, where Floor would give -2.
    /// </summary>
    private double Truncate(double d)
    {
      return System.Math.Truncate(d);
    }
    
    private decimal Truncate(decimal d)
    {
      return System.Math.Truncate(d);
    }
    
    /// <summary>
    /// Asc and Chr forward to the library's character conversions; the string helpers below
    /// likewise pass their arguments straight through.
    /// </summary>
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
    
    private int Length(string s) {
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
    
    /// <summary>
    /// The date helpers forward their arguments unchanged; the double-valued ones accept fractions,
    /// for example AddDays(date, 0.5).
    /// </summary>
    private System.DateTime AddDays(System.DateTime date, double value)
    {
      return FastReport.Functions.StdFunctions.AddDays(date, value);
    }
    
    private System.DateTime AddHours(System.DateTime date, double value)
    {
      return FastReport.Functions.StdFunctions.AddHours(date, value);
    }
    
    private System.DateTime AddMinutes(System.DateTime date, double value)
    {
      return FastReport.Functions.StdFunctions.AddMinutes(date, value);
    }
    
    private System.DateTime AddMonths(System.DateTime date, int value)
    {
      return FastReport.Functions.StdFunctions.AddMonths(date, value);
    }
    
    private System.DateTime AddSeconds(System.DateTime date, double value)
    {
      return FastReport.Functions.StdFunctions.AddSeconds(date, value);
    }
    
    private System.DateTime AddYears(System.DateTime date, int value)
    {
      return FastReport.Functions.StdFunctions.AddYears(date, value);
    }
    
    private System.TimeSpan DateDiff(System.DateTime date1, System.DateTime date2)
    {
      return FastReport.Functions.StdFunctions.DateDiff(date1, date2);
    }
    
    private System.DateTime DateSerial(int year, int month, int day)
    {
      return FastReport.Functions.StdFunctions.DateSerial(year, month, day);
    }
    
    private int Day(System.DateTime date)
    {
      return FastReport.Functions.StdFunctions.Day(date);
    }
    
    private string DayOfWeek(System.DateTime date)
    {
      return FastReport.Functions.StdFunctions.DayOfWeek(date);
    }
    
    private int DayOfYear(System.DateTime date)
    {
      return FastReport.Functions.StdFunctions.DayOfYear(date);
    }
    
    private int DaysInMonth(int year, int month)
    {
      return FastReport.Functions.StdFunctions.DaysInMonth(year, month);
    }
    
    private int Hour(System.DateTime date)
    {
      return FastReport.Functions.StdFunctions.Hour(date);
    }
    
    private int Minute(System.DateTime date)
    {
      return FastReport.Functions.StdFunctions.Minute(date);
    }
    
    private int Month(System.DateTime date)
    {
      return FastReport.Functions.StdFunctions.Month(date);
    }
    
    private string MonthName(int month)
    {
      return FastReport.Functions.StdFunctions.MonthName(month);
    }
    
    private int Second(System.DateTime date)
    {
      return FastReport.Functions.StdFunctions.Second(date);
    }
    
    private int WeekOfYear(System.DateTime date)
    {
      return FastReport.Functions.StdFunctions.WeekOfYear(date);
    }
    
    private int Year(System.DateTime date)
    {
      return FastReport.Functions.StdFunctions.Year(date);
    }
    
    /// <summary>
    /// Passes the params array as one argument, so an expression can supply any number of values.
    /// </summary>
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
    
    private string FormatDateTime(System.DateTime value)
    {
      return FastReport.Functions.StdFunctions.FormatDateTime(value);
    }
    
    private string FormatDateTime(System.DateTime value, string format)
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
    /// The Convert helpers throw on values that cannot be represented: ToByte(300) throws
    /// OverflowException, and a non-numeric string throws FormatException.
    /// </summary>
    private bool ToBoolean(object value)
    {
      return System.Convert.ToBoolean(value);
    }
    
    private byte ToByte(object value)
    {
      return System.Convert.ToByte(value);
    }
    
    private char ToChar(object value)
    {
      return System.Convert.ToChar(value);
    }
    
    private System.DateTime ToDateTime(object value)
    {
      return System.Convert.ToDateTime(value);
    }
    
    private decimal ToDecimal(object value)
    {
      return System.Convert.ToDecimal(value);
    }
    
    private double ToDouble(object value)
    {
      return System.Convert.ToDouble(value);
    }
    
    /// <summary>
    /// Convert.ToInt32 rounds a double to the nearest even integer, so ToInt32(2.5) is 2 and
    /// ToInt32(3.5) is 4; it does not truncate.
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
    /// Takes an object parameter, so it is an overload beside the inherited parameterless ToString
    /// rather than a replacement for it.
    /// </summary>
    private string ToString(object value)
    {
      return System.Convert.ToString(value);
    }
    
    /// <summary>
    /// The ToWords families differ only in the library routine they reach; each overload forwards
    /// its value and wording arguments unchanged.
    /// </summary>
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
    
    private object Choose(double index, params object[] choice)
    {
      return FastReport.Functions.StdFunctions.Choose(index, choice);
    }
    
    /// <summary>
    /// Both truePart and falsePart are evaluated before the call, because they are ordinary
    /// arguments, so a failing expression in the unused branch still fails.
    /// </summary>
    private object IIf(bool expression, object truePart, object falsePart)
    {
      return FastReport.Functions.StdFunctions.IIf(expression, truePart, falsePart);
    }
    
    /// <summary>
    /// Forwards the whole argument array unchanged to the library routine.
    /// </summary>
    private object Switch(params object[] expressions)
    {
      return FastReport.Functions.StdFunctions.Switch(expressions);
    }
    
    /// <summary>
    /// Looks the name up through the Report field rather than through this instance.
    /// </summary>
    private bool IsNull(string name)
    {
      return FastReport.Functions.StdFunctions.IsNull(Report, name);
    }

    /// <summary>
    /// Builds the full layout as one string from consecutive chunks, then loads it. The text begins
    /// with a byte-order-mark character and an XML declaration. Its dictionary declares relations
    /// with null data sources, some of them repeated by name, and parameters with empty defaults.
    /// The page follows the dictionary. Loading comes first, and InternalInit then runs against the
    /// report the string has just built.
    /// </summary>
    private void InitializeComponent()
    {
      string text = "";
      text += "\uFEFF<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<Report ScriptLanguage=\"CSharp\" ReportInfo.Created=\"07/15/2020 10:16:19\" ReportInfo.Modified=\"07/07/2025 09:22:41\" ReportInfo.CreatorVersion=\"2024.2.0.0\">\r\n  <Dictionary>\r\n    <Relation Name=\"Transforms_Transform\" ParentDataSource=\"null\" ChildDataSource=\"null\" ParentColumns=\"Transforms_Id\" ChildColumns=\"Transforms_Id\" Enabled=\"true\"/>\r\n    <Relation Name=\"Reference_Transforms\" ParentDataSource=\"null\" ChildDataSource=\"null\" ParentColumns=\"Reference_Id\" ChildColumns=\"Reference_Id\" Enabled=\"true\"/>\r\n    <Relation Name=\"Reference_DigestMethod\" ParentDataSource=\"null\" ChildDataSource=\"null\" ParentColumns=\"Reference_Id\" ChildColumns=\"Reference_Id\" Enabled=\"true\"/>\r\n    <Relation Name=\"SignedInfo_CanonicalizationMethod\" ParentDataSource=\"null\" ChildDataSource=\"null\" ParentColumns=\"SignedInfo_Id\" ChildColumns=\"SignedInfo_Id\" Enabled=\"true\"/>\r\n    <Relation Name=\"SignedInfo_SignatureMethod\" ParentDataSource=\"null\" ChildDataSource=\"null\" ParentColumns=\"SignedInfo_Id\" ChildColumns=\"SignedInfo_Id";
      text += "\" Enabled=\"true\"/>\r\n    <Relation Name=\"SignedInfo_Reference\" ParentDataSource=\"null\" ChildDataSource=\"null\" ParentColumns=\"SignedInfo_Id\" ChildColumns=\"SignedInfo_Id\" Enabled=\"true\"/>\r\n    <Relation Name=\"KeyInfo_X509Data\" ParentDataSource=\"null\" ChildDataSource=\"null\" ParentColumns=\"KeyInfo_Id\" ChildColumns=\"KeyInfo_Id\" Enabled=\"true\"/>\r\n    <Relation Name=\"Signature_SignedInfo\" ParentDataSource=\"null\" ChildDataSource=\"null\" ParentColumns=\"Signature_Id\" ChildColumns=\"Signature_Id\" Enabled=\"true\"/>\r\n    <Relation Name=\"Signature_KeyInfo\" ParentDataSource=\"null\" ChildDataSource=\"null\" ParentColumns=\"Signature_Id\" ChildColumns=\"Signature_Id";
      text += "\" Enabled=\"true\"/>\r\n    <Relation Name=\"emit_enderEmit\" ParentDataSource=\"null\" ChildDataSource=\"null\" ParentColumns=\"emit_Id\" ChildColumns=\"emit_Id\" Enabled=\"true\"/>\r\n    <Relation Name=\"ICMS_ICMS00\" ParentDataSource=\"null\" ChildDataSource=\"null\" ParentColumns=\"ICMS_Id\" ChildColumns=\"ICMS_Id\" Enabled=\"true\"/>\r\n";
      text += "    <Relation Name=\"imposto_ICMS\" ParentDataSource=\"null\" ChildDataSource=\"null\" ParentColumns=\"imposto_Id\" ChildColumns=\"imposto_Id\" Enabled=\"true\"/>\r\n    <Relation Name=\"det_prod\" ParentDataSource=\"null\" ChildDataSource=\"null\" ParentColumns=\"det_Id\" ChildColumns=\"det_Id\" Enabled=\"true\"/>\r\n    <Relation Name=\"det_imposto\" ParentDataSource=\"null\" ChildDataSource=\"null\" ParentColumns=\"det_Id\" ChildColumns=\"det_Id\" Enabled=\"true\"/>\r\n    <Relation Name=\"total_ICMSTot\" ParentDataSource=\"null\" ChildDataSource=\"null\" ParentColumns=\"total_Id\" ChildColumns=\"total_Id\" Enabled=\"true\"/>\r\n    <Relation Name=\"pag_detPag\" ParentDataSource=\"null\" ChildDataSource=\"null\" ParentColumns=\"pag_Id\" ChildColumns=\"pag_Id\" Enabled=\"true\"/>\r\n    <Relation Name=\"infNFe_ide\" ParentDataSource=\"null\" ChildDataSource=\"null\" ParentColumns=\"infNFe_Id\" ChildColumns=\"infNFe_Id\" Enabled=\"true\"/>\r\n    <Relation Name=\"infNFe_emit\" ParentDataSource=\"null\" ChildDataSource=\"null\" Parent";
      text += "Columns=\"infNFe_Id\" ChildColumns=\"infNFe_Id\" Enabled=\"true\"/>\r\n    <Relation Name=\"infNFe_dest\" ParentDataSource=\"null\" ChildDataSource=\"null\" ParentColumns=\"infNFe_Id\" ChildColumns=\"infNFe_Id\" Enabled=\"true\"/>\r\n    <Relation Name=\"infNFe_det\" ParentDataSource=\"null\" ChildDataSource=\"null\" ParentColumns=\"infNFe_Id\" ChildColumns=\"infNFe_Id\" Enabled=\"true\"/>\r\n    <Relation Name=\"infNFe_total\" ParentDataSource=\"null\" ChildDataSource=\"null\" ParentColumns=\"infNFe_Id\" ChildColumns=\"infNFe_Id\" Enabled=\"true\"/>\r\n    <Relation Name=\"infNFe_transp\" ParentDataSource=\"null\" ChildDataSource=\"null\" ParentColumns=\"infNFe_Id\" ChildColumns=\"infNFe_Id\" Enabled=\"true\"/>\r\n    <Relation Name=\"infNFe_pag\" ParentDataSource=\"null\" ChildDataSource=\"null\" ParentColumns=\"infNFe_Id\" ChildColumns=\"infNFe_Id\" Enabled=\"true\"/>\r\n    <Relation Name=\"infNFe_infAdic\" ParentDataSource=\"null\" ChildDataSource=\"null\" ParentColumns=\"infNFe_Id\" ChildColumns=\"infNFe_Id\" Enabled=\"true\"/>\r";
      text += "\n    <Relation Name=\"infNFe_infRespTec\" ParentDataSource=\"null\" ChildDataSource=\"null\" ParentColumns=\"infNFe_Id\" ChildColumns=\"infNFe_Id\" Enabled=\"true\"/>\r\n    <Relation Name=\"NFe_infNFe\" ParentDataSource=\"null\" ChildDataSource=\"null\" ParentColumns=\"NFe_Id\" ChildColumns=\"NFe_Id\" Enabled=\"true\"/>\r\n    <Relation Name=\"NFe_infNFeSupl\" ParentDataSource=\"null\" ChildDataSource=\"null\" ParentColumns=\"NFe_Id\" ChildColumns=\"NFe_Id\" Enabled=\"true\"/>\r\n    <Relation Name=\"NFe_Signature\" ParentDataSource=\"null\" ChildDataSource=\"null\" ParentColumns=\"NFe_Id\" ChildColumns=\"NFe_Id\" Enabled=\"true\"/>\r\n    <Relation Name=\"protNFe_infProt\" ParentDataSource=\"null\" ChildDataSource=\"null\" ParentColumns=\"protNFe_Id\" ChildColumns=\"protNFe_Id\" Enabled=\"true\"/>\r\n    <Relation Name=\"nfeProc_NFe\" ParentDataSource=\"null\" ChildDataSource=\"null\" ParentColumns=\"nfeProc_Id\" ChildColumns=\"nfeProc_Id\" Enabled=\"true\"/>\r\n    <Relation Name=\"nfeProc_protNFe\" ParentDataSource=\"null\" Chil";
      text += "dDataSource=\"null\" ParentColumns=\"nfeProc_Id\" ChildColumns=\"nfeProc_Id\" Enabled=\"true\"/>\r\n    <Relation Name=\"emit_enderEmit\" ParentDataSource=\"null\" ChildDataSource=\"null\" ParentColumns=\"emit_Id\" ChildColumns=\"emit_Id\" Enabled=\"true\"/>\r\n    <Relation Name=\"ICMS_ICMS00\" ParentDataSource=\"null\" ChildDataSource=\"null\" ParentColumns=\"ICMS_Id\" ChildColumns=\"ICMS_Id\" Enabled=\"true\"/>\r\n    <Relation Name=\"imposto_ICMS\" ParentDataSource=\"null\" ChildDataSource=\"null\" ParentColumns=\"imposto_Id\" ChildColumns=\"imposto_Id\" Enabled=\"true\"/>\r\n    <Relation Name=\"det_prod\" ParentDataSource=\"null\" ChildDataSource=\"null\" ParentColumns=\"det_Id\" ChildColumns=\"det_Id\" Enabled=\"true\"/>\r\n    <Relation Name=\"total_ICMSTot\" ParentDataSource=\"null\" ChildDataSource=\"null\" ParentColumns=\"total_Id\" ChildColumns=\"total_Id\" Enabled=\"true\"/>\r\n    <Relation Name=\"pag_detPag\" ParentDataSource=\"null\" ChildDataSource=\"null\" ParentColumns=\"pag_Id\" ChildColumns=\"pag_Id\" Enabled=\"tru";
      text += "e\"/>\r\n    <Relation Name=\"infNFe_ide\" ParentDataSource=\"null\" ChildDataSource=\"null\" ParentColumns=\"infNFe_Id\" ChildColumns=\"infNFe_Id\" Enabled=\"true\"/>\r\n    <Relation Name=\"Transforms_Transform\" ParentDataSource=\"null\" ChildDataSource=\"null\" ParentColumns=\"Transforms_Id\" ChildColumns=\"Transforms_Id\" Enabled=\"true\"/>\r\n    <Relation Name=\"Reference_Transforms\" ParentDataSource=\"null\" ChildDataSource=\"null\" ParentColumns=\"Reference_Id\" ChildColumns=\"Reference_Id\" Enabled=\"true\"/>\r\n    <Relation Name=\"SignedInfo_CanonicalizationMethod\" ParentDataSource=\"null\" ChildDataSource=\"null\" ParentColumns=\"SignedInfo_Id\" ChildColumns=\"SignedInfo_Id\" Enabled=\"true\"/>\r\n    <Relation Name=\"KeyInfo_X509Data\" ParentDataSource=\"null\" ChildDataSource=\"null\" ParentColumns=\"KeyInfo_Id\" ChildColumns=\"KeyInfo_Id\" Enabled=\"true\"/>\r\n    <Relation Name=\"Signature_SignedInfo\" ParentDataSource=\"null\" ChildDataSource=\"null\" ParentColumns=\"Signature_Id\" ChildColumns=\"Signature";
      text += "_Id\" Enabled=\"true\"/>\r\n    <Relation Name=\"NFe_infNFe\" ParentDataSource=\"null\" ChildDataSource=\"null\" ParentColumns=\"NFe_Id\" ChildColumns=\"NFe_Id\" Enabled=\"true\"/>\r\n    <Relation Name=\"protNFe_infProt\" ParentDataSource=\"null\" ChildDataSource=\"null\" ParentColumns=\"protNFe_Id\" ChildColumns=\"protNFe_Id\" Enabled=\"true\"/>\r\n    <Relation Name=\"nfeProc_NFe\" ParentDataSource=\"null\" ChildDataSource=\"null\" ParentColumns=\"nfeProc_Id\" ChildColumns=\"nfeProc_Id\" Enabled=\"true\"/>\r\n    <Relation Name=\"emit_enderEmit\" ParentDataSource=\"null\" ChildDataSource=\"null\" ParentColumns=\"emit_Id\" ChildColumns=\"emit_Id\" Enabled=\"true\"/>\r\n    <Relation Name=\"infNFe_emit\" ParentDataSource=\"null\" ChildDataSource=\"null\" ParentColumns=\"infNFe_Id\" ChildColumns=\"infNFe_Id\" Enabled=\"true\"/>\r\n    <Parameter Name=\"p_enderEmitxCpl\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_emitCNPJ\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_valorItens\" DataTy";
      text += "pe=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_desconto\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_valorTotal\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_totalvNF\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_prodCount\" DataType=\"System.Int32\" AsString=\"\"/>\r\n    <Parameter Name=\"p_valorOutros\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_prodqTrib\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_pagvPag\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_detPagtPag\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_troco\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_urlAutorizacao\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_chave\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_infoConsumidor\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_idedhEmi\" Data";
      text += "Type=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_tipoViaDocumento\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_NFedhRecbto\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_infoTributos\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_mensagemContingencia\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_NFenProt\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_valorFrete\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_emitxNome\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_enderEmitxLgr\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_enderEmitNro\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_enderEmitxMun\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_enderEmitUF\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_prodcProd\" DataType=\"System.String\" AsString=\"\"/>\r\n";
      text += "    <Parameter Name=\"p_prodxProd\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_prodvUnCom\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_prodvProd\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_idenNF\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_ideSerie\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_infAdicInfCpl\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_produCom\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_infNFeSuplQRCode\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_MsgDestConsumidor\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_prodDesc\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_valorBaseIbsCbs\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_valorCbs\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_valorIbsUf\" DataType=\"System.S";
      text += "tring\" AsString=\"\"/>\r\n    <Parameter Name=\"p_valorIbsMun\" DataType=\"System.String\" AsString=\"\"/>\r\n  </Dictionary>\r\n  <ReportPage Name=\"Page\" PaperWidth=\"80\" PaperHeight=\"180\" LeftMargin=\"5\" TopMargin=\"5\" RightMargin=\"5\" BottomMargin=\"5\" Guides=\"56.7,472.5,274.81,0,57.46,264.6,302.4,60.48,207.9,268.38,37.8,177.66,179.55,207.52,233.23,236.25,266.11,175.39,269.89\" Watermark.Font=\"Arial, 60pt\" UnlimitedHeight=\"true\">\r\n    <PageHeaderBand Name=\"DivisaoI\" Width=\"264.6\" Height=\"60.48\" CanGrow=\"true\" Guides=\"0,11.34,12.1,23.44,24.19,35.53,3.78,37.8\">\r\n      <TextObject Name=\"lblCabInfoEmit\" Left=\"56.7\" Width=\"218.11\" Height=\"11.34\" CanGrow=\"true\" Text=\"CNPJ: [p_emitCNPJ] [p_emitxNome]\" Font=\"Arial, 7pt\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\"/>\r\n      <TextObject Name=\"lblCabEnderEmit\" Left=\"56.7\" Top=\"12.1\" Width=\"218.11\" Height=\"11.34\" CanGrow=\"true\" Text=\"[p_enderEmitxLgr], [p_enderEmitNro], [p_enderEmitxCpl][p_enderEmitxMun] - [p_enderEmit";
      text += "UF]\" Font=\"Arial, 7pt\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\"/>\r\n      <TextObject Name=\"lblCabInfoDoc\" Left=\"56.7\" Top=\"23.44\" Width=\"218.11\" Height=\"18.9\" CanGrow=\"true\" Text=\"DANFE Simplificado - Varejo\" Font=\"Arial, 7pt\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\"/>\r\n      <PictureObject Name=\"imgLogo\" Top=\"3.78\" Width=\"57.46\" Height=\"34.02\" ShiftMode=\"Never\" SizeMode=\"StretchImage\" ImageAlign=\"Top_Left\" ImageFormat=\"Png\" Image=\"iVBORw0KGgoAAAANSUhEUgAAAPAAAACdCAYAAACKP/UWAAAABGdBTUEAALGPC/xhBQAAOr9JREFUeF7tnQecJkWZ/1lg04SdTawuLMIuSlLBCIcggoAgiifqnaeYOUVOPRXR+59ZURHFA07UMxxmPA8kKaAiplORDIISJC1J0pLTLsH/99v009bb88aZd2bemenn8/l9qrq6cj2/quru6qq1prjMAGuDmWAJ2HTdddfdbp111tlr5syZb8T+3lmzZh0yZ86crw0ODp4wMDDwW3BuX1/fm/OwlVRSSZelHwzNnTt3GSR8OubemO9ae+21DwXfmjdv3o8h5Jm4XwI5bwD3c/+vkPWvEPevM2bM+CvhCxAmcxPe1w2/d2C+FEwkiU07UEklU0I2mD179vmMkndJPK4LQnotUctuklIziKp7M0h0TUbha/v7+5+GfazEWcEAWAgeBzYAK+hwtsTcCfMVmG+iTO+wo8JeSSWTWyDhlzAKogXZwhQSVZNRuHCrhxh1I6z2CAt5MpPrP9BhPBH7aMQp/CBYCjYHf0en8g+k+3HSOQHzAtJYif0OiPoQ94s8Rn7A";
      text += "v4BKKpncgqJfGdPcMoJ0KXElZxA13OrBsJIlRnDBFDxzI72fMRI7QrYrs8DjwdMJ+xJMn7OPJi/ng78Q14O4PQpSghYdiHn2mrIW97C/DbOSSia1zEH5V2MWhJTMQbqU2LoFodshcJBGkEbNPeMC/4t9EagnsyD7hsSxMwT8V8j2FdI+Q7LSmawu50VThJtmuVOKawmdh3k7qKSSySsQYRuMQrFTogUZJKKECfdGCFIbT4RNw8W9ILZ2nruP47l4fa6VJZB2e9z/Dbdj8X8hbqvmz5+f+Xf0jvhScuK3sBtn2FPoPydtcY35CbAuqKSSySko/PslRarconydjqbeC6R+ypBMxL06wqZxpERjdL2Ye8dA+j+C27h+JOKOKW8QNk1Tez3C6jf8l+9HHvL8n4B9CFRSyeQUFPp4jLpEiNHOe3E/V/xwexjcCi6FML/D/STsR4L34te3vduBHYjnHsMaX0riZjCNeu4i8hAkNc56/slHZqb3wi0P8xfsG4JKKukJmQ22AP+Aon4YfAsl/QXmBeBi8AeU/jSU9yD8ZIrL/fNiuiviZRVT6Ucwb+behYaBfN8k/Cdx2w+8EDwF+BJqAZgH+oDpOyX1DXF8Z92QKe4awg5LY6SoR8iAZdFNSHAR/oPwqRvl8hGikkomTCTRG8EJEOMWzDU8VxZKXEYoNVPTc/Hr4o0bQabQoeA5vgHWAxJyHTAigSC+NS6IozlaBPk003w7wocfyxp2EWFiSi5y/+8B1aKOSsZV1kb5noV5HIp6n8oZo2g7U9RQZvAWwmdvoFPkZL8X+/PBaOXdoIhbApXJNRIkZcgIHOXP857ZfSGnP+tEtwgTdZSHcRq9GFRSybiICxeOR/mc4maKWFbmsLfC3Llz7w/Fj2ltKLdx4vZ77I7CI5V1IexPMLN8BZG8boW0TI3QqKz522q/C99Z7156bTqDg4Mu76ykkjGXJ6CAVwYJYjoYyh7X6VSyEeopf8SjKdny63eCkcos8uoIVzedZtBPK3/Wg/kU1Mt9uN2Em48G/w9s";
      text += "BRZQzp9a1iiT4QJRB9y7DXM0HVUllbQWRopTMArl1YwRtB1SlBFhjCt9Ngzk7n8Bm3A9EpkDSZyKF/FHfkcC82uehGSko7ob90vAiaSzDyT2xZwrtlJZyr2ax4QgdFzncX4R+4if9SuppB1ZGQoco0d5tI37cZ0o/RrtgbhfHpWCYGk8TKU/hTkSWUL+Ho30gsSR904Q5SDsPZgXYX4H938CLgJpRjyCzjgRc1hdpfnI6+G1oHqhVcnYCIp4OUamyEGKUMogW7h7jVLeC2kuRlH/G7d39/X1XRCETZXXMBE+TMGIdivxfw/79mAkspdxR57SdFohzR/5Xk3YP2L/Gu6vwlwG/FTVrmwN1pQ7qxR53h4gfjuFTuKupJL2BEVWieuSLRSe0XIVpP0N9o/j5vfajYDfZ5XtuX8DZua3Hpl9mUV4iSvpdwB+3x2REM+XIw1fHjm6m2eXPmoHjzQChFpNvpxxfJfwksq/l/xVcCQyhzh/gJnlJa23gATOSXwH8C+luaCSSroq/iKXKVw68ubrl3+J21sw/cfVFzL1RhGnmm+BTPcHsVISQ97bsX+ZeJ6BOQeMVrYg/h2I147guSU4qrtSqy7Iw99hPgmMuAMpyU6UO3tzHwQO0gqv4x55vp/6+Ar5fgJulVTSNTk/CBwYHBzUXIPC+124HelDMb8fHYDAfgcK60uczUD5JdBUEf8dPjHIG0jJG9f6cSbC9R/AtqB6Lq5k9OIzLEahbCkJgc+G7coSppQXugMH9kPAdBlp9qajyv4ZLhO3jCAy9eS35A+B+aCSSkYlfwrFS0cSlEzzKNDJ6Omz8XT79rmAuvqxdVdv5E3dgsDafcwAv8Puzh+VVDJiuQoUz60iGYV9wVWNEq3lqeA0UJA2yJoSWEQ9654/uvgm+8OYI32ZVsl0FpTs5rKShQIysjzM9QpQSWvxZd6m1OeXIOQq8GiMtiKt47SzDD/51wBH42rhRyVtyxwU68F0VKhj7gMq6Uz8keHtkPNqno/v8W081zV1W88N8xHC/Bf2aglm";
      text += "JW2JywQz5Sl/ShL56OC320pGJn10jrtins5s5oa0jmPktfOMDjQZjX2seTVotLdXJZVkb6BfjFEzGgTyTx4qlyu1YtFGJSMTn2+fBnE/D0n/NHfu3GG/W/rSMG0HyP4Q1z+h/nfhulvfrSuZSoJyHBy9voiRIB2FXe2EWT0Hd0dcCLMxeAcE/SUEdVlqUdeiXPf4uZs2+iruLoSpXnRV8jdBOX6FUSxJ1B5QscIN5alOG+i+LKL+nQF9e2Bg4LZ0So170Q4+H+ekvm5wcPBzmMtBJZVk33dvT3t8ocKkowKK9QBm9VJl7MTp8dY8shxER5r9WJIi2ifapL+/Xz9u2eOeYZVMY3l+TJklbXkEjmuU6nzMauo29uL02kPg3oD5G/cgwyzeUIsgMyT2854r6KpdP6ar9PX1ucFcoRyBVGHyaZ1voat1u+Mr7iu9I1PpozHvs6ONKXZq0sk+iJ+vce0unpVMI1mCAviXUKYMKWm1pyMyvX51WNfEibt3+svjpyCqW/QU7SRsJ0dlTPfhrmZJ00Ug7wclaEzJ4sVJ+vIk3DH9c6aSiZf5tM9rwV/Sxx1JPDg4eCt2f5WsZBrIMhSg2BQunoNTe3wDRlnu5HnL0/sq6R1xVH4mnbBnL/ut2LZys4Vqs4BpILORY3yjGc9SwpE4JXKMzCjH2ZgebF1Jb4obA/rPtUfOVDLFZVb+PJvt6OjUS9KmRPa6RORvY1aL6yupZILF6dVrwC0pQVOUR+D8u+P+oJJKKplA8X/eA3mWvRkzI2gsCkhHX5G+HAF3gKeBSiqpZAJkHQj5FEbWY4GrqTLC5i89CvLGdcCRGLeV2P8ZdGMTukoqqaRD2ZJp8Bcg6UoJGi+lApI3CCxhw85zsVuvnoF/1z5X+xi3J9aTsxxPdBRLcrj8NBBuntzYrhiv/xWncXmdQrfyIg6/B+sW+UnzJFL3kSKNL4V5Gss/13wUNI16aS8ZGBjITGabjxPYJ9UA5KZyr4GwJ86ZM+fGeKZNyFkzRQ53kfu9E+IehulBZ5W0L4+n";
      text += "vk8H1/Foci24BlwNrgJXUueBP1PnnqHcltAm29MeVxLvtWDl3LlzxTXgamE6xLmSe+6rVXzqI8yzcTvb/Bg2DZfnqxGuImxTkF4ZUbbsmjy7q8jfP5aTUctCdHkvyvApdPdEyHkBZbjMcuRlKuNa8nDtggULrp03b9615HclJD6QePzs1rPiHy2vofKPxX4NyKbKZL4gp6BghV0iC0dmkRP5OmDFV//9di7Lqe8rYiYjoo4D+MmAH8nW7vfaPcCwuMogTs9iTncA3RU3N5If5pd7Ywr0zDXabwKjkecPDg7+r2SElA+g2xF3TVmirlNEGcMP5P801723pTEZs8G+AG6gkA9hxn+7NWS18CmZVbKwCwuN6WZs2cn6lYxIlqMsf8asqdt6wJ8rpto9HzkjcCvQpp6KURCYawm8KpR5PIFeusn9iAiMnm5L+J+hv67vrom3PCA1guFC/+UD9XAw9p4j8Eso0O2SMydggWi0egUuVwrh3cvYg7Kn6qbr4yXLqVunx0XP3wz4/+RjwVpKRuBG8XpPsx6Baf9VEU6zXaTx10O9MCkgjTrVKYHnkGcf3bLZY6CRfrdC+NOkQ+g5Am9K47hxek3BRDIdzpDaYxpCRWUmBbTRq09EXRCUJJtCl5WtEfB7OmY7L1c8g6puHClIt4bAyK64rcKs638skc8C9wVtCXW3MXr7c/UySJeOorpZr5rpzLIZPFXEAUwQVgL3zmMhhTvJjGHNYMHSa2GBrYSokCCt/rC7F9MJwDd5lXRHllPnV2Bmdd4M+qENbsFseWQNbZgROMLVg/eI73rsbU2hIx8jRTm+Mjok8FOAp1wW4dXdsKdpho6neUkRYcpcID+9RWDfrmFkmaORMjMqIK5FFCR6r5zUvuzYD1TfdrsrTqGvSBWpEcIP7XEAZisZNgLXS4O0JXD6DqMgcAC3cUE+hW5JYPTTo1kvaUTY0Om4324Zwl/MOHtuCu1qqshkWviUvOEeblTWo8C3n57QV0n3JZtCYxZt0AihmLThqZitdppsawpNnH5B";
      text += "KAhMu7d8iRX5CLMTpPFCkBp39PMR4mz1DLwJ+Tsr1V8R8YbepuQt+03viyBsGT1H4IGBgWut9Mh8WoGpexTIa3rFH2H3r5VKxkbaJrDwWc6OGLvHsTSTrhO4rOjku4bMhmkF/UWYFJYLtHoL7T5eJxkPZqafYQ9EPrQbZ6QVbkHwcjhhfN63XPn93iIwmTsrChRkTR/uwy0qAf+PYp6IW/VP79hJRwROFK/VVHNMRmA7fe+FrggVPvXTLiSL8YROcv0g5htBXUFXPxqDjmE1DRt5CTev00EozEgnEP7DLIOO8lOYvbNTCRn1EKwig1E4kb9AGDYq9/X1rcF+JKgOKRsbaZvAEkdIGJT5+7g1W1o5GgLf3ojA4a7Sk4/T0ZvDBW6Ho0+HtQLEOoywmUmYDLpr4v5Z4mz0gm5TkP3Kmg46gXAjrhp388m9+8n3xeA4yuvRM4eRTgbzomketGtyfTj5OwK/L8JvT8mGFOImzKJwmlH46KGsBBGNBYn9xvYBUO3a0H3paAQOEMZ2bHa0aNcJHPoiSF/TWYD/e4/5undGw5+aJweayFvkJ89LobNCXcZ0RZkbFmyHDq+POSX01wLVPM9EBQSB04YKMoN7GZ39w6in14ZOQpHAV2IWdd4I0T62V25/Oagr3M8IHMreCPjraARWN7xnp08+3MJ2POSJ5fy4bW64pfoagxH3ziN/juZT7qvJFvPmzfPjfVbQlMihIGW7FZX7uw/3l2BW0j1pm8BC8mrmjzw+2tT9TtkBgWs+IzUjcLgFSejQx4XAjJ7Hmnaqk4HQX+9ZN3kePTHEv4mmrBwQvVZMO7QL7XFP0+u4r18a7z7s24BKuiMr2iVw2g6aKK0rpuoelTIWBE6RvysZDwIPgnvT/EQnls8My2X0ZMZOfruclPI4KuGXacFbNZgIxSHsnZhFo1cyKlkBGdomcNpOeXvsCIaJBG6nfesRmPZtSWBJBMaDwFtRP75ILdJukjffYm8Epr7QUDvReMVUGnu5MhrCkRnzmv7HfnquZHTSNoFFdKIx";
      text += "jWUq7bfKYRsHThUCU96Do6xt4Ftg2vxc43EnHxgaGhp21mwjpCTPFekcUK2LHp10RGCRd6ABp9HD2gA/e0wFApM/tyaum4cSHoToW2JOK1kIjstfiLSFMokZhU/GXn0jHrm0TeAYfYUESkwX9tfIFCHwOqRxZanDqgvye1W+Jc60E8/OubjdaUrasDai14R1/+fquMqRyfKREFgkiv1RUCNThMB+Aip+wGkE8wpcH+6hbtNStqUCim1jGyEdfVG6wk7P9wjK5eHR1SkMnUvbBBa5shbXtgnhPWiu5nPSKAi8C8Rs+jODGCcC95Of7D2N6WnWg3lF//ykNpkWavgzynr5ApP1c9P95IRLl1Po1nKW+0+g5m1fI0TjqjxUcGafN2/eg9jfh300H85nE48zgun0cqwjAgvrX6QdKqjZTHCKENgB4YZWs0PzCoE/g70nF22st956A7TxDuTxAB45j6KOT4ewZw8ODl5EHbrR3mW4XY55+ezZsy8Dl+L/Usp9Kfcvxf3SoaGhn+TRNRQXbX8I1K2kAAlnJgnWTOm0k+g92F2M3uo4FXsfn9v+kXg+QLivoEinYP5BhaKQFuK93J8Om+R1PIVOyWU7aBLHJzALwX1KEBjlzUbgVNfKMK/kuxcJvDn5PxTzfPT5TuxZfqPNAtFBNapz7+eLr1qKxPp6RNSqEcuwksFtKMWLuXZ97GwS34qG3hccQcaPx/wtsGe5mev7LUzAOAibxUOBH8GP28c8E0xlWU5ZOxqBy7CdgJ1nIcS5h3WJtanyU+/DCAx6hsDk5YZW+qg7/iRwr3T4G1A336ZTvYF2GEbYdpGWd/HixbZTW+LLqJ+mjd5uBnICS8I7CeO0wP2l7wZrjMMMBeqFF/oLe154n83fCabqRvGjJrDI69RVSyEvtC2iriWcZhnUb0Xg7omfZvejPVequ9izvLWqy0ZIwy1atKitETjEHfsvBMVzFhVURNYKJhxkDiVqpxDhX3sonKaVgfv3uF4Eppp0/AzcCLTRIZiZ8KhTs5CjEQgzlQg8";
      text += "kVNoX6B9W76kuqupW6vn+HpIy7tw4cK2R+CQDcDVQeBuwAwF6t0PpJUgLHxO7KuckmNOJekagambYhpNHWZroeO5q1E7VgTuiviG+JQyUb1uVO/NUK+8nhiB2bG4smWl5GmnBzHBRpXcDvKGqHFLK8D7AwMDvilXcabKb41dIzDxuEl/No12BI7ZTLM2ob6nCoE/i30iCOxs9QRf7kZ9l7li/lrVZ4p65R0aGvLklM6FitkBw9MGi8gaoVkm2y1AENZpc4SxctLwufL4X7OzhMkuEtg/aIryjRQqEHWVvY2m3YqjVeJ+PeCvIvDIZSEznG/FLEek5I3nYPJWuLWCZUnLG/Z58+ZdjTli2ZOIbOiaxDpFZKgRVMCw679ccK9TNxToXMxng8ksy1GAtggc9dIMKJCjubK7ytQqDPVZEXhkMofZ4IcdcEw/gHtmxkDU6RS6HE/YBwcH1ZFRyV7gL6AmwXowUckYSDPSDKkfGqTGTJG6Yff/5NeAyTqlzgjcbv208kev76+ergne3WvrP+7VA/U3YgKjnK/DPpbSywTekTpwBVxB0qhr8pKZ1lG4tWqHgGVJyxt2CBwd86jkxWTWkwGG9SztZjDChRmFjYx2CsMR16PgP7medLtnMn32Z4ZsBE7rsFwf0ZjN6sl7Kg0j779Tr20dbka91RAY2QW3pkerRD7I79Fcvwszg/ZR4N10Pu8g70/GHjLAtQcK1M1Dah9nAi8izbOt6zQfQrdmBKY8D2H/M35cWfXfmNeH/3JcAbmSvyfpiuxOghmJI1ORgXZgJs2Q9nhGEBFXpzA+wxonFeZWKh4uPmkkJ7DPNzUNWG7MKGfZvQyVhvh+Q324o2JdPynw1zGBA+alm1C5yX+6L/RgDxJ4Bnncjzou0lf3zEP6LBz50/Q+bXc/4U7D/g+4rwDZf8u4naE/ylmELcPwcOVP2LsmOxPpbZGoCWi2Qkr0IKymShfuI4GVFKASfeH2UjApJCVwIyRKULO1TD1Yx9TBLTT4W1O/jcIR74gJHDDuVvlqB+T5";
      text += "YXQh3e+6Fwk8RHqXYWa6G3pcLr/XElozr2Mf88rrGFyclH3liXjqIS/fmdi7J1T0thi3tEvegGSN3isN26wH6gQqMGnchTK8h+vxfCYakbRLYMr1KI18rg1dVpYU3qcuPQ6nZjVdI3SDwN3CZCAwdZMtkMnTzNIPfQ6kIzFt4IDiSZ6u0irLMsLeR7lrwtcD6Z2E2XXZjAxe0SmJU4wmbBlRoXYG5Gs1+C7XPb16qx0CS0Q7Pszvg+KlTiN4H39rWvkTPUhgty4O6UUCu6F+lq7tEnbbRzP02Wvs7qfe7CvJm2j7hzEL3W2Cmp9Vuim+OPp1ZLwZ9GOhczxkxQfq+R8NrBArEdNnh7o7N/aCNCJwWifWl52SSor9u43qq+zeTr3SJj1DYOrBH1h6mcCzGF3vDV03XdtGeyDNF/f+H2a9kVfxV8lsKu46B01RbjOvc7ddwZiKC8l9g/iPwLeKHwT/DjyS1BcqniKQfurpp4DfxMwyWq6IkcLpSFoJec/4UH9/f08uweyEwJgfAf9abuRA2T29bhRmChF4PJZSqt9ZmraJg4R2dU5SB7Hz9jLfjcjr57r34++hmD4bRrNeG3Lvbuw9uV3QUgriL4MNFawR9J+i3v2o4ASvBj31V1M9ApfLlCuE5XHrnB2513LjBcOU40jvB3qMwD67j/QZeDwI/DJQPPOaru2iXZTq+COgrpDXXanjbAecCJMPNDXlivv4/SX2MX88GKlsQqbPtPdKMx8FEulLgdEgrywP4uqZ/bskMOUrCJzWQWpXUYAEfhy99vnhLup0VG2jTGDiariQI1XQRvZmMM5mkBglAg+QP39JLcJr1rPjZ8wJTBofbJQHkdSDx6T6qagszkBd1biyHLaMuG+7Uyevx967MjAwsAXGudGbSWZNEQVJ3UaKiIOGcNTviefiTghMvj+GXflyWh8qTtRdpyAe/zNti8AB7mem6UY+2iVxM/As+Cj1MYzAkUajutFOnsacwOTja43yEMinxLeB8vR5A+roo4S5x3D1wpbbUD+Q1wUc";
      text += "G4OelyeT4QtSRYjng5EqZz3wLBzKZsU8F0yodEJgFDwjMPZ9LEMQaTRoQOC6u1I6KyrlzwPvnAreTFvdwv2bW0F/jUA8K8mP71BCXEpZTKEb1Y328SAwaRzTKA/pNe3pgXFPAL73eQF19GH07lLvB/TXCNRFZg4ODqqrbi01aTar3wrlvAhzWKG6DQkB7ClfC1rt4TVm0gmBwcexS+AtUIhiXTrEGPEI2AmBA94j35LG/GxD/rclD64LSOH5We3CTy3PJo5nYKYva/pJq2dG4FYEtg3yvPhp6KKhoaGaetReDlMGYQs7fj04wY5gUsmW9EBjQuLo2VQ+TSsTpbkE+4RV0kgIjMyiLL/GzMrUSimaoRMCq6CSKToL7GP9bNZPmSfNCByIDkcEIRv5LcP2NDzldm+5SbOisCwuEMle1FiYdgvfLtL4eP72jasjxoRIJwTGbxDYM4M+48iLNUN0Tp2C+u14BM4VzM5vrH8n9FPjpBmBzWdK2LDb4ZX91kN0jPhdnXfWk/pA8k2pgAtVFOxF4UaLcofgcwbK76+SEyKdEJj6iJdY7jq5F25uoVP4GQk6IbAKGe2gnbBjTmDSmFQjsPoV96yjcK/ntwz9qI90jN/gekqcMrEpCnNemXQjRShfVHKY4C1gQqQTAjNbKAiMLOD+RUkZRgTCdzQCW4cqpvcJO+ZTaNLICGx6aZ7KdvLUMy+xYmZUvm4F25Iwx2OfUmeNeVLDWaDo0SxoWileh70VolLTyifeMVtn2ko6IXC8hQ7B7QSM7J7mSEDd1RAY2YX4CgLXqy9hWxB23AgsGtWN9vEgMHlpawQOd+3pvXAvh4tOEZ0+imv3Zp9aMjQ0tAlGzZ845UooV1Yj1AtPxXmu7ITs6DHSKbSC24diHW3MLjoF9TYaAvfaFHpMnxnJS1svsUTcC3JG+5TbyXuYj4KpvPd5JiuoFP+JLCohRp52ySuiYtPK53nSjQAm5GC2TgiMWUNgZEvC3oQ5VQmcLeTAHJaHsr0XCBxtkJOyQNlfuPniEb/+0LAp";
      text += "mBayCZX4myCu4LqmYlohKjOtVCrST0meDjfuMopn4BA39iv8dQrqr9cJbP6G5aFs7wUCN0LoaBB70aJFD2Kqc28Gk2aRRlcEhV9Oxf3CSomKSQndClHpaeUTp5+SJuR0904IDOoR+H98HzCFR+BJRWDbQb3UdIS13TRp47v7+/sv596x+HNbnan3rNuBbIzSnoaZVVT0bO0gKj2t/LwDmJBllZ0QmLLWI/DelN8evfDbCXKCTAUC+z/whBM4d3sQ/fTQ+6MwP0e7vYN23pnraXsAeT3ZkEY7BeXPKk4ia7ZCVHpa+Y5gmOka3HGTTgiM33oEnkv+s+fgkaDHCexLLNcVD8tD2Y6/r2DvB2MmpPG9RnmIa3UJXTTPDf8FruRv4kHgPwgSt4Oo9LTyVUbMZrsnjJl0YQrtqqyLUr+doMcJPIc0ilNB0jyU7fjzReSYfj8ljS80ykMK3P0Bf3o9245CbLRiZ48yHJnrVXR5xOY5xR583Cu9EwJDmroExv0gjMJvJygTmLiaLuQId/ODOdYEppnWzradaQbbkpHPv6LGdF9w0jkAo0izbIbdzo38TKrtjSdUFi5c6A/6n8+VKkNqV+miclO31I7/H2Mf9x/9uzECI0vpgDzYrPDfLnqcwGuR3um2naTgsiYPgeT+WB+zU7PXNnU3TK9006Q9jsCspAMZpDIPhhA1FeobQM1mBPYe/i7GPu4nO3SJwMqI1kX3OoGRdw0MDNTNQ3ptG1KXnnYwlquxVthRhI6ZbhBWhD3Pn8euTKklkeMhfVTwx63gciOLem4ib3wr3GWb4yqdEBizIYHpgLK9xTpFrxPY+qFsNXuAmYd6+WPa6oqmsfyzzJVSt5p2DAiRD6/TusnJfBiopEPx5/yPW4G+EcReVHS9RhdWvn77+vrG/aTDTgiM32Yj8LNA4b9d9DqBEXc7rZldmId6+ctJdSsYs7fRdCZfDPJSTzXpp9BPf3+/P/a/GFTSoTwTMma7/rUDlSHvMV8CxlU6ITAK04zASuG/XUwCApunQzFq8tEM";
      text += "dMa+uR6Ts6PJi+dl14zAue5k9nK94f9e4EmRU3qdc7dlGZV2XlqhUcktsD8YV+niCKwU64bbRU7gZSAT6q3nCIwsJZ/ZCQatQN4zE4Kt4tn5Fdi7vXiij1E4W74aOmVdWC9BauGMzmvB/dW4fQosBRO2fdNkktk05AlRoWnFNgNhDsYc156yywT2j5YiTDuYJAT2G6x/jNXkpR3Q9pLtrcBHDLdOcu3AYuCRO43g/fVAo5VdL6eOfN6um2aKIDn+rTNnBh/D/jxMt52V0JGXhU2wAEyvpZdU0iftBUPhGilkChrbc2/GdDleWSQw6NYUenH63C9CgRqVv1MCB0wHjBuBkaXkyU0Is7Q1RXTOzfLrPUG5VoFLwfng3DKIN3CexGekfRvhZ4KyDNFm/4eZpY+/mvQif6bp/chb5CN394gWzwnO8kKYc0xT5PZzcD9HO/7NyzHEMX2EyinWCEeFtgKV5D5c9ojjJjmBswO+RTR22d4mgVW2ey1vEFcQrrCXkRM4fQbeFfQigZX9h4aGsvQtX7NyldGqPEI/QtJ5TZ07I2v0WWpr9KXYGVSYn3I6+Uylpj1EpJWmGWEj/dSdWVrXDvieLLIFFXp9kLedxu7r6/NZxXNcx21JZZcJ7LGvLqLPwoTSWPZQijImGYF9u/zdIEWgnbYdCVoQ2A0g9uc5+z7zU65fv11HHXaav3Lde93f3+8sbVpJH8r5e8yaymgFlNLPEHuDcZFuExjZUWWixy7CNsMkI7DiVPo085cSo1V+O0HERbt8GrPZwpBBcDh1+IhhhPUe4aMDta40w0/cb4RyZ+A1M49rsE8vYYpzWPTWUZnNEBVLI0jiXcCYyxgQeFmEC1NFT+NKQb345noyEVhZQb7/T8Vup13bhWVO0QaB1xocHFyEv6/SPp6HlMUTOpdCt3L8ZYTfcpm8B4Gn3Qis7EnF3Y9ZU0GNoJ/oLTF9YeJJAWMqY0DgAeI7J5QoRuJ65deNOMsE7tWXWGXxvKCfgmyEIs918zkaMAAcgtnO0kzfFB9JfRTH";
      text += "hYYema/yiNoK+i/XPx3FtCSwr+mvjspshVACG8FekEp0JB7TnTrGgMDK20HDuFI34vRFzGQbgUMW9fX1fTnarVWevd8MZf85gV0J1o749cJ1BHdFXOpQp+QV9fIyb968aUlg/2b5cU7GYZVSD6EMAcI6Qo3ZpmNjRODnxDRMBWqkRMZPnG4GUBwtw7UEvqNVffUIgZV1qZt/JM83mOdW+W6GNKx22sUpdLsEDtmEvBT7dUec7eSr3E5p2Ok6hVYOpJdu+tHdCmpUwfm9y7HXO++1GyKBa2YJ5bzYsCiFKI5WaSbEtxFGdki3cYUyBeJas7+/3yWn6dlQu0KIO0OZIi9l5XKW0iMEDplDHt1W53Y7u8hvmUitYD2HnboZCYEVv2K8ijxcSVsUabebB5H6zdvJTn5aylZUxqqyApbRqHJ1z+GKnq6fKUzP6iZ9f8aaKZ2NpRJpxrXkljAogwd8tyN9+P26YaJcxqkyRZze0x3zRtwLAmPflfQy8oc/wwR0kyCa+O3Fg6fJ/kxXXv2a/N2K4q+xDoLUzWCZCJfVU15Olz+28wzcSFw2+Xzq/gfk6RrM+8CjtoUwjRTmIde14prwmV8GoSuyGKehzKACzsbMKqNTRIUKGvY3uBXPi12S9QYGBo6AKMeRz2NRmmOxa/4g4D0a8Ni5c+d2sm/X8wl7HGF/gD2LkzJk8WP+QCxYsOB44nUnknTxytPIz9GDg4On4Odk/GfQTv5OJh7tp0CMk6iP5+dhelX8brwTeT4QMnweEh1NGY6jPD8EPyrhZEhzMmU6Bfup1MFPKKNHz3Zrw//ZpP808rEfeTiUtL4JjgEngR8K0v0h9zJEvqxzzFNopy/m8UxL+TRKV5eg7cCwER5l+AXmuP/4X0kl01k8hPoBzGHkbBcSOD7J0Dv7+cIF6JVUUsk4yAymIX/CHEbMTsGUJp4fvwom5DiWSiqZjnL4aKbRgYgDIj/Mc4mfdartQyupZBxks/RZdqRYZ52/fYIhLld5+cazkkoqGWuBcNdLvHg9H4jX96lb";
      text += "MziNDvucOXPcr2kPUEkllYylQNIfYhTkk8wz21xmKSR5kF8ziEw87sQ/mm/E9X4aH8upuYsT/L4ZGIttXvrnzp1bbBTQRPQz0v2rLMeYHqcyRmK+/fZeba/TiUC43SVhStog5KxZw/8gKSOmz2UMDg76J4oL2kciG5L2BeAj+bWyBPjh3t/Vui1uGbSKsqwhTTc8eAD795hJrOD6E/Pnz3cV16iFOn4D8fo7Z9N/qxcsWHAKxtGPXbUt82m3z9GW9/X19z/Y19f3Idx6jQz96Jubu9erz22590fMdAVcJW1K8TkpiJxOiduB4Upk3g+MVJa7zpU4L8UeZxQ/ft68eXdituwUIN2TMTpZLTQDsq6h0/k5ZXgd6byW6x1xfzmEuGv27NldeRwg7n0h2UVY680uUvk5BDwut7cjA7TXMZTbv8XeDXYFY7XMdcRCe25Nfdo5vjJ3SuU53Hdts39UVdKhXOooHAQsm80g0Q0b1yie5hlgNNPd5ZDmqoULFzoLiJVWS0jrLkw3M2sojpoogj8jlP+YajrqEWY15f3P/DJkNlNep7JRFuNwVGt3d5KyvzeRjgRutJIpNg/8OeUuE7hhmtTVi4n3bs3cqWeFPHpQwLBNEmnb7TGuof0qAo9APgEyIsbIG2a7iGk3uCVvpBGLJGQUvBzynA+JnUq6++DjcL8X9xiBB1Da/cDnmTK65Y9+FtOBHAQeIuwRlOHfM59rrbUn/g5lanokbm5KUCaQI7BhjsyvM8FtI+L6IKbTOoKuuxPpH8G1C/rdoVFxNN2NsJ/F3Wmri1meid+PkeaRdAqv4zqmsvtSNx5XU+7cXNrqEswvUI/7k+YZAwMDJzx2Kwv7LNPkno8U5WWrM3D/OuaZoN5PBnZkh5Du5+gUtnrMKVsb/WbitC7+dcmSJZZbexDLn0kOwo+nKHhG9EzKsS959DxfxRH/vZjZ7Ij0/w3jWaShm2F2IK3NMQ+iXj5DXDEtHsTdOtrkscu1FhDGXUOtz7fR1v5EEjMHH5Xeaqea12G2AyXpSnSv";
      text += "3cUyfcSa1uLh4NkWKNgzcN3WW2j90CiZHcVzn+K3gNHKJjTmlTx7/idT6auI/6m4PR7zXkwJPAPSHkF6t9Cgh+N+HYqiEi3H/Dwk81/R71OGz+O2DlPj48HBKMtphLkNuJ1qKjO49xDuX8IeL7FmkcYe5MEjTHYD23Htf8JHkd5RpOPIrML/C+m43/L/Yh6eK+v7ie8/ULz/wrRuslmEJCCsz3llom1D/u4kz6dSnp9hX4N5fH5vK+K9EHyJsOdzz+fj9D3AHPLlKff/lV+nsgnu19Nx/Q/5PZG8+UOG+VtAXOdSXvN9AmldhJ87cJeQ/dT9dcT5K/x8mvCvxc96hD0T//7IoCzH7mzoOV4Q9xra6Vqs31y0aNGfFi9evEr/4L+J53b8nsW9Ofhzb3Lr46Ubb7yxdfw53MzT0aRpPr2Xvfik3r9GOLc2+hzp30BePqC7nQX1dCNuN5OmB9pXgliZtwVhqaTM7AR52JNBNw6v2oSGv5pG2o+G/TVK+z7cnsC1b7Yl8ACN+BDK9SY94/4xGvMSrL7oWoHd3+fSKXQ2AhLmSSjMTdz7cOb6N5kBQR4hrYu4/2nCH4Ly7Imy7c71aszdIOIhKKT/QZtGyBLcjc8ZTL1p8QziUYElreII7Oq3GgJz/xjS8QBsRxn/mrqP+nQKvbbE5J6jcfYTAtfXcj99CSSZ7yCPw36rJK0vE9adGw1LMn134c9RaxCCnAN+jn2Isj+DMvv8vB14ImnYKcdorSzC79mkGwReQVz+RZQRGL8PkpYdjtP87ahnrx2NJfd7aD9Jaj43IA71xP3VlpHm1YTNzqDG3/vw5waKEnh5roMvB8b/UeL099VFuL8Tf678c4OGbv1UMellHSrpVMyCvDROZgrJGfCaBi/uCRsc0xcQW4BRC428AgL7PPQGFGXf9dZb7wzy91TyFi+xfDssmWPt9cshn2+9twEb0ZOrjGleJMy2NjqKeCtlc1eJGiG9R+gIVqJU3yWuoynTK/G/O+6rMXcjvX3Ij4r4ZpC9IKMets3dtvY6";
      text += "Ebxns4ZXoWx3Ypecii+xygSehdsF+Psy9qyjQZnPBxJiPnn9PXn4BvadwCtI0+f7p4AQCWi9lKeT65C3M4n7e9iz52fKdzr16Zp1oux3RDVNZSn3riWff4/98cR3L+k7rY7OahH+zyGPBYGpJ198ZgQmjQfAJ7UjW3DPTsMTIOxEXkQ+3MXF0yA2IB115aXgGbSFe1J7LIuyM2nchl/ff3icj/6yxxTy82zaxIP2nkm+3kX8zoTGbEOJySp70wgFSbVTkcX0OCdpcS9AhetmYzp1bvflTitZgbJcTdxvpMGWkY5TxJdIBu4twH0n3J3yZT0w+dwzz5/PcRuT59tQlCDwTBTlP7i+AAX5PnHdQjw+c9UIivSQz8j5ZSbEK4Hd0+kFXPrMfSgjwe1cq/imvRt58WSBdEq7LsR4K+mdQx6/Q5h7MK/3Bnncl7SdKaQEnotyOkL79jgjMH7OIA0J7Ih1BdPSq7k+iTyeQlz+vhnPkEofZXJm4ONCKnMIcyFx/Qf2LF7S/zp1cR7Wfsr6e+4FgdeHFE6Bs51HSfP1hL2ZMng+tERZjF9HYLeUtV424fpB8uPz6FpLly7V7ixE2ZI8+tiTERh5EfHYyWUEVr+49zL8Pxf326mfp+kJ+/OoB5+Bl5POvsRhe8bb+s3It7OHXXA/gLTdjTKtg0oQp2UPUKEFUQPhJknyis0ggXN3la3l5512hQZ0iuZuC9nuFlx/BeJ8kQZ0maYjzrNRAsmcEYH0X8R98+Knn42x2+NnBFbZUBr9em8FinsG8ZRHYH/sWEOaZRLsjmL7DCyBlSHK/0/4tez7kS//L5acxb/DXD8V+L3az2j9hL8IxfRZTvFFUJnAPsNeRFxO6zOiocxB4KW4X0wYRzefuTcgfRd5pJ+hZuH3dML8Cnvagc6h3OdTN1/AnsVLvr5PGX+L1R9OUgIvJZ/X4De2DjYeCXU58TqCr0e4M+lIMgIjK3C/DzMjMO3xAHEXBMZvzQgMbA8Pil9GeWwnCfwc4pDYsUnijqTn7GJj/Lw2b89s";
      text += "pkPcW+DXDvu5lP89+FuJn577TDbR4sjmc0ZGSiqtGHWDwDE6U/luZxJul1vB2Lspy0n7ShTsjV6Qns9VV+f58TPSYhrSUT/rvZE3cC1JzMcTyJs9efYMTJhXkz9HF5VyMfZzUdZhBKbswwhMui9QOVFAX2IVAnnvRKEkwtbEdw9pOCUMeSXXTvGyaS5hL8VvNgKTRr1nYB9fziDPEjAjJv5XUnYJ3E+5fVHjW+Zhn14SOZA0JUnNjqHE8XNHWqzZTIV4LyEtp+OD1IGdhC/tlGyjQ5CWI3thRJ1cTd1uKPEx44T9zQhrp5gRmDxK5oO0I1tw7W4q2fMrsmfeHhLYDsg23Jvwm1IfN5HvrNPAfBl589FHYm6f61o8KuxtnRDmieAAymReu74TzGQX9DU7yKyGvAFJW8fNEXFf0G1ZToM5imUERmagFJ7VY7qO9HNQzlvx484cT4JkP0NJTsJdYszn3vX4fR/K4qi1Df5cm+2nnT2I52EUpzyFXps41uC/PIV+AXiAcLsxhfPYED+P+Z35AdKwrgax/xH7xZhbE34Z9r1QfN+aOgJtSpjVpJmOwBI4G1kS+Qjhfavrc/Nu1LNb3sR34P3zkcnnU98S+3mm/BlqA9K8LFdsn9ftvCSlz9y3cG2822OXaB7ruYA8/Y68BYGdQttBSqb5kNWOYEPqyRHbN8j95O871KN534YyHI7dtsieX7l3L36DwFvmBE6fgW/Barst49pwprMe+ToP+OLTuvsRefCxzTruw30Vbfo17MuJ77fUh+9oZuL2HnAVcVYEriM70xgFQfPKLkZeQcVmpj0pDe7hUmNxQtyG5ONs0kpX7LyT9Oyhs6MxUaxno0g3oUj3OzrgVEypCPctlME3mi6akCxn4ecBGv73lMXPKcMITNzXEVe8iMmE+HciH9dierKD33VvQZlux6+jZUZC4n068f0R+ObYPcK2xv5V4Mh8FfX0BerxQtz99LUPdp9hyyux5uH/F6Thubl/IE73+XLqqjjdPRI3y34bcfwaM33mzoQyP5Ww";
      text += "Z5HH+4jnDq59c+9s5Tuk6fPj7bhbPmcijoZuk/MZTMXTCc/CnyvOnk6+ryedu4nrApCN6uRvZ+r0OuLxADK34HFW4YovCewzqZ/xFEdWSR+LStzRU+Kbpp3KzdThC72B+y6keR3+fa/gv+T6e1J+73nA9r2POvT5O1vggb+3eY2129s4TX6hcjazMrEWhA3QaOUR+DIw0ZXotHKYMiMqqQSLaaemREifEcvS6F7q7rOkqOdXUmbPmrmosOE39d8oHcXOqdF9p8HtfDap58/9mVutjCunW54lKJanXh7KYZtdl+8ZX7lDC4l2K0s5jkpyWcgocho9X0FUeu2UtNlUGqI7FdsHVFJJJT0kMyHspyRpmbhxzXTJKbVT53S0qaSSSnpANmd09Y1tRtaYMktannkyO+St+WxSSSWV9IbMhbBHYWZE5Vk4M9ORGBK72qnX9z2upJJpKbsz0rq+eNjbZ838udhFCL6cqaSSSnpIhhhxL3eqjL2ApJW8MZVmBJbgruzxc8BESTV9r6SSkngAVkFUR+CwhxlTaZ+FcfNbZrYKZ4xkEel8kjS/Ab6O/Vu4vQzMpKP5JWa6mH80sjtx+79x000CElmf9MflkPNKKmlXnoRS3h9EFTF1Drf4rKR73Ovr6/MPm38BfmPstmxMJ3L1/PnzrxgaGvJ8pBPIy6twn439Icx2Oo9Wp0S4TPFUyv4T7G0dUerqKzoUVztVUklvCIT8bUreQDqdDtKmL7QMA5nc38gXX67k6ab4Y/5VxO8vcgMLFy70uduFCP7p44u0VgR2ze0FmM0WL/hzwwfB+vj9NmY7n8Vc7eXhXpVU0jPySafFQVLNIKokDfd68B4jmP5dKhg/FnRDJHD87J3KTKf3EDslsHtl7dbf3+8/uZJwHvl2sbw/4rvUz903XO3jD+puNvBM4B89noy3NX5d1rcZCHE67RR9UR7eeLMVXeTJtdXbak9kfdL2ZweXHJq++dkZ+AdT9bxeybjIK1DkB5qRtR7Cv4SHMP4w4F5F9ZbadSormD57duww";
      text += "AjMCm2YQeAumtTfi90bSXwP8hW8H8uPPBf4x9Rc6gT/gthx/d0FAn6XdNnYv/Lqm9n783EB44/QnAdcU/z1p3MP0+nI6J9c9P4rbq72HHEgYt/WJv4n2ILxn296eT8WXDAwMHI/9cuJ3LbHrlyfjHs2VTEJxy8+rJKMjMtctIYHT0RpF1u7eTKP6NxgCrIAo10Iiz6N9N3gPzv6lMhO3GIHds+rrwI3pfbn1IfdjgnzrQ57NCO/vhtmPD4gL4T1B8Rb8uUmbP4hfAcH2x+60/Fyu/T3O39peaBrE8Xan7gsWLPg1/mJXiwOpGzsA1wnPI76H8Wd57bRifW6sIV5KOP/C6cUDvyuZorIh5DhNMnYyGgfhg8zAv3LSaWlHIoEhlZucrSLuMyDS73CWeJLW+P2N7XH4uQ+/78c+CGFfwb1HsbtB3GaUQ6Jl36zxsxFE+yskPdRr/L5M8kEwt+Dxvhu3Ga9/wewxNDTk/6vZSzDiPIxw/gHkz/wHkqYdwyz8+TO/P5lHJxEikefYkeDnBurSw8IrqWTcxOe2L6Hw/rAQhGyIhLQZUNpYCOJU0xc+Hb+lJvwmS5YsuR6CZDsRJjITcvrcLYE3ksyQ7RrMX+F+6eLFix+AZNsRbnOu3SInIxf+3abFfGWHrmG+A1K6p1b207/+zbd24tqDOPx/N/tNkngOxX9GYPy4UZsEXpdyu8mdv9GlYv6eA06FwH/K68bf5CqpZFxlAOV7FyPUTY7ErUZjyQEJ6rozArmbRKe/Hbon1nWQ09E1lewZmHgzAnPf40x9kyxpniuwL5SQuPs/cBB4Y0dY3P7Za8r2TqbJ7lyZPfcim5tXLZB0D0dOrFnHQxqfZQYggR3N30unkBEYHEEc5U9KTyaNPxPe/403J83rqMNqBK5kQsQ3qi9E2bORpBGR81EmQ0ricDcMI9o52N2IO/7PbSUZgSHDMAL7fIopgZfSOTjKH+CNkmwG8dJn4CdAQsNlu4dArFcSt1Ns30g7pX55nnfFF1MFgSHjZyGtP/BnIzCENF43";
      text += "On898TiFLpaWEud+wO/jseHaVYzeFYErmThBYf3UclqQGKdhyEevDCh5ZpZHZOK5hTjcedFPOBJLgvg2t973100goJuLfxpyxUZubjE627TykXYAP6dCIp+P3azct72+QHKP4WVMkd0p0W1P3Wd5Y4hlPrMRGPHtdSxEGcD9VPLrRmxOr/eEsO7ymE2hSeNQ4nMEXoj5PvLk5vXmfRlxrqZMvik3b32U8W2EvxXTjuGJxHkbdr+TV1LJhIoE+iIKXKzO6gSSX6DQKvxFxPFbFPt0zJMhmXs/lf9wcm9gV2LdAUEvgCjuk/xd3N2vaTX2+Iy0DeRzO5szcfsRcbszYrbgA6JdQvjrSPMbEhisBtlG8IhvrT/IaH4Z8XkagmTOjg0hTy8kLnfEzEZg8nEI17/Auhh/fkby2dl7HodyMOmsws9vMI+iTJ6wdynputeTq7zcKuZY46mkkomWfpTbEcy9leJFVUPElDtGbcOg3DVTbgGBXDFVXvY4h5HPTeieBwl2Ajvjz1HNrVeeGy+nEJ9F3bf4pRDGXRCdumbTdK43h6CvowOQmDMhnqNxdpZPLk6Jjduta12EEZ+BFkBEF39kMwPuLycuF3bYMTjSG088CjhKPwfy7kMY32jPxa87Y76e9P4O00Uf6QkRlVQy4eJugD+EUK5JzgiZErUMFDszU+JKZEdy7vkM+XRQSSWVjKPMZKTxDN6vQswb65E4vZawmoxmcd+D1DyXp5vLLyuppJIRiM+DTjn/DSJ7dIn7N1/PFPseCHsPI7UvhC6AsG5U7ml3bh7umTvtvpGupJIGstZa/x8XfzELiY4/4wAAAABJRU5ErkJggg==\"/>\r\n      <ChildBand Name=\"DivisaoVIIIpartI\" Restrictions=\"DontMove, DontResize\" Top=\"61.84\" Width=\"264.6\" Height=\"30.24\" Guides=\"5.290001,16.63,14.36,25.7,1.889999,28.35,9.449997,18.9,18.9,1";
      text += "8.9\">\r\n        <TextObject Name=\"lblInfoEmitDivVIII\" Top=\"5.29\" Width=\"264.6\" Height=\"11.34\" Anchor=\"Top, Bottom, Left, Right\" CanGrow=\"true\" Text=\"EMITIDA EM CONTINGÊNCIA\" HorzAlign=\"Center\" VertAlign=\"Center\" Font=\"Arial, 7pt, style=Bold\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\"/>\r\n        <TextObject Name=\"lblInfoAutPendDivVIII\" Top=\"14.36\" Width=\"264.6\" Height=\"11.34\" Anchor=\"Top, Bottom, Left, Right\" CanGrow=\"true\" Text=\"Pendente de autorização\" HorzAlign=\"Center\" VertAlign=\"Center\" Font=\"Arial, 7pt, style=Bold\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\"/>\r\n        <LineObject Name=\"Line1\" Left=\"-18.9\" Top=\"1.89\" Width=\"302.4\" Anchor=\"None\"/>\r\n        <LineObject Name=\"Line3\" Left=\"-18.9\" Top=\"5.67\" Width=\"69.93\"/>\r\n        <LineObject Name=\"Line4\" Left=\"-18.9\" Top=\"9.45\" Width=\"69.93\"/>\r\n        <LineObject Name=\"Line5\" Left=\"-18.9\" Top=\"13.23\" Width=\"69.93\"/>\r\n        <LineObject Name=\"Line6\" Left=\"-18.9\" Top=\"17.01\" Widt";
      text += "h=\"69.93\"/>\r\n        <LineObject Name=\"Line7\" Left=\"-18.9\" Top=\"20.79\" Width=\"69.93\"/>\r\n        <LineObject Name=\"Line8\" Left=\"-18.9\" Top=\"24.57\" Width=\"69.93\"/>\r\n        <LineObject Name=\"Line9\" Left=\"213.57\" Top=\"5.67\" Width=\"69.93\"/>\r\n        <LineObject Name=\"Line10\" Left=\"213.57\" Top=\"17.01\" Width=\"69.93\"/>\r\n        <LineObject Name=\"Line11\" Left=\"213.57\" Top=\"9.45\" Width=\"69.93\"/>\r\n        <LineObject Name=\"Line12\" Left=\"213.57\" Top=\"13.23\" Width=\"69.93\"/>\r\n        <LineObject Name=\"Line13\" Left=\"213.57\" Top=\"20.79\" Width=\"69.93\"/>\r\n        <LineObject Name=\"Line14\" Left=\"213.57\" Top=\"24.57\" Width=\"69.93\"/>\r\n        <LineObject Name=\"Line15\" Left=\"-18.9\" Top=\"28.35\" Width=\"302.4\" Anchor=\"None\"/>\r\n      </ChildBand>\r\n    </PageHeaderBand>\r\n    <DataBand Name=\"DivisaoIICabecalho\" Top=\"93.92\" Width=\"264.6\" Height=\"15.12\" CanGrow=\"true\">\r\n      <TextObject Name=\"lblProdCodTitle\" Top=\"1.89\" Width=\"43.47\" Height=\"11.34\" CanGrow=\"true\" Text=\"Códig";
      text += "o\" Padding=\"0, 0, 2, 0\" Font=\"Arial, 7pt, style=Bold\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\" TextOutline.DrawBehind=\"true\"/>\r\n      <TextObject Name=\"lblProdDescrTitle\" Left=\"49.14\" Top=\"1.89\" Width=\"113.4\" Height=\"11.34\" CanGrow=\"true\" Text=\"Descrição\" Padding=\"1, 0, 2, 0\" Font=\"Arial, 7pt, style=Bold\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\" TextOutline.DrawBehind=\"true\"/>\r\n      <TextObject Name=\"lblProdQtdTitle\" Left=\"134.19\" Top=\"1.89\" Width=\"37.8\" Height=\"11.34\" CanGrow=\"true\" GrowToBottom=\"true\" Text=\"Qtd UN\" Padding=\"0, 0, 0, 0\" Font=\"Arial, 7pt, style=Bold\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\"/>\r\n      <TextObject Name=\"lblProdVlUnitTitle\" Left=\"173.88\" Top=\"1.89\" Width=\"41.58\" Height=\"11.34\" CanGrow=\"true\" GrowToBottom=\"true\" Text=\"Vl Unit\" Font=\"Arial, 7pt, style=Bold\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\"/>\r\n      <TextObject Name=\"lblProdVlTotTitle\" Left=\"219.24\" Top=\"1.89\" Width=\"41.5";
      text += "8\" Height=\"11.34\" CanGrow=\"true\" Text=\"Vl Total\" HorzAlign=\"Right\" Font=\"Arial, 7pt, style=Bold\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\"/>\r\n    </DataBand>\r\n    <DataBand Name=\"DivisaoII\" Top=\"110.64\" Width=\"264.6\" Height=\"37.8\" CanGrow=\"true\" CanShrink=\"true\" CanBreak=\"true\" FirstRowStartsNewPage=\"true\" Guides=\"0,18.89999,11.34\">\r\n      <TableObject Name=\"Table1\" Width=\"262.71\" Height=\"37.8\">\r\n        <TableColumn Name=\"Column1\" Width=\"37.8\"/>\r\n        <TableColumn Name=\"Column2\" Width=\"98.28\"/>\r\n        <TableColumn Name=\"Column3\" Width=\"32.13\"/>\r\n        <TableColumn Name=\"Column4\" Width=\"47.25\"/>\r\n        <TableColumn Name=\"Column5\" Width=\"47.25\"/>\r\n        <TableRow Name=\"Row1\" MinHeight=\"3.78\" MaxHeight=\"0\" AutoSize=\"true\" CanBreak=\"true\">\r\n          <TableCell Name=\"Cell1\" Text=\"[p_prodcProd]\" Padding=\"1, 1, 2, 1\" Font=\"Arial, 5pt\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\" TextOutline.DrawBehind=\"true\"/>\r\n          <Tab";
      text += "leCell Name=\"Cell2\" Text=\"[p_prodxProd]\" Padding=\"0, 1, 2, 1\" Font=\"Arial, 5.75pt\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\"/>\r\n          <TableCell Name=\"Cell3\" Text=\"[p_prodqTrib] [p_produCom]\" Padding=\"0, 1, 2, 1\" Font=\"Arial, 6pt\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\"/>\r\n          <TableCell Name=\"Cell4\" Text=\"[p_prodvUnCom]\" Padding=\"0, 1, 2, 1\" Font=\"Arial, 6pt\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\"/>\r\n          <TableCell Name=\"Cell5\" Text=\"[p_prodvProd]\" Padding=\"0, 1, 2, 1\" Font=\"Arial, 6pt\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\"/>\r\n        </TableRow>\r\n        <TableRow Name=\"Row2\">\r\n          <TableCell Name=\"Cell6\" Font=\"Arial, 10pt\"/>\r\n          <TableCell Name=\"Cell7\" Text=\"Desconto\" Padding=\"0, 1, 2, 0\" Font=\"Arial, 5.7pt, style=Italic\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\"/>\r\n          <TableCell Name=\"Cell8\" Font=\"Arial, 10pt\"/>\r\n          <TableCell Name=\"Cell9\" Font=\"A";
      text += "rial, 10pt\"/>\r\n          <TableCell Name=\"Cell10\" Text=\"-[p_prodDesc]\" HorzAlign=\"Right\" Font=\"Arial, 5.7pt, style=Italic\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\"/>\r\n        </TableRow>\r\n      </TableObject>\r\n    </DataBand>\r\n    <DataBand Name=\"DivisaoIII\" Top=\"150.04\" Width=\"264.6\" Height=\"1.89\" CanGrow=\"true\" Guides=\"0,11.34,12.10001,23.44,24.19,35.53,36.28999,47.62999,48.38,59.72,60.48,71.81999,24.23,35.56999,73.71001,85.05\">\r\n      <DataBand Name=\"DivisaoIIIpartI\" Top=\"153.53\" Width=\"264.6\" Height=\"23.44\">\r\n        <TextObject Name=\"lblQtdTotItemsTitle\" Width=\"175.39\" Height=\"11.34\" Text=\"Qtde. total de itens\" Font=\"Arial, 7pt\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\"/>\r\n        <TextObject Name=\"lblQtdTotItems\" Left=\"179.55\" Width=\"90.34\" Height=\"11.34\" Anchor=\"Top, Right\" CanGrow=\"true\" Text=\"[p_prodCount]\" Padding=\"2, 0, 4, 0\" HorzAlign=\"Right\" Font=\"Arial, 7pt\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\"/>\r\n  ";
      text += "      <TextObject Name=\"lblAllVlTotItemsTitle\" Top=\"12.1\" Width=\"175.39\" Height=\"11.34\" Text=\"Valor total R$\" Font=\"Arial, 7pt\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\"/>\r\n        <TextObject Name=\"lblAllVlTotItems\" Left=\"179.55\" Top=\"12.1\" Width=\"90.34\" Height=\"11.34\" CanGrow=\"true\" Text=\"[p_valorTotal]\" Padding=\"2, 0, 4, 0\" HorzAlign=\"Right\" Font=\"Arial, 7pt\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\"/>\r\n      </DataBand>\r\n      <DataBand Name=\"DescTotItemsRowData\" Top=\"178.57\" Width=\"264.6\" Height=\"11.34\">\r\n        <TextObject Name=\"lblDescTotItemsTitle\" Width=\"175.39\" Height=\"11.34\" Text=\"Desconto R$\" Font=\"Arial, 7pt\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\" TextOutline.DrawBehind=\"true\"/>\r\n        <TextObject Name=\"lblDescTotItems\" Left=\"179.55\" Width=\"90.34\" Height=\"11.34\" CanGrow=\"true\" Text=\"[p_desconto]\" Padding=\"2, 0, 4, 0\" HorzAlign=\"Right\" Font=\"Arial, 7pt\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5";
      text += "\"/>\r\n      </DataBand>\r\n      <DataBand Name=\"OtherVlTotItemsRowData\" Top=\"191.51\" Width=\"264.6\" Height=\"11.34\">\r\n        <TextObject Name=\"lblOtherVlTotItemsTitle\" Width=\"175.39\" Height=\"11.34\" Text=\"Valor outros (+) R$\" Font=\"Arial, 7pt\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\"/>\r\n        <TextObject Name=\"lblOtherVlTotItems\" Left=\"179.55\" Width=\"90.34\" Height=\"11.34\" CanGrow=\"true\" Text=\"[p_valorOutros]\" Padding=\"2, 0, 4, 0\" HorzAlign=\"Right\" Font=\"Arial, 7pt\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\"/>\r\n      </DataBand>\r\n      <DataBand Name=\"FreightRowData\" Top=\"204.45\" Width=\"264.6\" Height=\"13.23\">\r\n        <TextObject Name=\"lblFreightTitle\" Width=\"175.39\" Height=\"11.34\" Text=\"Frete R$\" Font=\"Arial, 7pt\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\"/>\r\n        <TextObject Name=\"lblFreight\" Left=\"179.55\" Width=\"90.34\" Height=\"11.34\" CanGrow=\"true\" Text=\"[p_valorFrete]\" Padding=\"2, 0, 4, 0\" HorzAlign=\"Right\" Font=\"Ari";
      text += "al, 7pt\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\"/>\r\n        <DataBand Name=\"DataIbsCbs\" Top=\"219.28\" Width=\"264.6\" Height=\"60.48\" Border.Lines=\"Top, Bottom\" Border.TopLine.Style=\"Dot\" Border.BottomLine.Style=\"Dot\">\r\n          <TextObject Name=\"TitleBaseCalcIbsCbs\" Top=\"5.67\" Width=\"175.39\" Height=\"11.34\" Text=\"Base de Cálculo IBS/CBS R$\" Font=\"Arial, 7pt\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\"/>\r\n          <TextObject Name=\"TitleCbs\" Left=\"22.68\" Top=\"17.01\" Width=\"96.01\" Height=\"11.34\" Text=\"(+) CBS R$\" Font=\"Arial, 7pt\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\"/>\r\n          <TextObject Name=\"TitleIbsUf\" Left=\"22.68\" Top=\"30.24\" Width=\"96.01\" Height=\"11.34\" Text=\"(+) IBS UF R$\" Font=\"Arial, 7pt\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\"/>\r\n          <TextObject Name=\"TitleIbsMun\" Left=\"22.68\" Top=\"43.47\" Width=\"96.01\" Height=\"11.34\" Text=\"(+) IBS Mun. R$\" Font=\"Arial, 7pt\" TextOutline.Enabled=\"true\" TextO";
      text += "utline.Width=\"0.5\"/>\r\n          <TextObject Name=\"BaseCalcIbsCbsValue\" Left=\"179.55\" Top=\"5.67\" Width=\"90.34\" Height=\"11.34\" CanGrow=\"true\" Text=\"[p_valorBaseIbsCbs]\" Padding=\"2, 0, 4, 0\" HorzAlign=\"Right\" Font=\"Arial, 7pt\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\"/>\r\n          <TextObject Name=\"CbsValue\" Left=\"179.55\" Top=\"17.01\" Width=\"90.34\" Height=\"11.34\" CanGrow=\"true\" Text=\"[p_valorCbs]\" Padding=\"2, 0, 4, 0\" HorzAlign=\"Right\" Font=\"Arial, 7pt\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\"/>\r\n          <TextObject Name=\"IbsUfValue\" Left=\"179.55\" Top=\"30.24\" Width=\"90.34\" Height=\"11.34\" CanGrow=\"true\" Text=\"[p_valorIbsUf]\" Padding=\"2, 0, 4, 0\" HorzAlign=\"Right\" Font=\"Arial, 7pt\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\"/>\r\n          <TextObject Name=\"IbsMunValue\" Left=\"179.55\" Top=\"43.47\" Width=\"90.34\" Height=\"11.34\" CanGrow=\"true\" Text=\"[p_valorIbsMun]\" Padding=\"2, 0, 4, 0\" HorzAlign=\"Right\" Font=\"Arial, 7pt\" TextOutli";
      text += "ne.Enabled=\"true\" TextOutline.Width=\"0.5\"/>\r\n        </DataBand>\r\n      </DataBand>\r\n      <DataBand Name=\"DivisaoIIIpartII\" Top=\"281.36\" Width=\"264.6\" Height=\"35.53\" CanGrow=\"true\" Guides=\"9.45\">\r\n        <TextObject Name=\"lblVlToPayTotItemsTitle\" Top=\"0.76\" Width=\"175.39\" Height=\"11.34\" Text=\"Valor a pagar R$\" Font=\"Arial, 7pt, style=Bold\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\"/>\r\n        <TextObject Name=\"lblVlToPayTotItems\" Left=\"179.55\" Top=\"0.76\" Width=\"90.34\" Height=\"11.34\" CanGrow=\"true\" Text=\"[p_totalvNF]\" Padding=\"2, 0, 4, 0\" HorzAlign=\"Right\" Font=\"Arial, 7pt, style=Bold\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\"/>\r\n        <TextObject Name=\"lblPaymentMethodTitle\" Top=\"12.1\" Width=\"175.39\" Height=\"11.34\" Text=\"FORMA DE PAGAMENTO\" Font=\"Arial, 7pt\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\"/>\r\n        <TextObject Name=\"lblAmountPaidTitle\" Left=\"179.55\" Top=\"12.1\" Width=\"90.34\" Height=\"11.34\" Text=\"VALOR PAGO";
      text += " R$\" Padding=\"2, 0, 4, 0\" HorzAlign=\"Right\" Font=\"Arial, 7pt\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\"/>\r\n        <TextObject Name=\"Text1\" Top=\"24.19\" Width=\"175.39\" Height=\"11.34\" CanGrow=\"true\" Text=\"[p_detPagtPag]\" Font=\"Arial, 7pt\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\"/>\r\n        <TextObject Name=\"lblValuePaid\" Left=\"179.55\" Top=\"24.19\" Width=\"90.34\" Height=\"11.34\" CanGrow=\"true\" Text=\"[p_pagvPag]\" Padding=\"2, 0, 4, 0\" HorzAlign=\"Right\" Font=\"Arial, 7pt\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\"/>\r\n      </DataBand>\r\n      <DataBand Name=\"ValueChangeRowData\" Top=\"318.49\" Width=\"264.6\" Height=\"11.34\">\r\n        <TextObject Name=\"lblValueChangeTitle\" Width=\"175.39\" Height=\"11.34\" Text=\"Troco R$\" Font=\"Arial, 7pt\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\"/>\r\n        <TextObject Name=\"lblValueChange\" Left=\"179.55\" Width=\"90.34\" Height=\"11.34\" Text=\"[p_troco]\" Padding=\"2, 0, 4, 0\" HorzAlign=\"Right\" Font=\"Ari";
      text += "al, 7pt\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\"/>\r\n      </DataBand>\r\n    </DataBand>\r\n    <DataBand Name=\"DivisaoIV\" Top=\"331.43\" Width=\"264.6\" Height=\"54.81\" CanGrow=\"true\" Guides=\"12.10001,23.44,24.19,35.53,0,11.34\">\r\n      <TextObject Name=\"lblQueryUrl\" Top=\"19.66\" Width=\"264.6\" Height=\"11.34\" Text=\"[p_urlAutorizacao]\" HorzAlign=\"Center\" Font=\"Arial, 7pt\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\"/>\r\n      <TextObject Name=\"lblNFeIdColumns\" Top=\"31\" Width=\"264.6\" Height=\"11.34\" CanGrow=\"true\" Text=\"[p_chave]\" HorzAlign=\"Center\" Font=\"Arial, 7pt\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\"/>\r\n      <TextObject Name=\"lblAccessKeyTitle\" Top=\"7.56\" Width=\"264.6\" Height=\"11.34\" Text=\"Consulte pela chave de acesso em\" HorzAlign=\"Center\" Font=\"Arial, 7pt, style=Bold\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\"/>\r\n    </DataBand>\r\n    <DataBand Name=\"DivisaoVI\" Top=\"387.84\" Width=\"264.6\" Height=\"11.34\" CanGrow=\"true\"";
      text += " CanBreak=\"true\" Guides=\"0,11.34\" KeepTogether=\"true\" KeepDetail=\"true\">\r\n      <TextObject Name=\"lblInfoConsumer\" Width=\"264.6\" Height=\"11.34\" CanGrow=\"true\" GrowToBottom=\"true\" Text=\"[p_infoConsumidor]\" HorzAlign=\"Center\" Font=\"Arial, 7pt\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\"/>\r\n    </DataBand>\r\n    <DataBand Name=\"DivisaoVIIpartI\" Top=\"400.78\" Width=\"264.6\" Height=\"18.9\" Guides=\"0,11.34,12.10001,23.44,24.19,35.53\">\r\n      <TextObject Name=\"lblNFCeInfo\" Top=\"7.56\" Width=\"264.6\" Height=\"11.34\" CanGrow=\"true\" Text=\"NF-e nº [p_idenNF] Série [p_ideSerie] [p_idedhEmi]\" HorzAlign=\"Center\" Font=\"Arial, 7pt, style=Bold\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\"/>\r\n      <DataBand Name=\"CopyTypeRowData\" Top=\"421.28\" Width=\"264.6\" Height=\"11.34\">\r\n        <TextObject Name=\"lblCopyType\" Width=\"264.6\" Height=\"11.34\" CanGrow=\"true\" Text=\"[p_tipoViaDocumento]\" HorzAlign=\"Center\" Font=\"Arial, 7pt, style=Bold\" TextOutline.Enabled=\"true\" ";
      text += "TextOutline.Width=\"0.5\"/>\r\n      </DataBand>\r\n      <DataBand Name=\"DivisaoVIIIpartIII\" Top=\"434.22\" Width=\"264.6\" Height=\"26.46\" Visible=\"false\">\r\n        <TextObject Name=\"lblTaxMessage\" Width=\"264.6\" Height=\"22.68\" CanGrow=\"true\" Text=\"[p_mensagemContingencia]&#13;&#10;Pendente de autorização\" HorzAlign=\"Center\" Font=\"Arial, 7pt, style=Bold\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\"/>\r\n      </DataBand>\r\n      <DataBand Name=\"DivisaoVIIpartII\" Top=\"462.28\" Width=\"264.6\" Height=\"26.46\">\r\n        <TextObject Name=\"lblAuthProtocol\" Width=\"264.6\" Height=\"11.34\" CanGrow=\"true\" Text=\"Protocolo de autorização: [p_NFenProt]\" HorzAlign=\"Center\" Font=\"Arial, 7pt\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\"/>\r\n        <TextObject Name=\"lblAuthDate\" Top=\"11.34\" Width=\"264.6\" Height=\"11.34\" CanGrow=\"true\" Text=\"Data de autorização: [p_NFedhRecbto]\" HorzAlign=\"Center\" Font=\"Arial, 7pt\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\"/>\r\n  ";
      text += "    </DataBand>\r\n    </DataBand>\r\n    <DataBand Name=\"DivisaoVIIIpartII\" Top=\"490.34\" Width=\"264.6\" Height=\"26.46\" CanGrow=\"true\">\r\n      <TextObject Name=\"lblHomoEnv\" Top=\"7.56\" Width=\"264.6\" Height=\"11.34\" CanGrow=\"true\" Text=\"EMITIDA EM AMBIENTE DE HOMOLOGAÇÃO – SEM VALOR FISCAL\" HorzAlign=\"Center\" Font=\"Arial, 7pt, style=Bold\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\"/>\r\n    </DataBand>\r\n    <DataBand Name=\"DivisaoV\" Top=\"518.4\" Width=\"264.6\" Height=\"151.2\" CanGrow=\"true\">\r\n      <BarcodeObject Name=\"QrCode\" Left=\"56.7\" Width=\"151.2\" Height=\"151.2\" Anchor=\"Top, Bottom, Left, Right\" AutoSize=\"false\" Text=\"[p_infNFeSuplQRCode]\" ShowText=\"false\" AllowExpressions=\"true\" Barcode=\"QR Code\" Barcode.ErrorCorrection=\"H\" Barcode.Encoding=\"UTF8\" Barcode.QuietZone=\"true\" Barcode.ShowMarker=\"false\"/>\r\n    </DataBand>\r\n    <DataBand Name=\"DivisaoIX\" Top=\"671.2\" Width=\"264.6\" Height=\"49.14\" CanGrow=\"true\">\r\n      <TextObject Name=\"lblMessage\" Top=\"";
      text += "0.76\" Width=\"264.6\" Height=\"11.34\" CanGrow=\"true\" Text=\"Mensagem impressão\" HorzAlign=\"Center\" Font=\"Arial, 7pt, style=Bold\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\"/>\r\n      <TextObject Name=\"lblAdditionalInfo\" Top=\"24.19\" Width=\"264.6\" Height=\"11.34\" CanGrow=\"true\" Text=\"[p_infAdicInfCpl]\" HorzAlign=\"Center\" Font=\"Arial, 7pt\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\"/>\r\n      <TextObject Name=\"lblTaxBurdenInfo\" Top=\"12.1\" Width=\"264.6\" Height=\"11.34\" CanGrow=\"true\" Text=\"[p_infoTributos]\" HorzAlign=\"Center\" Font=\"Arial, 7pt\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\"/>\r\n    </DataBand>\r\n    <DataBand Name=\"DivisaoX\" Top=\"721.94\" Width=\"264.6\" Height=\"28.35\" Visible=\"false\" CanGrow=\"true\">\r\n      <TextObject Name=\"lblAnotherMessageInfo\" Width=\"264.6\" Height=\"26.46\" CanGrow=\"true\" Text=\"[p_MsgDestConsumidor]\" HorzAlign=\"Center\" Font=\"Arial, 15.75pt, style=Bold\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\"/>\r\n    <";
      text += "/DataBand>\r\n    <PageFooterBand Name=\"PageFooter\" Top=\"751.89\" Width=\"264.6\" Height=\"15.12\" CanGrow=\"true\">\r\n      <PictureObject Name=\"LogoRodape\" Left=\"245.7\" Top=\"1.89\" Width=\"18.9\" Height=\"11.34\" ImageFormat=\"Jpeg\" Image=\"/9j/4AAQSkZJRgABAgEAlgCWAAD/7gAOQWRvYmUAZAAAAAAB/+EASkV4aWYAAE1NACoAAAAIAAMBGgAFAAAAAQAAADIBGwAFAAAAAQAAADoBKAADAAAAAQACAAAAAAAAAJYAAAABAAAAlgAAAAEAAP/iDFhJQ0NfUFJPRklMRQABAQAADEhMaW5vAhAAAG1udHJSR0IgWFlaIAfOAAIACQAGADEAAGFjc3BNU0ZUAAAAAElFQyBzUkdCAAAAAAAAAAAAAAAAAAD21gABAAAAANMtSFAgIAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAEWNwcnQAAAFQAAAAM2Rlc2MAAAGEAAAAbHd0cHQAAAHwAAAAFGJrcHQAAAIEAAAAFHJYWVoAAAIYAAAAFGdYWVoAAAIsAAAAFGJYWVoAAAJAAAAAFGRtbmQAAAJUAAAAcGRtZGQAAALEAAAAiHZ1ZWQAAANMAAAAhnZpZXcAAAPUAAAAJGx1bWkAAAP4AAAAFG1lYXMAAAQMAAAAJHRlY2gAAAQwAAAADHJUUkMAAAQ8AAAIDGdUUkMAAAQ8AAAIDGJUUkMAAAQ8AAAIDHRleHQAAAAAQ29weXJpZ2h0IChjKSAxOTk4IEhld2xldHQtUGFja2FyZCBDb21wYW55AABkZXNjAAAAAAAAABJzUkdCIElFQzYxOTY2LTIuMQAAAAAAAAAAAAAAEnNSR0IgSUVDNjE5NjYtMi4xAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA";
      text += "AAAAAAAAAAAAAAAAAAAABYWVogAAAAAAAA81EAAQAAAAEWzFhZWiAAAAAAAAAAAAAAAAAAAAAAWFlaIAAAAAAAAG+iAAA49QAAA5BYWVogAAAAAAAAYpkAALeFAAAY2lhZWiAAAAAAAAAkoAAAD4QAALbPZGVzYwAAAAAAAAAWSUVDIGh0dHA6Ly93d3cuaWVjLmNoAAAAAAAAAAAAAAAWSUVDIGh0dHA6Ly93d3cuaWVjLmNoAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAGRlc2MAAAAAAAAALklFQyA2MTk2Ni0yLjEgRGVmYXVsdCBSR0IgY29sb3VyIHNwYWNlIC0gc1JHQgAAAAAAAAAAAAAALklFQyA2MTk2Ni0yLjEgRGVmYXVsdCBSR0IgY29sb3VyIHNwYWNlIC0gc1JHQgAAAAAAAAAAAAAAAAAAAAAAAAAAAABkZXNjAAAAAAAAACxSZWZlcmVuY2UgVmlld2luZyBDb25kaXRpb24gaW4gSUVDNjE5NjYtMi4xAAAAAAAAAAAAAAAsUmVmZXJlbmNlIFZpZXdpbmcgQ29uZGl0aW9uIGluIElFQzYxOTY2LTIuMQAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAdmlldwAAAAAAE6T+ABRfLgAQzxQAA+3MAAQTCwADXJ4AAAABWFlaIAAAAAAATAlWAFAAAABXH+dtZWFzAAAAAAAAAAEAAAAAAAAAAAAAAAAAAAAAAAACjwAAAAJzaWcgAAAAAENSVCBjdXJ2AAAAAAAABAAAAAAFAAoADwAUABkAHgAjACgALQAyADcAOwBAAEUASgBPAFQAWQBeAGMAaABtAHIAdwB8AIEAhgCLAJAAlQCaAJ8ApACpAK4AsgC3ALwAwQDGAMsA0ADVANsA4ADlAOsA8AD2APsBAQEHAQ0BEwEZAR8BJQErATIBOAE+AUUBTAFSAVkBYAFnAW4BdQF8AYMBiwGSAZoBoQGpAbEBuQHBAckB0Q";
      text += "HZAeEB6QHyAfoCAwIMAhQCHQImAi8COAJBAksCVAJdAmcCcQJ6AoQCjgKYAqICrAK2AsECywLVAuAC6wL1AwADCwMWAyEDLQM4A0MDTwNaA2YDcgN+A4oDlgOiA64DugPHA9MD4APsA/kEBgQTBCAELQQ7BEgEVQRjBHEEfgSMBJoEqAS2BMQE0wThBPAE/gUNBRwFKwU6BUkFWAVnBXcFhgWWBaYFtQXFBdUF5QX2BgYGFgYnBjcGSAZZBmoGewaMBp0GrwbABtEG4wb1BwcHGQcrBz0HTwdhB3QHhgeZB6wHvwfSB+UH+AgLCB8IMghGCFoIbgiCCJYIqgi+CNII5wj7CRAJJQk6CU8JZAl5CY8JpAm6Cc8J5Qn7ChEKJwo9ClQKagqBCpgKrgrFCtwK8wsLCyILOQtRC2kLgAuYC7ALyAvhC/kMEgwqDEMMXAx1DI4MpwzADNkM8w0NDSYNQA1aDXQNjg2pDcMN3g34DhMOLg5JDmQOfw6bDrYO0g7uDwkPJQ9BD14Peg+WD7MPzw/sEAkQJhBDEGEQfhCbELkQ1xD1ERMRMRFPEW0RjBGqEckR6BIHEiYSRRJkEoQSoxLDEuMTAxMjE0MTYxODE6QTxRPlFAYUJxRJFGoUixStFM4U8BUSFTQVVhV4FZsVvRXgFgMWJhZJFmwWjxayFtYW+hcdF0EXZReJF64X0hf3GBsYQBhlGIoYrxjVGPoZIBlFGWsZkRm3Gd0aBBoqGlEadxqeGsUa7BsUGzsbYxuKG7Ib2hwCHCocUhx7HKMczBz1HR4dRx1wHZkdwx3sHhYeQB5qHpQevh7pHxMfPh9pH5Qfvx/qIBUgQSBsIJggxCDwIRwhSCF1IaEhziH7IiciVSKCIq8i3SMKIzgjZiOUI8Ij8CQfJE0kfCSrJNolCSU4JWgllyXHJfcmJyZXJocmtyboJxgnSSd6J6sn3CgNKD8ocSiiKNQpBik4KWspnSnQKgIqNSpoKpsqzysCKzYraSudK9EsBSw5LG4soizXLQwtQS12Last4S";
      text += "4WLkwugi63Lu4vJC9aL5Evxy/+MDUwbDCkMNsxEjFKMYIxujHyMioyYzKbMtQzDTNGM38zuDPxNCs0ZTSeNNg1EzVNNYc1wjX9Njc2cjauNuk3JDdgN5w31zgUOFA4jDjIOQU5Qjl/Obw5+To2OnQ6sjrvOy07azuqO+g8JzxlPKQ84z0iPWE9oT3gPiA+YD6gPuA/IT9hP6I/4kAjQGRApkDnQSlBakGsQe5CMEJyQrVC90M6Q31DwEQDREdEikTORRJFVUWaRd5GIkZnRqtG8Ec1R3tHwEgFSEtIkUjXSR1JY0mpSfBKN0p9SsRLDEtTS5pL4kwqTHJMuk0CTUpNk03cTiVObk63TwBPSU+TT91QJ1BxULtRBlFQUZtR5lIxUnxSx1MTU19TqlP2VEJUj1TbVShVdVXCVg9WXFapVvdXRFeSV+BYL1h9WMtZGllpWbhaB1pWWqZa9VtFW5Vb5Vw1XIZc1l0nXXhdyV4aXmxevV8PX2Ffs2AFYFdgqmD8YU9homH1YklinGLwY0Njl2PrZEBklGTpZT1lkmXnZj1mkmboZz1nk2fpaD9olmjsaUNpmmnxakhqn2r3a09rp2v/bFdsr20IbWBtuW4SbmtuxG8eb3hv0XArcIZw4HE6cZVx8HJLcqZzAXNdc7h0FHRwdMx1KHWFdeF2Pnabdvh3VnezeBF4bnjMeSp5iXnnekZ6pXsEe2N7wnwhfIF84X1BfaF+AX5ifsJ/I3+Ef+WAR4CogQqBa4HNgjCCkoL0g1eDuoQdhICE44VHhauGDoZyhteHO4efiASIaYjOiTOJmYn+imSKyoswi5aL/IxjjMqNMY2Yjf+OZo7OjzaPnpAGkG6Q1pE/kaiSEZJ6kuOTTZO2lCCUipT0lV+VyZY0lp+XCpd1l+CYTJi4mSSZkJn8mmia1ZtCm6+cHJyJnPedZJ3SnkCerp8dn4uf+qBpoNihR6G2oiailqMGo3aj5qRWpMelOKWpphqmi6b9p26n4KhSqMSpN6mpqhyqj6sCq3Wr6axcrNCtRK";
      text += "24ri2uoa8Wr4uwALB1sOqxYLHWskuywrM4s660JbSctRO1irYBtnm28Ldot+C4WbjRuUq5wro7urW7LrunvCG8m70VvY++Cr6Evv+/er/1wHDA7MFnwePCX8Lbw1jD1MRRxM7FS8XIxkbGw8dBx7/IPci8yTrJuco4yrfLNsu2zDXMtc01zbXONs62zzfPuNA50LrRPNG+0j/SwdNE08bUSdTL1U7V0dZV1tjXXNfg2GTY6Nls2fHadtr724DcBdyK3RDdlt4c3qLfKd+v4DbgveFE4cziU+Lb42Pj6+Rz5PzlhOYN5pbnH+ep6DLovOlG6dDqW+rl63Dr++yG7RHtnO4o7rTvQO/M8Fjw5fFy8f/yjPMZ86f0NPTC9VD13vZt9vv3ivgZ+Kj5OPnH+lf65/t3/Af8mP0p/br+S/7c/23////bAEMABgQEBAUEBgUFBgkGBQYJCwgGBggLDAoKCwoKDBAMDAwMDAwQDA4PEA8ODBMTFBQTExwbGxscHx8fHx8fHx8fH//bAEMBBwcHDQwNGBAQGBoVERUaHx8fHx8fHx8fHx8fHx8fHx8fHx8fHx8fHx8fHx8fHx8fHx8fHx8fHx8fHx8fHx8fH//AABEIACIAOQMBEQACEQEDEQH/xAAaAAACAwEBAAAAAAAAAAAAAAAABgMFBwgE/8QAOxAAAQMCAgYIAwQLAAAAAAAAAgEDBAAFEQYhQRITNAcxUWEyUjM1NiJiY3EjFBWBoaJDo9NkVRZGCP/EABQBAQAAAAAAAAAAAAAAAAAAAAD/xAAUEQEAAAAAAAAAAAAAAAAAAAAA/9oADAMBAAIRAxEAPwDqmgKAoCgKBQzdzWyXlSUsG6S3FuSAjgwWGXHHCQu7guCN6e0koFTl/cMw8wc1jnSXtwMs2pXGbLbNrFHXiBW3HnNRKKEunUuhOhcQ1qgKAoCgKAoOZP8AoDP9ivN4C12dhl56BtNSryKIrhY6CjtH4BXpXWuKJox2geeRPNOxXCzwcpSQC33SE2jMUU0NyhHFVIep3WY610";
      text += "prRA2KgX8g3udfMpQLpO2fxUje7xW02R+7eNtNGnUNBNDvUZty+vS7m07Ftj33w7tWvwgDHBwgcNVXeaC29pOvDVQUMbnBld1xhx2NcYdqlmjcS9yohtQXCJcBweXoQtSkKJ+ugY5WZrXEzFDsElTamz2TehGQ4NO7pfjbA9bgp8Sj1UELl+tFyvM/KrTjpTGoiuTnWUwFgXvgAFd6BdJC2hHqTGgWsv8AIrlvZkRVt35k8n764Fv1+zdogNfsUHtvfJ7l7dWkRLS1bZAKhMy7aIxHWyTShDu02FVPmFaBl/LZH9xk/wAD+VQKHKa8wGsujl2U8Ea+WiRIizIDhILqEr5mBCK4KQGBoqEmigVc5qv+McyhxVEO8QGzw0YiaQRJP0iqpQaFzEiRj5d5iYJoVZbtcom28E2RVpgibwTVskKKlAnZyksXHIWWLKy2UvNlzZhu2PdlsOsPttAZTFNEVQBpMVJdfR9gWvKE40KFcbDNbVjNkOQb1+V0ttyUbpKoSxNUTbbMcNnw9HaoaDQFAUGWcw/fFo9reYx6p6l5id35fB20FrfPSs3+i+oxeK8nuReN+r4O3ZoGrNfta8eRwMni+H8kvO+n4+ygX7L73iek+3Y3DcV55cP/AEfV24UFr/vqcF6WXd4/iB7/ANDw/NjQX9AUBQf/2Q==\"/>\r\n      <LineObject Name=\"MsgRodape\" Width=\"264.6\" Border.Style=\"Dot\"/>\r\n      <TextObject Name=\"Text2\" Top=\"3.78\" Width=\"245.7\" Height=\"11.34\" CanGrow=\"true\" Text=\"Documento emitido por Beltaro Fiscal Flow | www.beltaro.example/fiscal-flow\" HorzAlign=\"Center\" Font=\"Arial, 7pt\" TextOutline.Enabled=\"true\" TextOutline.Width=\"0.5\"/>\r\n    </PageFooterBand>\r\n  </Report";
      text += "Page>\r\n</Report>\r\n";
      this.LoadFromString(text);
      InternalInit();
      
    }
    /// <summary>
    /// Creating an instance is enough to get a fully loaded layout; there is no separate load step.
    /// </summary>
    public DanfeNfeVarejo()
    {
      // Every new instance reparses the whole layout string, embedded images included.
      InitializeComponent();
    }
  }
}
