/*
 * Shared constants and CST code lists. TaxIcmsStStrategy zeroes the ICMS ST base and value for any
 * item whose CST_CSOSN is in IcmsStCstSN, matched exactly and case-sensitively through Contains.
 */
namespace TaxesCalculator.Models;

public static class Consts
{
    public const string CSTDefault = "99";
    public const int DigitsRound = 2;
    public const int Hundred = 100;
    public const int Zero = 0;

    public static readonly string[] IcmsCstSN = ["101", "102", "201", "202", "203", "300", "400", "500"];
    public static readonly string[] IcmsEfetCstSN = ["101", "102", "201", "202", "203", "300", "400", "900"];
    public static readonly string[] IcmsFcpStCstSN = ["101", "102", "300", "400", "500"];
    public static readonly string[] IcmsStCstSN = ["101", "102", "300", "400", "500"];
}
