/*
 * Logging context that carries a payload, a message and a document identifier. One of two
 * constructors builds the identifier.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.StorageManager
{
    [ExcludeFromCodeCoverage]
    public class DocumentsStorageCustomDimensions
    {
        public object CurrentPayload { get; set; }
        public string DocumentIdentifier { get; set; }
        public string LogMessage { get; set; }

        public DocumentsStorageCustomDimensions(object currentPayload, string logMessage)
        {
            CurrentPayload = currentPayload;
            // With no note details to work from, the identifier is set to the fixed text "The
            // document couldn't be read!".
            DocumentIdentifier = "The document couldn't be read!";
            LogMessage = logMessage;
        }

        public DocumentsStorageCustomDimensions(string cnpj, int documentNumber, string serie, TipoProduto product, object currentPayload, string logMessage)
        {
            // Joins the parts with hyphens: cnpj "123", number 45 and serie "1" give "123-45-1-"
            // followed by the TipoProduto member name from its ToString.
            DocumentIdentifier = $"{cnpj}-{documentNumber}-{serie}-{product}";
            CurrentPayload = currentPayload;
            LogMessage = logMessage;
        }
    }
}
