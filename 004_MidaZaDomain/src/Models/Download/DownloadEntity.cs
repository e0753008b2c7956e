/*
 * Holds the settings of one download request as plain settable properties, with no logic of its
 * own. It adds a Cnpj, an Email, a start and end date, a start and end note number with a series,
 * enum filters for note status, date kind, download kind and product, and a multi-zip flag with
 * its container name to what DownloadEntityBase already holds.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.Download
{
    [ExcludeFromCodeCoverage]
    public class DownloadEntity : DownloadEntityBase
    {
        public string Cnpj { get; set; }

        public string ContainerMulti { get; set; }

        public DateTime DataFinal { get; set; }

        public DateTime DataInicial { get; set; }

        public string Email { get; set; }

        public string IdDownload { get; set; }

        public bool MultiZip { get; set; }

        public long NfNumeroFim { get; set; }

        public long NfNumeroIni { get; set; }

        public string NfSerie { get; set; }

        public StatusNota StatusNota { get; set; }

        /// <summary>
        /// Nullable, so a request can have no timestamp at all. The date fields above always hold a
        /// value and default to DateTime.MinValue.
        /// </summary>
        public DateTimeOffset? Timestamp { get; set; }

        public TipoDataDownload TipoDataDownload { get; set; }

        public TipoDownload TipoDownload { get; set; }

        public TipoProduto TipoProduto { get; set; }
    }
}
