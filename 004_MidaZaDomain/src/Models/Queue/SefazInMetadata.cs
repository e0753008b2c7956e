/*
 * Tells the sender which Cnpj, action, environment, product, schema version and state an XML
 * message belongs to, plus free key-value items.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.Queue
{
    [ExcludeFromCodeCoverage]
    public sealed class SefazInMetadata
    {
        public string Cnpj { get; set; }

        public SefazAction CurrentAction { get; set; }

        public SefazEnvironment Environment { get; set; }

        /// <summary>
        /// Open string pairs for extra parameters. Nothing here creates the dictionary, so it stays
        /// null unless a caller sets it.
        /// </summary>
        public IDictionary<string, string> Items { get; set; }

        public TipoProduto Product { get; set; }

        public string SchemaVersion { get; set; }

        public UfCode UfCode { get; set; }
    }
}
