/*
 * Holds PIS situation codes with integer value equal to the code. Members and aliases mirror
 * CSTCOFINS value for value, so a PIS code and a COFINS code with the same number share one
 * integer.
 */
namespace MidaZa.Domain.Models
{
    public enum CSTPIS
    {
        /// <summary>
        /// Starts at 1, so default(CSTPIS) is 0 and matches no member.
        /// </summary>
        CSTPIS01 = 1,
        CSTPIS02 = 2,
        CSTPIS03 = 3,
        CSTPIS04 = 4,
        CSTPIS05 = 5,
        CSTPIS06 = 6,
        CSTPIS07 = 7,
        CSTPIS08 = 8,
        CSTPIS09 = 9,
        CSTPIS49 = 49,
        CSTPIS50 = 50,
        CSTPIS51 = 51,
        CSTPIS52 = 52,
        CSTPIS53 = 53,
        CSTPIS54 = 54,
        CSTPIS55 = 55,
        CSTPIS56 = 56,
        CSTPIS60 = 60,
        CSTPIS61 = 61,
        CSTPIS62 = 62,
        CSTPIS63 = 63,
        CSTPIS64 = 64,
        CSTPIS65 = 65,
        CSTPIS66 = 66,
        CSTPIS67 = 67,
        CSTPIS70 = 70,
        CSTPIS71 = 71,
        CSTPIS72 = 72,
        CSTPIS73 = 73,
        CSTPIS74 = 74,
        CSTPIS75 = 75,
        CSTPIS98 = 98,
        CSTPIS99 = 99,

        /// <summary>
        /// Names of the same codes after the meaning of the code and after the XML group it goes
        /// to (PISAliq, PISQtde, PISNT, PISSN, PISOutr).
        /// </summary>
        AliquotaBasica = CSTPIS01,
        OperacaoTributavelComAliquotaDiferenciada = CSTPIS02,
        QuantidadeBase = CSTPIS03,
        OperacaoSuspensivaObrigacaoLegal = CSTPIS04,
        OperacaoSuspensivaDecisaoJudicial = CSTPIS05,
        OperacaoAliquotaZero = CSTPIS06,
        OperacaoIsenta = CSTPIS07,
        OperacaoSemIncidencia = CSTPIS08,
        OperacaoSuspensivaImunidadeOUIsencao = CSTPIS09,
        /// <summary>
        /// Group aliases cover PISAliq for 1, 2 and 5, PISQtde for 3, PISNT for 4 and 6 to 9, PISSN
        /// for 49 and PISOutr for 99. Codes 50 to 75 and 98 have only their CSTPIS name.
        /// </summary>
        PISAliq01 = CSTPIS01,
        PISAliq02 = CSTPIS02,
        PISAliq05 = CSTPIS05,
        PISQtde03 = CSTPIS03,
        PISNT04 = CSTPIS04,
        PISNT06 = CSTPIS06,
        PISNT07 = CSTPIS07,
        PISNT08 = CSTPIS08,
        PISNT09 = CSTPIS09,
        PISSN49 = CSTPIS49,
        PISOutr99 = CSTPIS99
    }
}
