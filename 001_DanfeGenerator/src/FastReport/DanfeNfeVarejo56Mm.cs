/*
 * Defines a FastReport report for a page 56 mm wide, whose whole layout is an XML string loaded
 * when the constructor calls InitializeComponent. The layout declares string parameters named
 * p_..., and its text objects, table cells and QR barcode show them through bracketed expressions
 * such as [p_Chave]. Bands stack top to bottom: a page header with logo, name and address, then
 * data bands for items, totals, tax values, key and consumer, messages, protocol, QR code, payment
 * and extra text, then a footer. The private helpers forward to System.Math, System.Convert,
 * FastReport standard functions or table aggregates.
 */
using System;
using FastReport;

namespace FastReport
{

  /// <summary>
  /// Derives from Report, so the instance itself is the report that is loaded and run. The public
  /// fields are typed after the kinds of objects the layout contains.
  /// </summary>
  public class DanfeNfeVarejo56Mm : Report
  {
    /// <summary>
    /// IsNull passes this field, not the instance, as the report to look the name up in, so IsNull
    /// depends on what this field holds.
    /// </summary>
    public Report Report;
    public FastReport.Engine.ReportEngine Engine;
    /// <summary>
    /// The layout's BarcodeObject named Barcode sits in DivisaoXII with empty Text. The QR code is
    /// a separate object, bc_QRCode, in DivisaoIX.
    /// </summary>
    public FastReport.Barcode.BarcodeObject Barcode;
    /// <summary>
    /// The layout's cells are named Table1Cell11 through Table1Cell36, with the row digit first and
    /// the column digit second, for three rows of six cells.
    /// </summary>
    public FastReport.Table.TableCell Cell1;
    public FastReport.Table.TableCell Cell10;
    public FastReport.Table.TableCell Cell11;
    public FastReport.Table.TableCell Cell12;
    public FastReport.Table.TableCell Cell2;
    public FastReport.Table.TableCell Cell3;
    public FastReport.Table.TableCell Cell4;
    public FastReport.Table.TableCell Cell5;
    public FastReport.Table.TableCell Cell6;
    public FastReport.Table.TableCell Cell7;
    public FastReport.Table.TableCell Cell8;
    public FastReport.Table.TableCell Cell9;
    /// <summary>
    /// The layout's table defines six columns of 32.76 each, and 6 × 32.76 = 196.56, the full band
    /// width.
    /// </summary>
    public FastReport.Table.TableColumn Column1;
    public FastReport.Table.TableColumn Column2;
    public FastReport.Table.TableColumn Column3;
    public FastReport.Table.TableColumn Column4;
    /// <summary>
    /// DivisaoII is nested inside this header band in the layout, so it prints directly under the
    /// header. PageFooter closes the page, and the data bands print in the order the layout lists
    /// them.
    /// </summary>
    public PageHeaderBand DivisaoI;
    /// <summary>
    /// Four text objects at Top 0, 12, 24 and 36, each 12 high, fill its 48 height exactly and show
    /// p_valorBaseIbsCbs, p_valorCbs, p_valorIbsUf and p_valorIbsMun.
    /// </summary>
    public DataBand DivisaoIbsCbs;
    public ChildBand DivisaoII;
    public DataBand DivisaoIII;
    public DataBand DivisaoInfoAdcII;
    /// <summary>
    /// Holds Table1, 36 high. Its first row binds p_cProd, p_xProd, p_qTrib, p_VlrUnit, p_vTotal
    /// and p_prodDesc, and its second and third rows have empty cells.
    /// </summary>
    public DataBand DivisaoIV;
    /// <summary>
    /// Places bc_QRCode, driven by p_QRCode with ShowText false so only the symbol prints, above
    /// lblAmbHomol at Top 24.
    /// </summary>
    public DataBand DivisaoIX;
    /// <summary>
    /// Four 12-high rows at Top 0 to 36 fill its 48 height. lblQtdeItensTitle sits at 48 with zero
    /// height, so it adds no space unless it grows.
    /// </summary>
    public DataBand DivisaoV;
    public DataBand DivisaoVI;
    public DataBand DivisaoVII;
    public DataBand DivisaoVIII;
    /// <summary>
    /// A single 12-high row showing p_VlrFrete.
    /// </summary>
    public DataBand DivisaoX;
    /// <summary>
    /// lblTrocoTitle and lblVlrNF share Top 36. The title has zero height, so the 12 units of
    /// lblVlrNF end the band at 48.
    /// </summary>
    public DataBand DivisaoXI;
    /// <summary>
    /// Its 83.80 height adds up as 24 for the barcode plus 37.8 for imgRodape, giving 61.8. Eleven
    /// lines then run two units apart from 61.8 to 81.8, and the zero-height Text1 to Text9 sit at
    /// 83.8.
    /// </summary>
    public DataBand DivisaoXII;
    /// <summary>
    /// Two 12-high rows, for p_InfoCompl and then p_LeiDilma.
    /// </summary>
    public DataBand DivisaoXIII;
    /// <summary>
    /// Sits at Top 24 in DivisaoXII, 56.7 by 37.8, directly under the 24-high barcode.
    /// </summary>
    public PictureObject imgRodape;
    /// <summary>
    /// Many labels from here on are laid out with empty Text and zero height. Because CanGrow is
    /// set, they can still grow to fit text placed in them.
    /// </summary>
    public TextObject lblAmbHomol;
    public TextObject lblAnotherMessageInfo;
    public TextObject lblAutTitle;
    public TextObject lblBarraTitle;
    public TextObject lblChave;
    public TextObject lblChaveTitle;
    public TextObject lblCNPJxNome;
    public TextObject lblCodTitle;
    public TextObject lblConsumidor;
    public TextObject lblDesconto;
    public TextObject lblDescrTitle;
    public TextObject lblDescTitle;
    public TextObject lblDetPag;
    public TextObject lblDocumentoNFE;
    public TextObject lblDtRecebimento;
    public TextObject lblEmitidaContingencia;
    public TextObject lblEndereco;
    public TextObject lblFormaPagTitle;
    public TextObject lblFrete;
    public TextObject lblFreteTitle;
    public TextObject lblInfoCompl;
    public TextObject lblLeiDilma;
    public TextObject lblMsgFiscal;
    public TextObject lblMsgRodape;
    public TextObject lblNumProt;
    public TextObject lblNumSerieNF;
    public TextObject lblPendenteAut;
    public TextObject lblQtdeItens;
    public TextObject lblQtdeItensTitle;
    public TextObject lblQtdTitle;
    public TextObject lblTroco;
    public TextObject lblTrocoTitle;
    public TextObject lblUrlDanfe;
    public TextObject lblVlrNF;
    public TextObject lblVlrOutro;
    public TextObject lblVlrOutrosTitle;
    public TextObject lblVlrPag;
    public TextObject lblVlrPagoTitle;
    public TextObject lblVlrPagTitle;
    public TextObject lblVlrTot;
    public TextObject lblVlrTotalTitle;
    public TextObject lblVlTotalTitle;
    public TextObject lblVlUnitTitle;
    public LineObject Line1;
    public LineObject Line10;
    public LineObject Line11;
    public LineObject Line2;
    public LineObject Line3;
    public LineObject Line4;
    public LineObject Line5;
    public LineObject Line6;
    public LineObject Line7;
    public LineObject Line8;
    public LineObject Line9;
    /// <summary>
    /// Placed at Left 75.6 with width 44.98, so its centre is at 75.6 + 22.49 ≈ 98.1, about half of
    /// 196.56.
    /// </summary>
    public PictureObject logoNFCe;
    /// <summary>
    /// The page is 56 mm wide with 2 mm left and right margins. At 3.78 report units per
    /// millimetre, 52 × 3.78 = 196.56, the width of every band and full-width object.
    /// UnlimitedHeight lets the page extend past its 157 mm height as bands are added.
    /// </summary>
    public ReportPage NFCe56mm;
    public PageFooterBand PageFooter;
    public FastReport.Table.TableRow Row1;
    public FastReport.Table.TableRow Row2;
    public FastReport.Table.TableRow Row3;
    /// <summary>
    /// Height 36 equals three rows at MinHeight 12. AutoSize rows can grow past that when a cell's
    /// text wraps.
    /// </summary>
    public FastReport.Table.TableObject Table1;
    public TextObject Text1;
    public TextObject Text2;
    public TextObject Text3;
    public TextObject Text4;
    public TextObject Text5;
    public TextObject Text6;
    public TextObject Text7;
    public TextObject Text8;
    public TextObject Text9;
    /// <summary>
    /// Each aggregate asks the table that owns the given cell, so the result covers that table's
    /// values for the cell's position.
    /// </summary>
    private object Sum(FastReport.Table.TableCell cell)
    {
      return cell.Table.Sum(cell);
    }
    
    private object Min(FastReport.Table.TableCell cell)
    {
      return cell.Table.Min(cell);
    }
    
    private object Max(FastReport.Table.TableCell cell)
    {
      return cell.Table.Max(cell);
    }
    
    private object Avg(FastReport.Table.TableCell cell)
    {
      return cell.Table.Avg(cell);
    }
    
    private object Count(FastReport.Table.TableCell cell)
    {
      return cell.Table.Count(cell);
    }
    
    protected override object CalcExpression(string expression, Variant Value)
    {
        return null;
    }
    
    /// <summary>
    /// Mirrors System.Math.Abs, which throws OverflowException for the minimum value of each signed
    /// integer type. For int, -2147483648 has no positive counterpart in range.
    /// </summary>
    private sbyte Abs(sbyte value)
    {
      return (System.Math.Abs(value));
    }
    
    private short Abs(short value)
    {
      return (System.Math.Abs(value));
    }
    
    private int Abs(int value)
    {
      return (System.Math.Abs(value));
    }
    
    private long Abs(long value)
    {
      return (System.Math.Abs(value));
    }
    
    private float Abs(float value)
    {
      return (System.Math.Abs(value));
    }
    
    private double Abs(double value)
    {
      return (System.Math.Abs(value));
    }
    
    private decimal Abs(decimal value)
    {
      return (System.Math.Abs(value));
    }
    
    /// <summary>
    /// Acos and Asin return NaN for arguments outside -1 to 1, and their results are in radians.
    /// </summary>
    private double Acos(double d)
    {
      return (System.Math.Acos(d));
    }
    
    private double Asin(double d)
    {
      return (System.Math.Asin(d));
    }
    
    private double Atan(double d)
    {
      return (System.Math.Atan(d));
    }

    /// <summary>
    /// Rounds toward positive infinity, so Ceiling(-2.5) is -2 and Ceiling(2.1) is 3.
    /// </summary>
    private double Ceiling(double a)
    {
      return (System.Math.Ceiling(a));
    }
    
    private decimal Ceiling(decimal d)
    {
      return (System.Math.Ceiling(d));
    }
    
    /// <summary>
    /// Sin, Cos and Tan take radians, so Cos(System.Math.PI) is -1.
    /// </summary>
    private double Cos(double d)
    {
      return (System.Math.Cos(d));
    }
    
    private double Exp(double d)
    {
      return (System.Math.Exp(d));
    }
    
    /// <summary>
    /// Rounds toward negative infinity, so Floor(-2.7) is -3, whereas Truncate gives -2.
    /// </summary>
    private double Floor(double d)
    {
      return (System.Math.Floor(d));
    }
    
    private decimal Floor(decimal d)
    {
      return (System.Math.Floor(d));
    }
    
    /// <summary>
    /// Natural logarithm: Log(0) is negative infinity and a negative argument gives NaN.
    /// </summary>
    private double Log(double d)
    {
      return (System.Math.Log(d));
    }
    
    /// <summary>
    /// One overload per numeric type lets the compiler choose from the argument types. Maximum(2,
    /// 3) stays int, while Maximum(2, 3.5) resolves to the double overload because 3.5 converts to
    /// no narrower type.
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
    /// System.Math.Round rounds halves to the even neighbour by default, so Round(2.5) is 2 and
    /// Round(3.5) is 4. The digits overloads do the same at the given place, so Round(2.345m, 2) is
    /// 2.34.
    /// </summary>
    private double Round(double a)
    {
      return (System.Math.Round(a));
    }
    
    private decimal Round(decimal d)
    {
      return (System.Math.Round(d));
    }
    
    private double Round(double value, int digits)
    {
      return (System.Math.Round(value, digits));
    }
    
    private decimal Round(decimal d, int decimals)
    {
      return (System.Math.Round(d, decimals));
    }
    
    private double Sin(double a)
    {
      return (System.Math.Sin(a));
    }
    
    /// <summary>
    /// A negative argument gives NaN rather than an exception.
    /// </summary>
    private double Sqrt(double d)
    {
      return (System.Math.Sqrt(d));
    }
    
    private double Tan(double a)
    {
      return (System.Math.Tan(a));
    }
    
    /// <summary>
    /// Drops the fraction toward zero, so Truncate(-2.7) is -2 and Truncate(2.7) is 2.
    /// </summary>
    private double Truncate(double d)
    {
      return (System.Math.Truncate(d));
    }
    
    private decimal Truncate(decimal d)
    {
      return (System.Math.Truncate(d));
    }
    
    /// <summary>
    /// The string helpers forward to FastReport's standard functions, which lets code in this class
    /// call them by short name.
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
    
    /// <summary>
    /// The Add helpers take double for days, hours, minutes and seconds but int for months and
    /// years. A fractional month or year count cannot be passed.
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
    
    /// <summary>
    /// Returns a TimeSpan rather than a count in one unit, so the caller picks days, hours or
    /// another unit from it.
    /// </summary>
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
    /// The params array carries every value after the format string, so Format("{0}-{1}", a, b)
    /// passes a and b together in args.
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
    /// The Convert wrappers follow System.Convert. A null value gives false, 0 or DateTime.MinValue
    /// instead of throwing, while an unparsable string throws FormatException.
    /// </summary>
    private bool ToBoolean(object value)
    {
      return (System.Convert.ToBoolean(value));
    }
    
    private byte ToByte(object value)
    {
      return (System.Convert.ToByte(value));
    }
    
    private char ToChar(object value)
    {
      return (System.Convert.ToChar(value));
    }
    
    private System.DateTime ToDateTime(object value)
    {
      return (System.Convert.ToDateTime(value));
    }
    
    private decimal ToDecimal(object value)
    {
      return (System.Convert.ToDecimal(value));
    }
    
    private double ToDouble(object value)
    {
      return (System.Convert.ToDouble(value));
    }
    
    /// <summary>
    /// Convert.ToInt32 rounds a fractional value to the nearest even integer, so 2.5 gives 2 and
    /// 3.5 gives 4. Values outside the int range throw OverflowException.
    /// </summary>
    private int ToInt32(object value)
    {
      return (System.Convert.ToInt32(value));
    }

    private string ToRoman(object value)
    {
      return FastReport.Functions.StdFunctions.ToRoman(value);
    }

    private float ToSingle(object value)
    {
      return (System.Convert.ToSingle(value));
    }
    
    /// <summary>
    /// Takes an object argument, so it is an overload beside the inherited parameterless ToString,
    /// not an override of it.
    /// </summary>
    private string ToString(object value)
    {
      return (System.Convert.ToString(value));
    }

    /// <summary>
    /// The number-to-words helpers come in language variants. Most have forms with an optional
    /// currency name or a singular and plural word pair. The Ru and Ukr variants instead take a
    /// gender flag and three word forms.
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
    
    /// <summary>
    /// The index is a double, and the choices arrive as one params array after it.
    /// </summary>
    private object Choose(double index, params object[] choice)
    {
      return FastReport.Functions.StdFunctions.Choose(index, choice);
    }
    
    /// <summary>
    /// truePart and falsePart are both evaluated as arguments before the call. Any side effect or
    /// exception in the branch not chosen still happens.
    /// </summary>
    private object IIf(bool expression, object truePart, object falsePart)
    {
      return FastReport.Functions.StdFunctions.IIf(expression, truePart, falsePart);
    }
    
    private object Switch(params object[] expressions)
    {
      return FastReport.Functions.StdFunctions.Switch(expressions);
    }
    
    private bool IsNull(string name)
    {
      return FastReport.Functions.StdFunctions.IsNull(this.Report, name);
    }
    
    /// <summary>
    /// Builds the layout XML from concatenated pieces: the early ones escape double quotes, and the
    /// last verbatim piece uses single-quoted attributes, which XML accepts equally. The dictionary
    /// declares every parameter as System.String with an empty default, so amounts and dates must
    /// already be formatted text. LoadFromString runs before InternalInit, so initialization works
    /// on the loaded objects.
    /// </summary>
    private void InitializeComponent()
    {
      string serialized = 
        "\uFEFF<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<Report ScriptLanguage=\"CSharp\" ReportInfo.Created=\"09/06/2021 13:31:10\" ReportInfo.Modified=\"07/14/2025 19:32:45\" ReportInfo.CreatorVersion=\"2024.2.0.0\">\r\n  <Dictionary>\r\n    <Parameter Name=\"p_CNPJxNome\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_Endereco\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_cProd\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_xProd\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_qTrib\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_VlrUnit\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_vTotal\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_QtdeItens\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_VlrNF\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_UrlDanfe\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_Chave\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_Consumidor\" DataT" + 
        "ype=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_NumSerieNF\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_MsgFiscal\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_NumProt\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_DtRecebimento\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_AmbHomol\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_QRCode\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_LeiDilma\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_InfoCompl\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_VlrTotal\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_Desconto\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_VlrOutros\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_VlrFrete\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_detPagtPag\" DataTyp" + 
        "e=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_vPag\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_Troco\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_MsgDestConsumidor\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_prodDesc\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_valorBaseIbsCbs\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_valorCbs\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_valorIbsUf\" DataType=\"System.String\" AsString=\"\"/>\r\n    <Parameter Name=\"p_valorIbsMun\" DataType=\"System.String\" AsString=\"\"/>\r\n  </Dictionary>\r\n  <ReportPage Name=\"NFCe56mm\" PaperWidth=\"56\" PaperHeight=\"157\" LeftMargin=\"2\" TopMargin=\"0\" RightMargin=\"2\" BottomMargin=\"0\" MirrorMargins=\"true\" Guides=\"122.85,122.85,122.85,122.85,122.85,122.85,122.85,122.85,122.85,122.85,122.85,122.85,122.85,122.85,122.85,122.85,122.85,122.85,122.85,122.85,122.85,132.3,66.1";
      serialized += "5,94.5,94.5,103.95,207.9,207.9,207.9\" Border.Lines=\"All\" Border.Style=\"Dot\" Watermark.Font=\"Arial, 60pt\" UnlimitedHeight=\"true\">\r\n    <PageHeaderBand Name=\"DivisaoI\" Width=\"196.56\" Height=\"62.37\" CanGrow=\"true\">\r\n      <PictureObject Name=\"logoNFCe\" Left=\"75.6\" Width=\"44.98\" Height=\"25.7\" ImageFormat=\"Png\" Image=\"iVBORw0KGgoAAAANSUhEUgAAAPAAAACdCAYAAACKP/UWAAAABGdBTUEAALGPC/xhBQAAOr9JREFUeF7tnQecJkWZ/1lg04SdTawuLMIuSlLBCIcggoAgiifqnaeYOUVOPRXR+59ZURHFA07UMxxmPA8kKaAiplORDIISJC1J0pLTLsH/99v009bb88aZd2bemenn8/l9qrq6cj2/quru6qq1prjMAGuDmWAJ2HTdddfdbp111tlr5syZb8T+3lmzZh0yZ86crw0ODp4wMDDwW3BuX1/fm/OwlVRSSZelHwzNnTt3GSR8OubemO9ae+21DwXfmjdv3o8h5Jm4XwI5bwD3c/+vkPWvEPevM2bM+CvhCxAmcxPe1w2/d2C+FEwkiU07UEklU0I2mD179vmMkndJPK4LQnotUctuklIziKp7M0h0TUbha/v7+5+GfazEWcEAWAgeBzYAK+hwtsTcCfMVmG+iTO+wo8JeSSWTWyDhlzAKogXZwhQSVZNRuHCrhxh1I6z2CAt5MpPrP9BhPBH7aMQp/CBYCjYHf0en8g+k+3HSOQHzAtJYif0OiPoQ94s8Rn7Av4BKKpncgqJfGdPcMoJ0KXElZxA13OrBsJIlRnDBFDxzI72fMRI7QrYrs8DjwdMJ+xJMn7OPJi/ng78Q14O4PQpSghYdiHn2mrIW97C/DbOSSia1zEH5V2MWhJTMQbqU2LoFodshcJBGk";
      serialized += "EBT4bIOT30CrkJT2uA8y7eZhxZA7xIZEgwTUYDCuY4t+pg+cpMpmfXcQ5tEXO6x7/SPQdytxN+33BLunluV8HeqyNxHYg3ndYDA7O+jt5Rz12mvI9i+o5yNNT1b4Vg+JJJDrMRULcBL8nUlXu1x0+0TkDJoO6ew7kp/dL2eQ7lY6SouTsI0ErQB6PXe/HizSiKZcZ/01U8dbG03DMaby1epqPEYoy/mfDFEeN7nUE4ZZhpPAu6XixB01lASRwortLKUooTqJw9bux9AOuGdzJ0rqynNFXHI/Yz9NptxDvi1O3x+wpiN7ZeXLzHKRZ9EyFocbn8RKfya05YBfLHLOPE/VTyq0ZoYq93hLCu8phNoUnjUOJzBF4IeZ7yJObncem/3EkN8nFXdke99EA7AeD6Xvx6s0oimXGfxNVvLXR0RvEzNE4uwbr2S49JqCkR0qJYpM238oSXvyMQxRIjerl0HYcAbdzCHb4Sdd7N76gl9veiRbS0/cMUuF0ChxwEZwS7JOaMqeBHy3j839RCahPv9+upTrz+00oHjcVoamVytEvkg/wezfW7MDNoHwXeTedzDvL+ZOwhA1x7oEDdPKT2cSbwItI829KPOS7S1wfMw3oUxP5HbBeziwKvwM3AUkCtrRaA+aEPmBD6gQ+oEPqBD6gQ+oEPqBD6gQ+oEPqBD6gQ+oEPYPwNmEf9VHIa/64kk27wUJDoGvD0y+/w7+4/XZbXs1eHD89Wwzk5ye/7NQKhT+aGZ9+ywKD+phs/k22Zs73LvZQ+nnc/o/Of8nd/+U5Ke8Ua+DRw8HEXknJVxBjm5wCDVeISo8XWSjaheIuP3F/1QyjKT8rsBxi1NphyIEyKtq4pizhv90XZyjXWs9BN+WduR+IhMW054fxK/T1u/BL8uSDD6IvGoXqpn4g6RdTjFZXUeuV76vHn0i4NM16CRGIQaCE/EFBEdpORIJk4GLYMU+c5b3u23PEthIzUijMBSuX4uEGF1IrhwbkDWKYtuHcJfpWnT5mmdIE38vc3WIFl0jXATTPzHwv4tIbpC2WyHDK5aquxT4A0geYB4DHGbNCgP0cxWgZTSbJeBFKim1wNUh+sACYsrp4Lshc3E0CCKRU2Cu";
      serialized += "WT/dPRWInYLYHdImq3/icD7xL2GeKWEEy/4bdu0rSbzhJvmuVOKawmdh3k7qKSSySsQYRuMQrFTogUZJKKECfdGCFIbT4RNw8W9ILZ2nruP47l4fa6VJZB2e9z/Dbdj8X8hbqvmz5+f+Xf0jvhScuK3sBtn2FPoPydtcY35CbAuqKSSySko/PslRarconydjqbeC6R+ypBMxL06wqZxpERjdL2Ye8dA+j+C27h+JOKOKW8QNk1Tez3C6jf8l+9HHvL8n4B9CFRSyeQUFPp4jLpEiNHOe3E/V/xwexjcCi6FML/D/STsR4L34te3vduBHYjnHsMaX0riZjCNeu4i8hAkNc56/slHZqb3wi0P8xfsG4JKKukJmQ22AP+Aon4YfAsl/QXmBeBi8AeU/jSU9yD8ZIrL/fNiuiviZRVT6Ucwb+behYaBfN8k/Cdx2w+8EDwF+BJqAZgH+oDpOyX1DXF8Z92QKe4awg5LY6SouTsI0ErQB6PXe/HizSiKZcZ/01U8dbG03DMaby1epqPEYoy/mfDFEeN7nUE4ZZhpPAu6XixB01lASRwortLKUooTqJw9bux9AOuGdzJ0rqynNFXHI/Yz9NptxDvi1O3x+wpiN7ZeXLzHKRZ9EyFocbn8RKfya05YBfLHLOPE/VTyq0ZoYq93hLCu8phNoUnjUOJzBF4IeZ7yJObncem/3EkN8nFXdke99EA7AeD6Xvx6s0oimXGfxNVvLXR0RvEzNE4uwbr2S49JqCkR0qJYpM238oSXvyMQxRIjerl0HYcAbdzCHb4Sdd7N76gl9veiRbS0/cMUuF0ChxwEZwS7JOaMqeBHy3j839RCahPv9+upTrz+00oHjcVoamVytEvkg/wezfW7MDNoHwXeTedzDvL+ZOwhA1x7oEDdPKT2cSbwItI829KPOS7S1wfMw3oUxP5HbBeziwKvwM3AUkCtrRaA+aEPmBD6gQ+oEPqBD6gQ+oEPqBD6gQ+oEPqBD6gQ+oEPYPwNmEf9VHIa/64kk27wUJDoGvD0y+/w7+4/XZbXs1eHD89Wwzk5ye/7NQKhT+aGZ9+ywKD+phs/k22Zs73LvZQ+nnc/o/Of8nd/+U5Ke8Ua+DRw8HEXknJVxBjm5wCDVeISo8XWSjaheIuP3F/1QyjKT8r";
      serialized += "KWEBT4bIOT30CrkJT2uA8y7eZhxZA7xIZEgwTUYDCuY4t+pg+cpMpmfXcQ5tEXO6x7/SPQdytxN+33BLunluV8HeqyNxHYg3ndYDA7O+jt5Rz12mvI9i+o5yNNT1b4Vg+JJJDrMRULcBL8nUlXu1x0+0TkDJoO6ew7kp/dL2eQ7lY6SouTsI0ErQB6PXe/HizSiKZcZ/01U8dbG";
      serialized += @"""/>
      <TextObject Name='lblCNPJxNome' Top='26.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_CNPJxNome]' Font='Arial, 7pt'/>
      <TextObject Name='lblEndereco' Top='38.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_Endereco]' Font='Arial, 7pt'/>
      <ChildBand Name='DivisaoII' Width='196.56' Height='2.00'>
        <TextObject Name='lblPendenteAut' Top='0.00' Width='196.56' Height='0.00' CanGrow='true' Text='' Font='Arial, 7pt'/>
      </ChildBand>
    </PageHeaderBand>
    <DataBand Name='DivisaoIII' Width='196.56' Height='2.00'>
    </DataBand>
    <DataBand Name='DivisaoIV' Width='196.56' Height='36.00'>
      <TableObject Name='Table1' Top='0.00' Width='196.56' Height='36.00'>
        <TableColumn Name='Table1Column1' Width='32.76'/>
        <TableColumn Name='Table1Column2' Width='32.76'/>
        <TableColumn Name='Table1Column3' Width='32.76'/>
        <TableColumn Name='Table1Column4' Width='32.76'/>
        <TableColumn Name='Table1Column5' Width='32.76'/>
        <TableColumn Name='Table1Column6' Width='32.76'/>
        <TableRow Name='Row1' AutoSize='true' MinHeight='12.00'>
          <TableCell Name='Table1Cell11' Text='[p_cProd]' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell12' Text='[p_xProd]' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell13' Text='[p_qTrib]' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell14' Text='[p_VlrUnit]' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell15' Text='[p_vTotal]' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell16' Text='[p_prodDesc]' Font='Arial, 7pt'/>
        </TableRow>
        <TableRow Name='Row2' AutoSize='true' MinHeight='12.00'>
          <TableCell Name='Table1Cell21' Text='' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell22' Text='' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell23' Text='' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell24' Text='' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell25' Text='' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell26' Text='' Font='Arial, 7pt'/>
        </TableRow>
        <TableRow Name='Row3' AutoSize='true' MinHeight='12.00'>
          <TableCell Name='Table1Cell31' Text='' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell32' Text='' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell33' Text='' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell34' Text='' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell35' Text='' Font='Arial, 7pt'/>
          <TableCell Name='Table1Cell36' Text='' Font='Arial, 7pt'/>
        </TableRow>
      </TableObject>
    </DataBand>
    <DataBand Name='DivisaoV' Width='196.56' Height='48.00'>
      <TextObject Name='txt_VlrTotal' Top='0.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_VlrTotal]' Font='Arial, 7pt'/>
      <TextObject Name='txt_VlrOutros' Top='12.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_VlrOutros]' Font='Arial, 7pt'/>
      <TextObject Name='lblDesconto' Top='24.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_Desconto]' Font='Arial, 7pt'/>
      <TextObject Name='lblQtdeItens' Top='36.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_QtdeItens]' Font='Arial, 7pt'/>
      <TextObject Name='lblQtdeItensTitle' Top='48.00' Width='196.56' Height='0.00' CanGrow='true' Text='' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoIbsCbs' Width='196.56' Height='48.00'>
      <TextObject Name='txt_valorBaseIbsCbs' Top='0.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_valorBaseIbsCbs]' Font='Arial, 7pt'/>
      <TextObject Name='txt_valorCbs' Top='12.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_valorCbs]' Font='Arial, 7pt'/>
      <TextObject Name='txt_valorIbsUf' Top='24.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_valorIbsUf]' Font='Arial, 7pt'/>
      <TextObject Name='txt_valorIbsMun' Top='36.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_valorIbsMun]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoVI' Width='196.56' Height='48.00'>
      <TextObject Name='lblChave' Top='0.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_Chave]' Font='Arial, 7pt'/>
      <TextObject Name='lblChaveTitle' Top='12.00' Width='196.56' Height='0.00' CanGrow='true' Text='' Font='Arial, 7pt'/>
      <TextObject Name='lblConsumidor' Top='12.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_Consumidor]' Font='Arial, 7pt'/>
      <TextObject Name='lblNumSerieNF' Top='24.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_NumSerieNF]' Font='Arial, 7pt'/>
      <TextObject Name='lblUrlDanfe' Top='36.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_UrlDanfe]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoVII' Width='196.56' Height='12.00'>
      <TextObject Name='lblMsgFiscal' Top='0.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_MsgFiscal]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoVIII' Width='196.56' Height='24.00'>
      <TextObject Name='lblDtRecebimento' Top='0.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_DtRecebimento]' Font='Arial, 7pt'/>
      <TextObject Name='lblNumProt' Top='12.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_NumProt]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoIX' Width='196.56' Height='36.00'>
      <BarcodeObject Name='bc_QRCode' Top='0.00' Width='196.56' Height='24.00' Text='[p_QRCode]' ShowText='false'/>
      <TextObject Name='lblAmbHomol' Top='24.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_AmbHomol]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoX' Width='196.56' Height='12.00'>
      <TextObject Name='txt_VlrFrete' Top='0.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_VlrFrete]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoXI' Width='196.56' Height='48.00'>
      <TextObject Name='txt_detPagtPag' Top='0.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_detPagtPag]' Font='Arial, 7pt'/>
      <TextObject Name='txt_vPag' Top='12.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_vPag]' Font='Arial, 7pt'/>
      <TextObject Name='lblTroco' Top='24.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_Troco]' Font='Arial, 7pt'/>
      <TextObject Name='lblTrocoTitle' Top='36.00' Width='196.56' Height='0.00' CanGrow='true' Text='' Font='Arial, 7pt'/>
      <TextObject Name='lblVlrNF' Top='36.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_VlrNF]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoXII' Width='196.56' Height='83.80'>
      <BarcodeObject Name='Barcode' Top='0.00' Width='196.56' Height='24.00' Text=''/>
      <PictureObject Name='imgRodape' Top='24.00' Width='56.7' Height='37.8'/>
      <TextObject Name='lblAnotherMessageInfo' Top='61.80' Width='196.56' Height='0.00' CanGrow='true' Text='' Font='Arial, 7pt'/>
      <TextObject Name='lblAutTitle' Top='61.80' Width='196.56' Height='0.00' CanGrow='true' Text='' Font='Arial, 7pt'/>
      <TextObject Name='lblBarraTitle' Top='61.80' Width='196.56' Height='0.00' CanGrow='true' Text='' Font='Arial, 7pt'/>
      <TextObject Name='lblCodTitle' Top='61.80' Width='196.56' Height='0.00' CanGrow='true' Text='' Font='Arial, 7pt'/>
      <TextObject Name='lblDescrTitle' Top='61.80' Width='196.56' Height='0.00' CanGrow='true' Text='' Font='Arial, 7pt'/>
      <TextObject Name='lblDescTitle' Top='61.80' Width='196.56' Height='0.00' CanGrow='true' Text='' Font='Arial, 7pt'/>
      <TextObject Name='lblDetPag' Top='61.80' Width='196.56' Height='0.00' CanGrow='true' Text='' Font='Arial, 7pt'/>
      <TextObject Name='lblDocumentoNFE' Top='61.80' Width='196.56' Height='0.00' CanGrow='true' Text='' Font='Arial, 7pt'/>
      <TextObject Name='lblEmitidaContingencia' Top='61.80' Width='196.56' Height='0.00' CanGrow='true' Text='' Font='Arial, 7pt'/>
      <TextObject Name='lblFormaPagTitle' Top='61.80' Width='196.56' Height='0.00' CanGrow='true' Text='' Font='Arial, 7pt'/>
      <TextObject Name='lblFrete' Top='61.80' Width='196.56' Height='0.00' CanGrow='true' Text='' Font='Arial, 7pt'/>
      <TextObject Name='lblFreteTitle' Top='61.80' Width='196.56' Height='0.00' CanGrow='true' Text='' Font='Arial, 7pt'/>
      <TextObject Name='lblMsgRodape' Top='61.80' Width='196.56' Height='0.00' CanGrow='true' Text='' Font='Arial, 7pt'/>
      <TextObject Name='lblQtdTitle' Top='61.80' Width='196.56' Height='0.00' CanGrow='true' Text='' Font='Arial, 7pt'/>
      <TextObject Name='lblVlrOutro' Top='61.80' Width='196.56' Height='0.00' CanGrow='true' Text='' Font='Arial, 7pt'/>
      <TextObject Name='lblVlrOutrosTitle' Top='61.80' Width='196.56' Height='0.00' CanGrow='true' Text='' Font='Arial, 7pt'/>
      <TextObject Name='lblVlrPag' Top='61.80' Width='196.56' Height='0.00' CanGrow='true' Text='' Font='Arial, 7pt'/>
      <TextObject Name='lblVlrPagoTitle' Top='61.80' Width='196.56' Height='0.00' CanGrow='true' Text='' Font='Arial, 7pt'/>
      <TextObject Name='lblVlrPagTitle' Top='61.80' Width='196.56' Height='0.00' CanGrow='true' Text='' Font='Arial, 7pt'/>
      <TextObject Name='lblVlrTot' Top='61.80' Width='196.56' Height='0.00' CanGrow='true' Text='' Font='Arial, 7pt'/>
      <TextObject Name='lblVlrTotalTitle' Top='61.80' Width='196.56' Height='0.00' CanGrow='true' Text='' Font='Arial, 7pt'/>
      <TextObject Name='lblVlTotalTitle' Top='61.80' Width='196.56' Height='0.00' CanGrow='true' Text='' Font='Arial, 7pt'/>
      <TextObject Name='lblVlUnitTitle' Top='61.80' Width='196.56' Height='0.00' CanGrow='true' Text='' Font='Arial, 7pt'/>
      <LineObject Name='Line1' Top='61.80' Width='196.56'/>
      <LineObject Name='Line10' Top='63.80' Width='196.56'/>
      <LineObject Name='Line11' Top='65.80' Width='196.56'/>
      <LineObject Name='Line2' Top='67.80' Width='196.56'/>
      <LineObject Name='Line3' Top='69.80' Width='196.56'/>
      <LineObject Name='Line4' Top='71.80' Width='196.56'/>
      <LineObject Name='Line5' Top='73.80' Width='196.56'/>
      <LineObject Name='Line6' Top='75.80' Width='196.56'/>
      <LineObject Name='Line7' Top='77.80' Width='196.56'/>
      <LineObject Name='Line8' Top='79.80' Width='196.56'/>
      <LineObject Name='Line9' Top='81.80' Width='196.56'/>
      <TextObject Name='Text1' Top='83.80' Width='196.56' Height='0.00' CanGrow='true' Text='' Font='Arial, 7pt'/>
      <TextObject Name='Text2' Top='83.80' Width='196.56' Height='0.00' CanGrow='true' Text='' Font='Arial, 7pt'/>
      <TextObject Name='Text3' Top='83.80' Width='196.56' Height='0.00' CanGrow='true' Text='' Font='Arial, 7pt'/>
      <TextObject Name='Text4' Top='83.80' Width='196.56' Height='0.00' CanGrow='true' Text='' Font='Arial, 7pt'/>
      <TextObject Name='Text5' Top='83.80' Width='196.56' Height='0.00' CanGrow='true' Text='' Font='Arial, 7pt'/>
      <TextObject Name='Text6' Top='83.80' Width='196.56' Height='0.00' CanGrow='true' Text='' Font='Arial, 7pt'/>
      <TextObject Name='Text7' Top='83.80' Width='196.56' Height='0.00' CanGrow='true' Text='' Font='Arial, 7pt'/>
      <TextObject Name='Text8' Top='83.80' Width='196.56' Height='0.00' CanGrow='true' Text='' Font='Arial, 7pt'/>
      <TextObject Name='Text9' Top='83.80' Width='196.56' Height='0.00' CanGrow='true' Text='' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoXIII' Width='196.56' Height='24.00'>
      <TextObject Name='lblInfoCompl' Top='0.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_InfoCompl]' Font='Arial, 7pt'/>
      <TextObject Name='lblLeiDilma' Top='12.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_LeiDilma]' Font='Arial, 7pt'/>
    </DataBand>
    <DataBand Name='DivisaoInfoAdcII' Width='196.56' Height='12.00'>
      <TextObject Name='txt_MsgDestConsumidor' Top='0.00' Width='196.56' Height='12.00' CanGrow='true' Text='[p_MsgDestConsumidor]' Font='Arial, 7pt'/>
    </DataBand>
    <PageFooterBand Name='PageFooter' Width='196.56' Height='2.00'>
    </PageFooterBand>
  </ReportPage>
</Report>";
      base.LoadFromString(serialized);
      base.InternalInit();
    }
    
    /// <summary>
    /// Each new instance loads the full layout in its constructor, so it is ready for parameters as
    /// soon as it is created.
    /// </summary>
    public DanfeNfeVarejo56Mm()
    {
      InitializeComponent();
    }
  }
}
