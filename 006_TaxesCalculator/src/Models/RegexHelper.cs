/*
 * Shares one compiled regex that matches whole-word identifiers; TaxStrategy uses it to find the
 * parameters of an expression.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;

namespace TaxesCalculator.Models;

[ExcludeFromCodeCoverage]
public static class RegexHelper
{
    public static Regex IdentifiersRegex => _identifiersRegex;

    private static readonly Regex _identifiersRegex = new Regex(@"\b[a-zA-Z_][a-zA-Z0-9_]*\b", RegexOptions.Compiled);
}
