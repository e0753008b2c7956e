/*
 * Notification identifying a note by CNPJ, with number and series kept as strings, together with
 * its product type and a StorageWriterService value.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.StorageManager
{
    [ExcludeFromCodeCoverage]
    public class StorageManagerNotificationPayload
    {
        public string Cnpj { get; set; }
        public string Numero { get; set; }
        public string Serie { get; set; }
        public StorageWriterService StorageWriterService { get; set; }
        public TipoProduto TipoProduto { get; set; }
    }
}
