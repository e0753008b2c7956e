/*
 * Describes a web API call: its Cnpj, environment, HTTP verb, product, schema version and state,
 * extra items, and whether a body is sent.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.Queue
{
    [ExcludeFromCodeCoverage]
    public class SefazInWebApiMetadata
    {
        public string Cnpj { get; set; }

        public AmbienteReinf Environment { get; set; }

        /// <summary>
        /// Flags whether Payload in the message should be sent as content.
        /// </summary>
        public bool HasContent { get; set; }

        public HttpVerb HttpVerb { get; set; }

        public IDictionary<string, string> Items { get; set; }

        public TipoProduto Product { get; set; }

        public string SchemaVersion { get; set; }

        public UfCode UfCode { get; set; }
    }
}
