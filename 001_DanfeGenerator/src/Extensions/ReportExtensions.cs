/*
 * Helpers over FastReport reports: a parameter lookup that fails loudly instead of returning null,
 * reading a data column as text, and adjusting text objects when running on Linux.
 */
using DanfeGenerator.FastReport;
using DanfeGenerator.Models;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace DanfeGenerator.Extensions
{
    public static class ReportExtensions
    {
        /// <summary>
        /// Throws InvalidOperationException when the name is absent, so callers can use the result
        /// without a null check.
        /// </summary>
        public static global::FastReport.Data.Parameter GetParameterByName(this global::FastReport.Report report, string parameterName)
        {
            var parameter = report.Report.Parameters.FindByName(parameterName);
            if (parameter == null)
            {
                throw new InvalidOperationException($"Parâmetro ({parameterName}) não encontrado no relatório!");
            }

            return parameter;
        }

        public static string GetValueStringFrom(this global::FastReport.Report report, string table, string column)
        {
            // The column is addressed as "Table.Column"; a null value yields null rather than an
            // empty string.
            var value = report.Report.GetColumnValue($"{table}.{column}");
            return value?.ToString();
        }

        [ExcludeFromCodeCoverage]
        public static global::FastReport.Report TextFormatForLinux(this global::FastReport.Report report)
        {
            if(!RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                return report;
            }

            // On Linux each TextObject gets a disabled outline and a bold font of the same family
            // and size; the report itself is returned so calls can be chained.
            var outLine = new global::FastReport.TextOutline { Enabled = false };
            foreach (var item in report.AllObjects)
            {
                var textObj = item as global::FastReport.TextObject;
                if (textObj != null)
                {
                    textObj.TextOutline = outLine;
                    var font = textObj.Font;
                    textObj.Font = new System.Drawing.Font(font.FontFamily, font.Size, System.Drawing.FontStyle.Bold);
                }
            }

            return report;
        }
    }
}
