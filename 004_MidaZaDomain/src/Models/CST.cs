namespace MidaZa.Domain.Models
{
    /// <summary>
    /// ICMS tax situation codes; values above 100 are CSOSN codes used under the Simples Nacional
    /// regime.
    /// </summary>
    public enum CST : int
    {
        /// <summary>
        /// Minus one stands for "no code", because 0 is the real code CST00.
        /// </summary>
        CSTNull = -1,
        CST10 = 10,
        CST00 = 0,
        CST02 = 2,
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
        CST90 = 90,
        CSOSN101 = 101,
        CSOSN102 = 102,
        CSOSN103 = 103,
        CSOSN201 = 201,
        CSOSN202 = 202,
        CSOSN203 = 203,
        CSOSN300 = 300,
        CSOSN400 = 400,
        CSOSN500 = 500,
        CSOSN900 = 900
    }
}
