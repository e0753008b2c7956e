/*
 * Nota is a flat record of one note: its keys, status codes and texts, nullable timestamps for
 * each lifecycle event, protocols and XML payloads. NotaRangeQuery picks a run of notes by Cnpj,
 * product, series and the range from Numero to NumeroFinal. Neither class has any logic, so any
 * rule about which fields are filled together belongs to the code that reads or writes them.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.External
{
    [ExcludeFromCodeCoverage]
    public class Nota
    {
        public string ChaveAcessoMid { get; set; }
        public string ChaveAcessoRecebida { get; set; }
        public string Cnpj { get; set; }
        public string CnpjEmissorEntrada { get; set; }
        public string CodigoSorteioPremiado { get; set; }
        public string CodStatus { get; set; }
        public string CodStatusNota { get; set; }
        /// <summary>
        /// Every event timestamp in this block is a nullable DateTime, so a missing event reads as
        /// null rather than as a default date.
        /// </summary>
        public DateTime? ConsultaExterna { get; set; }
        public DateTime? DataHoraAutorizacao { get; set; }
        public DateTime? DataHoraCancelamento { get; set; }
        public DateTime? DataHoraContingencia { get; set; }
        public DateTime? DataHoraDenegada { get; set; }
        public DateTime? DataHoraExportXmlS3 { get; set; }
        public DateTime? DataHoraInutilizacao { get; set; }
        public DateTime? DataHoraRecClient { get; set; }
        /// <summary>
        /// Unlike the other timestamps this one is not nullable, so an unset value reads as
        /// DateTime.MinValue. Emissao below behaves the same way.
        /// </summary>
        public DateTime DataHoraRecepcao { get; set; }
        public DateTime? DataHoraRetClient { get; set; }
        public DateTime? DataHoraRetorno { get; set; }
        public DateTime? DataIntegracao { get; set; }
        public string DescrStatus { get; set; }
        public string DescrStatusNota { get; set; }
        public string Email { get; set; }
        public DateTime Emissao { get; set; }
        public bool HadProcessoIncompleto { get; set; }
        public bool HasContingencia { get; set; }
        public bool HasContingenciaInProgress { get; set; }
        public bool HasProcessoIncompleto { get; set; }
        /// <summary>
        /// A byte, so only values from 0 to 255 fit.
        /// </summary>
        public byte HubFiscal { get; set; }
        public int IdProduto { get; set; }
        public bool IndicaCancelada { get; set; }
        public string JustificaContingencia { get; set; }
        public string MensagemSorteioPremiado { get; set; }
        public string Modelo { get; set; }
        /// <summary>
        /// Numero and NumeroFinal form a range. For a single note both can hold the same number,
        /// for example 10 to 10.
        /// </summary>
        public long Numero { get; set; }
        public long NumeroFinal { get; set; }
        public string ProtocoloAutorizacao { get; set; }
        public string ProtocoloCancelamento { get; set; }
        public string ProtocoloDenegada { get; set; }
        public string ProtocoloInutilizacao { get; set; }
        public string Serie { get; set; }
        /// <summary>
        /// Stored as a raw byte code, not as the StatusNota enum that the queue messages use, so
        /// callers must convert between the two.
        /// </summary>
        public byte StatusNota { get; set; }
        public byte TipoAutorizacao { get; set; }
        public string XmlDistribuicao { get; set; }
        public string XmlEventoDistribuicao { get; set; }
        public string XmlExportPath { get; set; }
        public string XmlRecebido { get; set; }
    }

    /// <summary>
    /// Gives the key fields needed to ask for the notes between Numero and NumeroFinal of one
    /// series, product and Cnpj.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class NotaRangeQuery
    {
        public string Cnpj { get; set; }
        public int IdProduto { get; set; }
        public long Numero { get; set; }
        public long NumeroFinal { get; set; }
        public string Serie { get; set; }
    }
}
