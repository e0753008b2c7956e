using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Client.Common.External.Model
{
    /// <summary>
    /// Passed between the PDV and the cloud as it comes; its fields are kept as read.
    /// </summary>
    public class NotaDetalheRetorno
    {
        [JsonExtensionData]
        public IDictionary<string, JToken> Dados { get; set; }
    }
}
