/*
 * Lists actions for the state web services, each marked with a SefazWsdlOperation attribute whose
 * text names the operation. The integer values are identifiers with gaps: 5, 8, 12 to 19 and
 * others have no member, so the enum can't be walked as a dense range.
 */
namespace MidaZa.Domain.Models
{
    public enum SefazAction : int
    {
        /// <summary>
        /// None and QrCode are the only members whose attribute has no argument.
        /// </summary>
        [SefazWsdlOperation]
        None = 0,

        [SefazWsdlOperation("Autorizacao")]
        Autorizacao = 1,

        /// <summary>
        /// The attribute text differs from the member name here: ToString gives ConsultaRecepcao
        /// while the attribute gives RetAutorizacao.
        /// </summary>
        [SefazWsdlOperation("RetAutorizacao")]
        ConsultaRecepcao = 2,

        [SefazWsdlOperation("ContingenciaDPEC")]
        ContingenciaDPEC = 3,

        /// <summary>
        /// Carries the same operation text as member 1, so a reverse lookup from text to member
        /// doesn't give a single answer.
        /// </summary>
        [SefazWsdlOperation("Autorizacao")]
        ContingenciaOffLineEnvio = 4,

        /// <summary>
        /// The cancellation event carries RecepcaoEvento rather than its own name.
        /// </summary>
        [SefazWsdlOperation("RecepcaoEvento")]
        EventosCancelamento = 6,

        [SefazWsdlOperation("EventosCartaDeCorrecao")]
        EventosCartaDeCorrecao = 7,

        /// <summary>
        /// ConsultaNotaSite carries ConsultaProtocolo.
        /// </summary>
        [SefazWsdlOperation("ConsultaProtocolo")]
        ConsultaNotaSite = 9,

        [SefazWsdlOperation("Inutilizacao")]
        Inutilizacao = 10,

        [SefazWsdlOperation("ContingenciaOffLineConsulta")]
        ContingenciaOffLineConsulta = 11,

        [SefazWsdlOperation("EventosManifestacaoDoDestinatarioConfirmacao")]
        EventosManifestacaoDoDestinatarioConfirmacao = 20,

        [SefazWsdlOperation("EventosManifestacaoDoDestinatarioCiencia")]
        EventosManifestacaoDoDestinatarioCiencia = 21,

        [SefazWsdlOperation("EventosManifestacaoDoDestinatarioDesconhecimento")]
        EventosManifestacaoDoDestinatarioDesconhecimento = 22,

        [SefazWsdlOperation("EventosManifestacaoDoDestinatarioNaoRealizada")]
        EventosManifestacaoDoDestinatarioNaoRealizada = 23,

        [SefazWsdlOperation("ConsultaDadosCadastrais")]
        ConsultaDadosCadastrais = 24,

        [SefazWsdlOperation("EventosContingenciaEPEC")]
        EventosContingenciaEPEC = 30,

        [SefazWsdlOperation("EventosPedidoProrrogacaoPrimeiroPrazo")]
        EventosPedidoProrrogacaoPrimeiroPrazo = 31,

        [SefazWsdlOperation("EventosPedidoProrrogacaoSegundoPrazo")]
        EventosPedidoProrrogacaoSegundoPrazo = 32,

        [SefazWsdlOperation("EventosCancelamentoPedidoProrrogacaoPrimeiroPrazo")]
        EventosCancelamentoPedidoProrrogacaoPrimeiroPrazo = 33,

        [SefazWsdlOperation("EventosCancelamentoPedidoProrrogacaoSegundoPrazo")]
        EventosCancelamentoPedidoProrrogacaoSegundoPrazo = 34,

        [SefazWsdlOperation("ConsultaManifestacaoDFe")]
        ConsultaManifestacaoDFe = 36,

        [SefazWsdlOperation("EFDReinf")]
        EFDReinf = 37,

        /// <summary>
        /// The value 48 equals TipoProduto.ConsultaGtin.
        /// </summary>
        [SefazWsdlOperation("ConsultaGtin")]
        ConsultaGtin = 48,

        /// <summary>
        /// Values 100 to 103 form a separate block for file transmission, processing query,
        /// pending-items query and file cancellation.
        /// </summary>
        [SefazWsdlOperation("TransmissaoArquivo")]
        TransmissaoArquivo = 100,

        [SefazWsdlOperation("ConsultaProcessamentoArquivo")]
        ConsultaProcessamentoArquivo = 101,

        [SefazWsdlOperation("ConsultaPendenciasContribuinte")]
        ConsultaPendenciasContribuinte = 102,

        [SefazWsdlOperation("CancelarArquivo")]
        CancelarArquivo = 103,

        /// <summary>
        /// The state's QR-code (DANFE query) address; a URL, not a web service operation.
        /// </summary>
        [SefazWsdlOperation]
        QrCode = 104
    }
}
