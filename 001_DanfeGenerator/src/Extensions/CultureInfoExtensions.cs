/*
 * Supplies the pt-BR culture used for date parsing and as the default thread culture.
 */
using System.Globalization;

namespace DanfeGenerator.Extensions
{
    public static class CultureInfoExtensions
    {
        public static CultureInfo GetCultureInfo() => CultureInfo.GetCultureInfo("pt-BR");
    }
}
