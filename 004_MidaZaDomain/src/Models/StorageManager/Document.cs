/*
 * Groups one DocumentNota with its sequence of DocumentEvento entries; both stay null until
 * assigned.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.StorageManager
{
    [ExcludeFromCodeCoverage]
    public class Document
    {
        public IEnumerable<DocumentEvento> Eventos { get; set; }
        public DocumentNota Nota { get; set; }
    }
}
