namespace MidaZa.Domain.Models
{
    /// <summary>
    /// Internal invoice status; the gaps between the numbers are part of the stored values, so
    /// existing numbers must not change.
    /// </summary>
    public enum StatusNota : int
    {
        None = 0,
        AguardandoAutorizacao = 1,
        Autorizado = 2,
        Rejeitado = 3,
        Cancelamento = 4,
        Inutilizado = 5,
        Denegado = 6,
        Recebida = 7,
        /// <summary>
        /// Two sets of contingency and incomplete-process states exist: 8 to 10 and 25 to 28.
        /// </summary>
        EnviarParaContingenciaBelvitia = 8,
        AguardandoRetornoContingencia = 9,
        ProcessoIncompletoBelviTia = 10,
        InutilizacaoReprovada = 11,
        AguardandoInutilizacao = 12,

        /// <summary>
        /// SAT (CF-e) states, split by whether the tax authority has confirmed them.
        /// </summary>
        AutorizadoSat = 17,
        AutorizadoSatSefaz = 18,
        CanceladoSat = 19,
        CanceladoSatSefaz = 20,
        EnviarParaContingencia = 25,
        ProcessoIncompleto = 26,
        CancelamentoRejeitado = 27,
        InutilizacaoProcessoIncompleto = 28,

        /// <summary>
        /// Validation failures, kept in the 90s apart from the statuses returned by the tax
        /// authority.
        /// </summary>
        ClientValidacao = 98,
        EvoValidacao = 99,

        /// <summary>
        /// Steps served by the XML builders (authorization, cancellation, voiding, contingency of
        /// NFC-e/NF-e and CF-e) and the schema error the authority answers with; no fiscal code
        /// exists for them, so they take a block of their own.
        /// </summary>
        ENVIAR_AUTORIZADO_NFCE = 60,
        ENVIAR_CANCELAR_NFCE = 61,
        ENVIAR_AUTORIZADO_CFE = 62,
        ENVIAR_CANCELAR_CFE = 63,
        CancelamentoAguardandoEnvio = 64,
        CancelamentoCfeEnviado = 65,
        CancelamentoCfeEventoEnviado = 66,
        EmissaoContingencia = 67,
        Inutilizacao = 68,
        ErroValidacaoEsquema = 69,

        /// <summary>
        /// Statuses the storage bucket map keeps apart from Autorizado and Cancelamento;
        /// CanceladaNFCe carries the code of a registered cancellation event (135).
        /// </summary>
        AutorizadaComRejeicao = 13,
        CanceladaNFCe = 135
    }
}
