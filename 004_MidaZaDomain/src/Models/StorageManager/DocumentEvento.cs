/*
 * One event record carrying IdNota, CNPJ, protocol, status, dates, environment and version, plus
 * the event XML, an export path and a bucket name. Apart from IdNota, ServicoDetalhe and
 * TipoEvento, every field is a string.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.StorageManager
{
    [ExcludeFromCodeCoverage]
    public class DocumentEvento
    {
        public string BucketName { get; set; }
        public string ChaveEvento { get; set; }
        public string Cnpj { get; set; }
        /// <summary>
        /// Dates are kept as text, so any parsing or comparison depends on the format the writer
        /// used.
        /// </summary>
        public string DataEvento { get; set; }
        public string DataRecepcao { get; set; }
        public string DataRetornoSefaz { get; set; }
        public string Descricao { get; set; }
        public long IdNota { get; set; }
        public string Protocolo { get; set; }
        public long ServicoDetalhe { get; set; }
        public string Status { get; set; }
        public string TipoAmbiente { get; set; }
        public TipoEvento TipoEvento { get; set; }
        public string Versao { get; set; }
        public string XmlEvento { get; set; }
        public string XmlExportPath { get; set; }
    }
}
