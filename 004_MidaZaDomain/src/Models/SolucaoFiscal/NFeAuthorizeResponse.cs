using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using MidaZa.Domain.Models.RequestPayload.Autorizacao;

namespace MidaZa.Domain.Models.SolucaoFiscal
{
    [ExcludeFromCodeCoverage]
    public class NFeAuthorizeResponse
    {
        /// <summary>
        /// Nullable so that an absent flag stays distinct from false.
        /// </summary>
        public bool? Central_Contingencia { get; set; }
        public string chNFe { get; set; }
        /// <summary>
        /// CodStatus and cStat are separate fields, and nothing here keeps them equal. A reader
        /// must know which one the producer filled.
        /// </summary>
        public string CodStatus { get; set; }
        public string cStat { get; set; }
        public string CustomTimeToLiveIdentifier { get; set; }
        /// <summary>
        /// DataAlteracao is a DateTime while dhRetorno is text; no format is enforced on the text.
        /// </summary>
        public DateTime? DataAlteracao { get; set; }
        public bool DesvioConsumoIndevido { get; set; }
        public string dhRetorno { get; set; }
        /// <summary>
        /// IsCacheable and DesvioConsumoIndevido default to false when the producer leaves them
        /// out.
        /// </summary>
        public bool IsCacheable { get; set; }
        public MensagemInteresseSefaz MensagemInteresse { get; set; }

        /// <summary>
        /// Número da Nota Fiscal Eletrônica
        /// </summary>
        public long nNF { get; set; }

        /// <summary>
        /// Protocolo da nota gerado pelo Sefaz
        /// </summary>
        public string nProt { get; set; }
        public IEnumerable<RetornoIntegrador> RetornoIntegradorList { get; set; }
        public string tpEvento { get; set; }
        public string UltimoDocumento { get; set; }
        /// <summary>
        /// Link para a consulta da nota fiscal
        /// </summary>
        public string URL_Consulta { get; set; }
        public string XmlCompactado { get; set; }
        public string XmlEventoCompactado { get; set; }
        /// <summary>
        /// Mensagem de retorno do Sefaz relacionada ao status da Nota Fiscal
        /// </summary>
        public string xMotivo { get; set; }
        /// <summary>
        /// Url do documento auxiliar da NFe
        /// </summary>
        public string xUrlDanfe { get; set; }
        public string xURLDanfeAutorizacao { get; set; }
    }
}
