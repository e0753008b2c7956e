/*
 * Values are not consecutive: 3, 7 and 8 are unused, so casting an arbitrary stored number may
 * give an unnamed enum value.
 */
namespace Client.Common.Models
{
    /// <summary>
    /// lx_status_nota of notaProcessoIncompleto.
    /// </summary>
    public enum StatusNotaProcessoIncompleto
    {
        Pendente = 1,
        Enviando = 2,
        Cancelado = 4,
        ProcessandoConsulta = 5,
        ProcessandoCancelamento = 6,
        Status_Erro = 9,
        CupomAguardandoProcessamento = 10,
        CupomProcessado = 11,
        RecuperaCupomObterDanfe = 12
    }
}
