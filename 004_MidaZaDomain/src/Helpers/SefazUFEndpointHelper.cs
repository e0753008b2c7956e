/*
 * Maps a state to its SEFAZ endpoint name and a numeric UF code to UfCode, including a code read
 * from the cUF element of an XML document.
 */
#region using

using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using MidaZa.Domain.Extensions;
using MidaZa.Domain.Models;

#endregion

namespace MidaZa.Domain.Helpers
{
    public static class SefazUfEndpointHelper
    {
        #region Fields

        /// <summary>
        /// Lower-case codes of the states that keep their own endpoint name; every other state maps
        /// to "svrs".
        /// </summary>
        private static readonly IEnumerable<string> customSefazEndpointsUFCodes = new[] { "am", "ce", "go", "mg", "ms", "mt", "pr", "rs", "sp" };

        #endregion

        #region Method

        public static string GetSefazUf(UfCode uf) => GetSefazUf(uf.ToString());

        /// <summary>
        /// The input is lower-cased before the lookup, so "SP" gives "sp" and "BA" gives "svrs"; uf
        /// must not be null.
        /// </summary>
        public static string GetSefazUf(string uf) => customSefazEndpointsUFCodes.Contains(uf.ToLower()) ? uf.ToString().ToLower() : "svrs";

        /// <summary>
        /// Non-numeric text or a number not defined in UfCode falls back to UfCode.AN, so "abc"
        /// gives AN.
        /// </summary>
        public static UfCode GetSefazUFByCode(string codeUF) => int.TryParse(codeUF, out var result) && System.Enum.IsDefined(typeof(UfCode), result)
            ? (UfCode)result
            : UfCode.AN;

        public static UfCode GetUfCodeByXml(XDocument xml)
        {
            var codeUF = xml.GetFirstElementByName("cUF").Value;
            return GetSefazUFByCode(codeUF);
        }

        #endregion
    }
}
