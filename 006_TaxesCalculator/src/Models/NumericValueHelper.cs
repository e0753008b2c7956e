/*
 * Converts loosely typed values to rounded decimal, double or float without throwing. Null,
 * DBNull, or any value Convert rejects falls back to the rounded default, so the strategies store
 * a null tax amount as 0.
 */
namespace TaxesCalculator.Models;

public static class NumericValueHelper
{
    /// <summary>
    /// Math.Round rounds midpoints to even, so at two places 2.345m becomes 2.34 and 2.355m becomes
    /// 2.36.
    /// </summary>
    public static decimal ToDecimal(object value = null, int decimalPlaces = 2, decimal defaultValue = 0M)
    {
        if (value == null || value == DBNull.Value)
            return Math.Round(defaultValue, decimalPlaces);

        try
        {
            return Math.Round(Convert.ToDecimal(value), decimalPlaces);
        }
        catch
        {
            return Math.Round(defaultValue, decimalPlaces);
        }
    }

    public static double ToDouble(object value = null, int decimalPlaces = 2, double defaultValue = 0D)
    {
        if (value == null || value == DBNull.Value)
            return Math.Round(defaultValue, decimalPlaces);

        try
        {
            return Math.Round(Convert.ToDouble(value), decimalPlaces);
        }
        catch
        {
            return Math.Round(defaultValue, decimalPlaces);
        }
    }

    /// <summary>
    /// Rounding is done in double and then cast to float, so the result is the nearest float to the
    /// rounded value.
    /// </summary>
    public static float ToFloat(object value = null, int decimalPlaces = 2, float defaultValue = 0F)
    {
        if (value == null || value == DBNull.Value)
            return (float)Math.Round(defaultValue, decimalPlaces);

        try
        {
            return (float)Math.Round(Convert.ToSingle(value), decimalPlaces);
        }
        catch
        {
            return (float)Math.Round(defaultValue, decimalPlaces);
        }
    }
}
