/*
 * Converts a decimal string to double, accepting comma-decimal text (optionally with dot-separated
 * groups before the comma) or plain dot-decimal text. The comma form is tested first; anything
 * else throws JsonException.
 */
using MidaZa.Common.Helpers; 

using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Text.Json;

namespace MidaZa.Common.Serialization.Json
{
    public class DoubleOperations
    {
        private readonly Regex _regexEnUs = new Regex
            (@"(^-?[0-9]+$)|(^-?[0-9]+\.[0-9]+$)", RegexOptions.None, RegexTimeout);
        private readonly Regex _regexPtBr = new Regex
           (@"(^-?[0-9]+\,[0-9]+$)|(((^-?[0-9]+(\.([0-9]+))+))\,[0-9]+$)", RegexOptions.None, RegexTimeout);

        /// <summary>
        /// Both patterns abort matching after 100 ms with RegexMatchTimeoutException.
        /// </summary>
        private static readonly TimeSpan RegexTimeout = TimeSpan.FromMilliseconds(100);
        public double TryConvertStringToDouble(string stringValue)
        {
            // "1.234,56" and "12,5" take this branch. "-3.75" and "1.234" fail it and match the
            // dot-decimal pattern. "1e5" and "" match neither and throw.
            if (_regexPtBr.IsMatch(stringValue))
            {
                Double.TryParse(stringValue, NumberStyles.Number, FormatProviders.GetDoubleNumberFormatInfoPtBr(), out double resultPtBr);
                return resultPtBr;
            }
            if (_regexEnUs.IsMatch(stringValue))
            {
                Double.TryParse(stringValue, NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign, FormatProviders.GetDoubleNumberFormatInfoEnUs(), out double result);
                return result;
            }
            throw new JsonException(string.Format("Valor: {0}. Formato não suportado em {1} .", stringValue, GetType()));
        }
    }
}
