// Stand-in for the FastReport report engine (not available here): the standard functions that the
// designer-made report classes pass their expression helpers on to. Spelling numbers out in words
// or letters is not part of this stand-in.
using System.Globalization;
using System.Text;

namespace FastReport.Functions
{
    public static class StdFunctions
    {
        public static int Maximum(int val1, int val2) => Math.Max(val1, val2);
        public static long Maximum(long val1, long val2) => Math.Max(val1, val2);
        public static float Maximum(float val1, float val2) => Math.Max(val1, val2);
        public static double Maximum(double val1, double val2) => Math.Max(val1, val2);
        public static decimal Maximum(decimal val1, decimal val2) => Math.Max(val1, val2);
        public static int Minimum(int val1, int val2) => Math.Min(val1, val2);
        public static long Minimum(long val1, long val2) => Math.Min(val1, val2);
        public static float Minimum(float val1, float val2) => Math.Min(val1, val2);
        public static double Minimum(double val1, double val2) => Math.Min(val1, val2);
        public static decimal Minimum(decimal val1, decimal val2) => Math.Min(val1, val2);

        public static int Asc(char c) => c;
        public static char Chr(int i) => (char)i;
        public static string Insert(string s, int startIndex, string value) => s.Insert(startIndex, value);
        public static int Length(string s) => s.Length;
        public static string LowerCase(string s) => s.ToLower();
        public static string PadLeft(string s, int totalWidth) => s.PadLeft(totalWidth);
        public static string PadLeft(string s, int totalWidth, char paddingChar) => s.PadLeft(totalWidth, paddingChar);
        public static string PadRight(string s, int totalWidth) => s.PadRight(totalWidth);
        public static string PadRight(string s, int totalWidth, char paddingChar) => s.PadRight(totalWidth, paddingChar);
        public static string Remove(string s, int startIndex) => s.Remove(startIndex);
        public static string Remove(string s, int startIndex, int count) => s.Remove(startIndex, count);
        public static string Replace(string s, string oldValue, string newValue) => s.Replace(oldValue, newValue);
        public static string Substring(string s, int startIndex) => s.Substring(startIndex);
        public static string Substring(string s, int startIndex, int length) => s.Substring(startIndex, length);
        public static string TitleCase(string s) => CultureInfo.CurrentCulture.TextInfo.ToTitleCase(s);
        public static string Trim(string s) => s.Trim();
        public static string UpperCase(string s) => s.ToUpper();

        public static DateTime AddDays(DateTime date, double value) => date.AddDays(value);
        public static DateTime AddHours(DateTime date, double value) => date.AddHours(value);
        public static DateTime AddMinutes(DateTime date, double value) => date.AddMinutes(value);
        public static DateTime AddMonths(DateTime date, int value) => date.AddMonths(value);
        public static DateTime AddSeconds(DateTime date, double value) => date.AddSeconds(value);
        public static DateTime AddYears(DateTime date, int value) => date.AddYears(value);
        public static TimeSpan DateDiff(DateTime date1, DateTime date2) => date1 - date2;
        public static DateTime DateSerial(int year, int month, int day) => new DateTime(year, month, day);
        public static int Day(DateTime date) => date.Day;
        public static string DayOfWeek(DateTime date) => CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(date.DayOfWeek);
        public static int DayOfYear(DateTime date) => date.DayOfYear;
        public static int DaysInMonth(int year, int month) => DateTime.DaysInMonth(year, month);
        public static int Hour(DateTime date) => date.Hour;
        public static int Minute(DateTime date) => date.Minute;
        public static int Month(DateTime date) => date.Month;
        public static string MonthName(int month) => CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(month);
        public static int Second(DateTime date) => date.Second;
        public static int WeekOfYear(DateTime date) => CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(date, CalendarWeekRule.FirstDay, System.DayOfWeek.Sunday);
        public static int Year(DateTime date) => date.Year;

        public static string Format(string format, params object[] args) => string.Format(format, args);
        public static string FormatCurrency(object value) => Convert.ToDecimal(value).ToString("C");
        public static string FormatCurrency(object value, int decimalDigits) => Convert.ToDecimal(value).ToString("C" + decimalDigits);
        public static string FormatDateTime(DateTime value) => value.ToString("G");
        public static string FormatDateTime(DateTime value, string format) => value.ToString(format switch
        {
            "Long Date" => "D",
            "Short Date" => "d",
            "Long Time" => "T",
            "Short Time" => "t",
            _ => "G"
        });
        public static string FormatNumber(object value) => Convert.ToDecimal(value).ToString("N");
        public static string FormatNumber(object value, int decimalDigits) => Convert.ToDecimal(value).ToString("N" + decimalDigits);
        public static string FormatPercent(object value) => Convert.ToDecimal(value).ToString("P");
        public static string FormatPercent(object value, int decimalDigits) => Convert.ToDecimal(value).ToString("P" + decimalDigits);

        public static string ToRoman(object value)
        {
            var number = Convert.ToInt32(value);
            var result = new StringBuilder();
            var values = new[] { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
            var letters = new[] { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };
            for (int i = 0; i < values.Length; i++)
                for (; number >= values[i]; number -= values[i])
                    result.Append(letters[i]);
            return result.ToString();
        }

        public static object Choose(double index, params object[] choice) =>
            index >= 1 && index <= choice.Length ? choice[(int)index - 1] : null;

        public static object IIf(bool expression, object truePart, object falsePart) => expression ? truePart : falsePart;

        public static object Switch(params object[] expressions)
        {
            for (int i = 0; i + 1 < expressions.Length; i += 2)
                if (expressions[i] is bool condition && condition)
                    return expressions[i + 1];
            return null;
        }

        /// <summary>True when the data column or parameter has no value.</summary>
        public static bool IsNull(Report report, string name) =>
            (report.Parameters.FindByName(name)?.Value ?? report.GetColumnValue(name)) == null;

        /// <summary>
        /// Every ToWords and ToLetters overload below throws NotSupportedException whatever its
        /// arguments. In FastReport these functions return the number spelled out in words or
        /// letters.
        /// </summary>
        private static string InWords() => throw new NotSupportedException("Spelling numbers out is not available in this report engine.");

        public static string ToWords(object value) => InWords();
        public static string ToWords(object value, string currencyName) => InWords();
        public static string ToWords(object value, string one, string many) => InWords();
        public static string ToWordsIn(object value) => InWords();
        public static string ToWordsIn(object value, string currencyName) => InWords();
        public static string ToWordsIn(object value, string one, string many) => InWords();
        public static string ToWordsDe(object value) => InWords();
        public static string ToWordsDe(object value, string currencyName) => InWords();
        public static string ToWordsDe(object value, string one, string many) => InWords();
        public static string ToWordsEnGb(object value) => InWords();
        public static string ToWordsEnGb(object value, string currencyName) => InWords();
        public static string ToWordsEnGb(object value, string one, string many) => InWords();
        public static string ToWordsEs(object value) => InWords();
        public static string ToWordsEs(object value, string currencyName) => InWords();
        public static string ToWordsEs(object value, string one, string many) => InWords();
        public static string ToWordsFr(object value) => InWords();
        public static string ToWordsFr(object value, string currencyName) => InWords();
        public static string ToWordsFr(object value, string one, string many) => InWords();
        public static string ToWordsNl(object value) => InWords();
        public static string ToWordsNl(object value, string currencyName) => InWords();
        public static string ToWordsNl(object value, string one, string many) => InWords();
        public static string ToWordsRu(object value) => InWords();
        public static string ToWordsRu(object value, string currencyName) => InWords();
        public static string ToWordsRu(object value, bool male, string one, string two, string many) => InWords();
        public static string ToWordsUkr(object value) => InWords();
        public static string ToWordsUkr(object value, string currencyName) => InWords();
        public static string ToWordsUkr(object value, bool male, string one, string two, string many) => InWords();
        public static string ToWordsSp(object value) => InWords();
        public static string ToWordsSp(object value, string currencyName) => InWords();
        public static string ToWordsSp(object value, string one, string many) => InWords();
        public static string ToWordsPersian(object value) => InWords();
        public static string ToWordsPersian(object value, string currencyName) => InWords();
        public static string ToWordsPersian(object value, string one, string many) => InWords();
        public static string ToWordsPl(object value) => InWords();
        public static string ToWordsPl(object value, string currencyName) => InWords();
        public static string ToWordsPl(object value, string one, string many) => InWords();
        public static string ToLetters(object value) => InWords();
        public static string ToLetters(object value, bool isUpper) => InWords();
        public static string ToLettersRu(object value) => InWords();
        public static string ToLettersRu(object value, bool isUpper) => InWords();
    }
}
