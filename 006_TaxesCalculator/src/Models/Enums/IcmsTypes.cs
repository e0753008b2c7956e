/*
 * Each member's integer value equals the number in its name, so CST00 is 0 and CST90 is 90.
 */
namespace TaxesCalculator.Models.Enums
{
    public enum IcmsTypes
    {
        /// <summary>
        /// Casting an unlisted integer such as 1 gives an unnamed value, not an error.
        /// </summary>
        CST00 = 0,
        CST02 = 2,
        CST03 = 3,
        CST05 = 5,
        CST10 = 10,
        CST15 = 15,
        CST20 = 20,
        CST30 = 30,
        CST40 = 40,
        CST41 = 41,
        CST50 = 50,
        CST51 = 51,
        CST53 = 53,
        CST60 = 60,
        CST61 = 61,
        CST70 = 70,
        CST90 = 90
    }
}
