using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Client.Common.External.Model
{
    /// <summary>
    /// Passed between the PDV and the cloud as it comes; its fields are kept as read. CNPJ names
    /// the issuer the validation before sending looks up (the events go in Eventos).
    /// </summary>
    public class DadosEFdReinf
    {
        public string CNPJ { get; set; }

        [JsonExtensionData]
        public IDictionary<string, JToken> Dados { get; set; }
    }
}
