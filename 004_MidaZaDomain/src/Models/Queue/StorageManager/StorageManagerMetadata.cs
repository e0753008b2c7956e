/*
 * StorageManagerMetadata tells the storage step the bucket, the issuer's Cnpj, ids and group, the
 * note id, the product and the export path, plus flags for repository presence, batch receive and
 * email sending. StorageWriterCancelamentoProperties holds the details of the authorization that a
 * cancellation refers to.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.Queue.StorageManager
{
    [ExcludeFromCodeCoverage]
    public class StorageManagerMetadata
    {
        public bool AlreadyInRepository { get; set; }

        public string BucketName { get; set; }

        public string CnpjEmissor { get; set; }

        public long IdCadastroEmissor { get; set; }

        /// <summary>
        /// Nullable, so an issuer may have no group. The long ids above default to 0 instead.
        /// </summary>
        public int? IdGrpEconEmissor { get; set; }

        public long IdNota { get; set; }

        public bool IsBatchReceive { get; set; }

        /// <summary>
        /// Points to the authorization's dates, number, series, version and export path. It stays
        /// null unless a caller sets it.
        /// </summary>
        public StorageWriterCancelamentoProperties ReferenciaAutorizacao { get; set; }

        public bool SendEmail { get; set; }

        public TipoProduto TipoProduto { get; set; }

        public string XmlExportPath { get; set; }
    }

    [ExcludeFromCodeCoverage]
    public class StorageWriterCancelamentoProperties
    {
        /// <summary>
        /// These dates are plain DateTime values, not DateTimeOffset, so they carry no offset.
        /// </summary>
        public System.DateTime DataEmissao { get; set; }

        public System.DateTime DataRecebimento { get; set; }

        public long Numero { get; set; }

        public string Serie { get; set; }

        public string Versao { get; set; }

        public string XmlExportPath { get; set; }
    }
}
