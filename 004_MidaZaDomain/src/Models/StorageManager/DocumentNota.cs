/*
 * One stored note record: keys, CNPJ, model, number and series, protocol, QR code, contingency
 * details, email and distribution XML, almost all as strings.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.StorageManager
{
    [ExcludeFromCodeCoverage]
    public class DocumentNota
    {
        public string Chave { get; set; }
        public string ChaveCancelamento { get; set; }
        public string Cnpj { get; set; }
        public string DataHoraContingencia { get; set; }
        public string DataHoraRespostaSefaz { get; set; }
        public string DataRecepcao { get; set; }
        public string Descricao { get; set; }
        public string Email { get; set; }
        public string Modelo { get; set; }
        public string MotivoContingencia { get; set; }
        public string NfEmissao { get; set; }
        /// <summary>
        /// Numero and NumeroFinal are strings, so comparing them orders text, not numbers: "10"
        /// sorts before "9".
        /// </summary>
        public string Numero { get; set; }
        public string NumeroFinal { get; set; }
        public string Protocolo { get; set; }
        public string QRCode { get; set; }
        public string Serie { get; set; }
        /// <summary>
        /// Status is free text, while StatusNota below is the typed enum; nothing in this class
        /// keeps the two in step.
        /// </summary>
        public string Status { get; set; }
        public StatusNota StatusNota { get; set; }   
        public string TipoAmbiente { get; set; }
        public string TipoAutorizacao { get; set; }
        /// <summary>
        /// TpEmis is typed as TipoEmissao, whereas TipoAutorizacao and TipoAmbiente are plain
        /// strings.
        /// </summary>
        public TipoEmissao TpEmis { get; set; }
        public string Uf { get; set; }
        public string VersaoSchema { get; set; }   
        public string XmlDistribuicao { get; set; }
    }
}
