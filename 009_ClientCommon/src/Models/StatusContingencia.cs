namespace Client.Common.Models
{
    /// <summary>
    /// Lx_status of the rows waiting in autorizacoesPendentes: 1-4 the note, 11-14 its
    /// cancellation, 21-24 its inutilization; the Contingencia_ names are the same values seen from
    /// the contingency send. The last ones are statuses of the SAT, Integrador and SAP rows.
    /// </summary>
    public enum StatusContingencia
    {
        Pendente = 1,
        Enviando = 2,
        Encaminhado = 3,
        Cancelado = 4,
        Contingencia_Nota_Pendente = 1,
        Contingencia_Nota_Enviando = 2,
        Contingencia_Nota_Enviado = 3,
        Contingencia_Nota_Cancelado = 4,
        Contingencia_Nota_Nao_Enviada = 5,
        PendenteCancelamento = 11,
        EnviandoCancelamento = 12,
        Contingencia_Cancelamento_Pendente = 11,
        Contingencia_Cancelamento_Enviando = 12,
        Contingencia_Cancelamento_Enviado = 13,
        Contingencia_Cancelamento_Nao_Enviado = 15,
        PendenteInutilizacao = 21,
        EnviandoInutilizacao = 22,
        Contingencia_Inutilizacao_Pendente = 21,
        Contingencia_Inutilizacao_Enviando = 22,
        Contingencia_Inutilizacao_Enviada = 23,
        Contingencia_Inutilizacao_Nao_Enviada = 25,
        AUTORIZADO_CONTINGENCIA_SAT = 31,
        CANCELAMENTO_SAT = 32,
        AExecutar = 33,
        EnviandoManual = 34,
        Processado_COM_ERRO = 35,
        Processando = 41,
        Terminado = 42,
        Concluido = 43,
        Emitido = 51,
        AutorizadoIntegrador = 52,
        AutorizadoValidadorFiscal = 53
    }
}
