namespace TaxesCalculator.Models;

/// <summary>
/// Rounds like NumericValueHelper.ToDouble; a null value gives 0.
/// </summary>
public static class NumericExtensions
{
    public static double ToDouble(this double value, int decimalPlaces = 2) =>
        NumericValueHelper.ToDouble(value, decimalPlaces);

    public static double ToDouble(this double? value, int decimalPlaces = 2) =>
        NumericValueHelper.ToDouble(value, decimalPlaces);

    public static double ToDouble(this int value, int decimalPlaces = 2) =>
        NumericValueHelper.ToDouble(value, decimalPlaces);
}
