/*
 * Holds ICMS situation codes whose integer value is the code itself: two-digit CST values and
 * three-digit CSOSN values, so a cast yields the number. The alias block gives layout names to the
 * same values, so several names compare equal.
 */
namespace MidaZa.Domain.Models
{
    public enum CST : int
    {
        /// <summary>
        /// Kept negative so it can't collide with any named code, since every other member is 0 or
        /// more.
        /// </summary>
        CSTNull = -1,
        CST10 = 10,
        /// <summary>
        /// Zero is also default(CST), so an unset field reads as CST00, not CSTNull.
        /// </summary>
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
        /// <summary>
        /// CSOSN values start at 101, above every CST value, so a value over 100 marks a CSOSN
        /// code.
        /// </summary>
        CSOSN101 = 101,
        CSOSN102 = 102,
        CSOSN103 = 103,
        CSOSN201 = 201,
        CSOSN202 = 202,
        CSOSN203 = 203,
        CSOSN300 = 300,
        CSOSN400 = 400,
        CSOSN500 = 500,
        CSOSN900 = 900,

        /// <summary>
        /// Names of the same codes as the NF-e layout (ICMS groups) and the CF-e layout (ICMSSNxx)
        /// call them.
        /// </summary>
        Tributado = CST00,
        Substituicao = CST02,
        TributadoComST = CST10,
        CobradoAnteriormentePorST = CST15,
        TributadoPorReducao = CST20,
        TributadoPorReducaoComST = CST30,
        Isenta = CST40,
        NaoTributada = CST41,
        Suspensao = CST50,
        PartilhaDoIcmsEntreUfs = CST51,
        ICMSSTRetidoAnteriormente = CST53,
        ICMSSTCobradoAnteriormente = CST60,
        Estrangeira = CST61,
        TributadoPorReducaoComIcmsCobradoST = CST70,
        OutrasOperacoes = CST90,
        TributadaIntegralmente = CSOSN101,
        Isenta102 = CSOSN102,
        NaoTributada103 = CSOSN103,
        ComPermissao = CSOSN201,
        ComPermissao2 = CSOSN202,
        ComPermissao3 = CSOSN203,
        ImunesCF300 = CSOSN300,
        SuspensaoCF400 = CSOSN400,
        ComContraresho = CSOSN500,
        Outros = CSOSN900,
        /// <summary>
        /// ICMSSN aliases reuse existing values; for example ICMSSN20 is 20 and ICMSSN102 is 102,
        /// so parsing either name gives the same number as CST20 or CSOSN102.
        /// </summary>
        ICMSSN00 = CST00,
        ICMSSN20 = CST20,
        ICMSSN40 = CST40,
        ICMSSN41 = CST41,
        ICMSSN50 = CST50,
        ICMSSN60 = CST60,
        ICMSSN90 = CST90,
        ICMSSN102 = CSOSN102,
        ICMSSN300 = CSOSN300,
        ICMSSN400 = CSOSN400,
        ICMSSN500 = CSOSN500,
        ICMSSN900 = CSOSN900
    }
}
