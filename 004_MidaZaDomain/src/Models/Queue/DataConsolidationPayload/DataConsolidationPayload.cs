/*
 * Defines the object graph of a consolidated note. DadosNota carries a note as a dynamic value
 * together with a Tipo number and the origin ids it inherits from IntegracaoBase. NotaBase and its
 * children all take an int Id from EntityIdentity. Each NotaBase owns collections of events,
 * correction letters, batches and reconciliations, and each batch owns movements, which in turn
 * own email records. The constructors of NotaBase, NotaLote and NotaLoteMov create every one of
 * their collections as an empty List, so a freshly built graph can be filled with Add without null
 * checks. Timestamps here are DateTimeOffset, unlike the DateTime values in the external Nota.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.Queue.DataConsolidationPayload
{
    [ExcludeFromCodeCoverage]
    public class DadosNota : IntegracaoBase
    {
        /// <summary>
        /// Declared dynamic, so its shape is not checked at compile time. NfceFixerMetadata passes
        /// a DadosNota as its consolidation payload.
        /// </summary>
        public dynamic Nota { get; set; }

        public int Tipo { get; set; }
    }

    [ExcludeFromCodeCoverage]
    public abstract class EntityIdentity
    {
        public int Id { get; set; }
    }

    [ExcludeFromCodeCoverage]
    public class IntegracaoBase
    {
        /// <summary>
        /// Two forms of origin id sit side by side. The int defaults to 0 and the Guid to null when
        /// they are not set.
        /// </summary>
        public int IdOrigem { get; set; }

        public Guid? IdOrigemGuid { get; set; }

        public string IdPDE { get; set; }
    }

    [ExcludeFromCodeCoverage]
    public class NotaBase : EntityIdentity
    {
        public string ChaveAcessoMid { get; set; }

        public string ChaveAcessoRecebida { get; set; }

        public string CNPJ_CPF { get; set; }

        public string CNPJEmissorEntrada { get; set; }

        public string CodStatus { get; set; }

        public DateTimeOffset? ConsultaExterna { get; set; }

        public DateTimeOffset? DataHoraAutorizacao { get; set; }

        public DateTimeOffset? DataHoraCancelamento { get; set; }

        public DateTimeOffset? DataHoraContingencia { get; set; }

        public DateTimeOffset? DataHoraDenegada { get; set; }

        public DateTimeOffset? DataHoraExportXmlS3 { get; set; }

        public DateTimeOffset? DataHoraInutilizacao { get; set; }

        /// <summary>
        /// Not nullable, like Emissao below, so an unset value reads as DateTimeOffset.MinValue
        /// while the other timestamps read as null.
        /// </summary>
        public DateTimeOffset DataHoraRecepcao { get; set; }

        public DateTimeOffset? DataHoraRetorno { get; set; }

        public DateTimeOffset? DataIntegracao { get; set; }

        public string DescrStatus { get; set; }

        /// <summary>
        /// The DtHoraRec and DtHoraRet fields come in pairs for each event kind: authorization,
        /// cancellation, client, denial and invalidation. Each one is nullable and independent of
        /// the others.
        /// </summary>
        public DateTimeOffset? DtHoraRecAutoriza { get; set; }

        public DateTimeOffset? DtHoraRecCancela { get; set; }

        public DateTimeOffset? DtHoraRecClient { get; set; }

        public DateTimeOffset? DtHoraRecDenegada { get; set; }

        public DateTimeOffset? DtHoraRecInutiliza { get; set; }

        public DateTimeOffset? DtHoraRetAutoriza { get; set; }

        public DateTimeOffset? DtHoraRetCancela { get; set; }

        public DateTimeOffset? DtHoraRetClient { get; set; }

        public DateTimeOffset? DtHoraRetDenegada { get; set; }

        public DateTimeOffset? DtHoraRetInutiliza { get; set; }

        public string Email { get; set; }

        public DateTimeOffset Emissao { get; set; }

        public byte HubFiscal { get; set; }

        public int IdProduto { get; set; }

        public bool IndicaCancelada { get; set; }

        public string JustificaContingencia { get; set; }

        public MensagemInteresseSefaz MensagemInteresse { get; set; }

        public string Modelo { get; set; }

        /// <summary>
        /// Creates all four child collections up front so callers can add items right away. A later
        /// setter can still replace any of them with null.
        /// </summary>
        public NotaBase()
        {
            NotaEventos = new List<NotaEvento>();
            NotaCartaCorrecao = new List<NotaCartaCorrecao>();
            NotaLotes = new List<NotaLote>();
            NotaConciliacoesIntegrador = new List<NotaConciliaIntegrador>();
        }

        public ICollection<NotaCartaCorrecao> NotaCartaCorrecao { get; set; }

        public ICollection<NotaConciliaIntegrador> NotaConciliacoesIntegrador { get; set; }

        public ICollection<NotaEvento> NotaEventos { get; set; }

        public ICollection<NotaLote> NotaLotes { get; set; }

        /// <summary>
        /// Numero to NumeroFinal is a range of note numbers, the same as in the external Nota.
        /// </summary>
        public long Numero { get; set; }

        public long NumeroFinal { get; set; }

        public string ProtocoloAutoriza { get; set; }

        public string ProtocoloCancela { get; set; }

        public string ProtocoloDenegada { get; set; }

        public string ProtocoloInutiliza { get; set; }

        public string Serie { get; set; }

        /// <summary>
        /// A raw byte code, as is TipoAutorizacao below, with no enum mapping in this class.
        /// </summary>
        public byte StatusNota { get; set; }

        public byte TipoAutorizacao { get; set; }

        public string XmlDistribuicao { get; set; }

        public string XmlExportPath { get; set; }

        public string XmlRecebido { get; set; }
    }

    [ExcludeFromCodeCoverage]
    public class NotaCartaCorrecao : EntityIdentity
    { }

    [ExcludeFromCodeCoverage]
    public class NotaConciliaIntegrador : EntityIdentity
    {
        /// <summary>
        /// Internal, so code outside this assembly cannot read or set it, while the other ids here
        /// are public.
        /// </summary>
        internal int IdNota { get; set; }

        /// <summary>
        /// Nullable, so a reconciliation can exist without a queue id. The other ids default to 0.
        /// </summary>
        public int? IdFila { get; set; }

        public int IdPagamento { get; set; }

        public int IdReferencia { get; set; }

        public int RespostaFiscal { get; set; }
    }

    [ExcludeFromCodeCoverage]
    public class NotaEvento : EntityIdentity
    {
        public int GrupoServico { get; set; }

        public int IdTpServico { get; set; }

        public string Protocolo { get; set; }

        public string UF { get; set; }

        public string VersaoSchema { get; set; }

        public string XmlDistribuicao { get; set; }
    }

    [ExcludeFromCodeCoverage]
    public class NotaLote : EntityIdentity
    {
        public DateTimeOffset DataLote { get; set; }

        public DateTimeOffset? Emissao { get; set; }

        public int GrupoServico { get; set; }

        public Guid? IdToken { get; set; }

        public int IdTpServico { get; set; }

        /// <summary>
        /// Filled with an empty list by the constructor below, so movements can be added without a
        /// null check.
        /// </summary>
        public ICollection<NotaLoteMov> NotaLoteMov { get; set; }

        public string NrRecibo { get; set; }

        public byte Status { get; set; }

        public string UF { get; set; }

        public string VersaoSchema { get; set; }

        public string XmlLote { get; set; }

        public NotaLote()
        {
            NotaLoteMov = new List<NotaLoteMov>();
        }
    }

    [ExcludeFromCodeCoverage]
    public class NotaLoteMov : EntityIdentity
    {
        public string CodStatus { get; set; }

        public string CodStatusNota { get; set; }

        public string DescrStatus { get; set; }

        public string DescrStatusNota { get; set; }

        public DateTimeOffset Envio { get; set; }

        /// <summary>
        /// Starts as an empty list from the constructor, like the other child collections in this
        /// file.
        /// </summary>
        public ICollection<NotaLoteMovEmail> NotaLoteMovEmail { get; set; }

        public int QtdEnvio { get; set; }

        public DateTimeOffset? Retorno { get; set; }

        public byte StatusLoteMov { get; set; }

        public string XmlRetorno { get; set; }

        public NotaLoteMov()
        {
            NotaLoteMovEmail = new List<NotaLoteMovEmail>();
        }
    }

    [ExcludeFromCodeCoverage]
    public class NotaLoteMovEmail : EntityIdentity
    {
        public string EmailEnvio { get; set; }

        public DateTimeOffset? Envio { get; set; }

        /// <summary>
        /// GrupoServico and IdTpServico are bytes here but ints in NotaEvento and NotaLote. Copying
        /// a value above 255 into this class needs an explicit cast and will truncate.
        /// </summary>
        public byte GrupoServico { get; set; }

        public byte IdTpServico { get; set; }

        public string Obs { get; set; }

        public DateTimeOffset? Retorno { get; set; }

        public byte StatusEmail { get; set; }

        public string UF { get; set; }


        public string VersaoSchema { get; set; }
    }
}
