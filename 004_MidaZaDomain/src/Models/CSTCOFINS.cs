/*
 * Holds COFINS situation codes whose integer value is the code, from 1 to 99 with gaps. The second
 * block only adds aliases, so several names share one value.
 */
namespace MidaZa.Domain.Models
{
    public enum CSTCOFINS
    {
        /// <summary>
        /// There is no zero member, so default(CSTCOFINS) is 0 and matches no name.
        /// </summary>
        CSTCOFINS01 = 1,
        CSTCOFINS02 = 2,
        CSTCOFINS03 = 3,
        CSTCOFINS04 = 4,
        CSTCOFINS05 = 5,
        CSTCOFINS06 = 6,
        CSTCOFINS07 = 7,
        CSTCOFINS08 = 8,
        CSTCOFINS09 = 9,
        CSTCOFINS49 = 49,
        CSTCOFINS50 = 50,
        CSTCOFINS51 = 51,
        CSTCOFINS52 = 52,
        CSTCOFINS53 = 53,
        CSTCOFINS54 = 54,
        CSTCOFINS55 = 55,
        CSTCOFINS56 = 56,
        CSTCOFINS60 = 60,
        CSTCOFINS61 = 61,
        CSTCOFINS62 = 62,
        CSTCOFINS63 = 63,
        CSTCOFINS64 = 64,
        CSTCOFINS65 = 65,
        CSTCOFINS66 = 66,
        CSTCOFINS67 = 67,
        CSTCOFINS70 = 70,
        CSTCOFINS71 = 71,
        CSTCOFINS72 = 72,
        CSTCOFINS73 = 73,
        CSTCOFINS74 = 74,
        CSTCOFINS75 = 75,
        CSTCOFINS98 = 98,
        CSTCOFINS99 = 99,

        /// <summary>
        /// Names of the same codes after the meaning of the code and after the XML group it goes
        /// to (COFINSAliq, COFINSQtde, COFINSNT, COFINSSN, COFINSOutr).
        /// </summary>
        AliquotaBasica = CSTCOFINS01,
        OperacaoTributavelComAliquotaDiferenciada = CSTCOFINS02,
        QuantidadeBase = CSTCOFINS03,
        OperacaoSuspensivaObrigacaoLegal = CSTCOFINS04,
        OperacaoSuspensivaDecisaoJudicial = CSTCOFINS05,
        OperacaoAliquotaZero = CSTCOFINS06,
        OperacaoIsenta = CSTCOFINS07,
        OperacaoSemIncidencia = CSTCOFINS08,
        OperacaoSuspensivaImunidadeOUIsencao = CSTCOFINS09,
        /// <summary>
        /// Group aliases repeat values; for example COFINSAliq01, AliquotaBasica and CSTCOFINS01
        /// are all 1, so comparing by value treats them as the same code.
        /// </summary>
        COFINSAliq01 = CSTCOFINS01,
        COFINSAliq02 = CSTCOFINS02,
        /// <summary>
        /// Code 5 sits under the COFINSAliq aliases with 1 and 2, while its meaning name is
        /// OperacaoSuspensivaDecisaoJudicial.
        /// </summary>
        COFINSAliq05 = CSTCOFINS05,
        COFINSQtde03 = CSTCOFINS03,
        COFINSNT04 = CSTCOFINS04,
        COFINSNT06 = CSTCOFINS06,
        COFINSNT07 = CSTCOFINS07,
        COFINSNT08 = CSTCOFINS08,
        COFINSNT09 = CSTCOFINS09,
        COFINSSN49 = CSTCOFINS49,
        /// <summary>
        /// Only 1 to 9, 49 and 99 have aliases; codes 50 to 75 and 98 have only their CSTCOFINS
        /// name.
        /// </summary>
        COFINSOutr99 = CSTCOFINS99
    }
}
