/*
 * String helpers that turn raw document values into display text: CNPJ, CPF, CEP and phone masks,
 * quantities, decimals and date-times, plus removal of stray ampersands. Parsing throws on
 * malformed input rather than falling back, and only ToString and FormatToDateTimeString check for
 * empty input first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace DanfeGenerator.Extensions
{
    public static class StringExtensions
    {
        public static string FormatCNPJ(this string value)
        {
            // Each 9 in the mask is a digit slot that Set fills from the input, so
            // "12345678000190" displays as "12.345.678/0001-90".
            var maskedTextProvider = new MaskedTextProvider(@"99\.999\.999/9999-99");
            maskedTextProvider.Set(value);
            return maskedTextProvider.ToDisplayString();
        }

        public static string FormatQuantity(this string value)
        {
            // The dot becomes a comma before parsing with the current culture, so under pt-BR
            // "2.500" reads as 2.5.
            value = value.Replace(".", ",");
            var decimalValue = decimal.Parse(value);
            // Whole numbers print without decimals ("3.000" gives "3"); others use n2 ("2.500"
            // gives "2,50" in pt-BR). ToInt32 throws OverflowException outside the int range.
            var valueMod = decimalValue % 1;

            return valueMod == 0
                ? decimal.ToInt32(decimalValue).ToString()
                : decimalValue.ToString("n2");
        }

        public static string FormatToDateTimeString(this string value)
        {
            // Null or empty input returns empty; otherwise the text is parsed with pt-BR rules and
            // printed day first with 24-hour time in the parsed offset.
            return string.IsNullOrEmpty(value)
                ? string.Empty
                : DateTimeOffset.Parse(value, CultureInfoExtensions.GetCultureInfo()).ToString("dd/MM/yyyy HH:mm:ss");
        }

        public static string RemoveHtmlSpecialEntities(this string value)
        {
            // Removes bare ampersands but keeps the listed entities: each entity first loses its
            // &, every remaining & is deleted, then the entities get their & back. Example: "A & B
            // &amp; C" becomes "A & B amp; C", then "A  B amp; C", then "A  B &amp; C".
            var result = value;
            var specialEntities = new List<string>
            {
                "&quot;", "&amp;", "&lt;", "&gt;", "&OElig;", "&oelig;", "&Scaron;", "&scaron;", "&Yuml;",
                "&circ;", "&tilde;", "&ensp;", "&emsp;", "&thinsp;", "&zwnj;", "&zwj;", "&lrm;", "&rlm;", "&ndash;",
                "&mdash;", "&lsquo;", "&rsquo;", "&sbquo;", "&ldquo;", "&rdquo;", "&bdquo;", "&dagger;", "&Dagger;",
                "&permil;", "&lsaquo;", "&rsaquo;", "&euro;", "{", "}"
            };

            foreach(var entity in specialEntities)
            {
                result = result.Replace(entity, entity.Replace("&", ""));
            }
            result = result.Replace("&", "");
            foreach (var entity in specialEntities)
            {
                if (!entity.Contains("&"))
                    continue;
                result = result.Replace(entity.Replace("&", ""), entity);
            }
            result = result.Replace(">=", ">");

            return result;
        }

        public static string ToString(this string str, string format)
        {
            // Null, empty or whitespace input returns empty for every format, and an unknown
            // format name also returns empty.
            if (string.IsNullOrWhiteSpace(str))
                return string.Empty;

            switch (format)
            {
                case "CNPJ":
                    // The numeric masks go through Int64, so the 0 placeholders restore leading
                    // zeros ("1222333000181" gives "01.222.333/0001-81"), and non-digit input
                    // throws.
                    return string.Format(@"{0:00\.000\.000\/0000\-00}", Convert.ToInt64(str));
                case "CPF":
                    return string.Format(@"{0:000\.000\.000\-00}", Convert.ToInt64(str));
                case "CEP":
                    return string.Format(@"{0:00000\-000}", Convert.ToInt64(str));
                case "Dec":
                    // Dec and Dec3 parse with the current culture and print two or three decimals
                    // with group separators.
                    return Convert.ToDecimal(str).ToString("n2");
                case "Dec3":
                    return Convert.ToDecimal(str).ToString("n3");
                case "ClearMask":
                    return str.Replace(".", "").Replace(",", "").Replace(@"/", "").Replace(@"-", "").Replace("_", "").Replace(" ", "");
                case "Fone":
                    // The mask is chosen by length: under 9 digits uses # slots, so leading zeros
                    // vanish; 9 gives a five-four split; 10 and 11 add a two-digit area code, e.g.
                    // "1123456789" gives "(11) 2345-6789". Longer input is returned unchanged.
                    if (str.Length < 9)
                        return string.Format(@"{0:####\-####}", Convert.ToInt64(str));
                    else if (str.Length.Equals(9))
                        return string.Format(@"{0:#####\-####}", Convert.ToInt64(str));
                    else if (str.Length.Equals(10))
                        return string.Format(@"{0:\(00\) 0000\-0000}", Convert.ToInt64(str));
                    else if (str.Length.Equals(11))
                        return string.Format(@"{0:\(00\) 00000\-0000}", Convert.ToInt64(str));
                    else
                        return str;
                default:
                    return string.Empty;
            }
        }
    }
}
