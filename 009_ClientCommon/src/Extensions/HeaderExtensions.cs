using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Client.Common.Extensions
{
    public static class HeaderExtensions
    {
        /// <summary>
        /// Request headers from the login answer: the ApplicationId first, then each value of the
        /// answer under its name, in the answer's order. An answer wrapped in one object (as
        /// AuthenticateJsonResult) is read from inside it.
        /// </summary>
        public static IDictionary<string, string> GetHeaders(this string authJsonResponse, string applicationId)
        {
            var resposta = JObject.Parse(authJsonResponse);
            if (resposta.Count == 1 && resposta.First is JProperty { Value: JObject interno })
            {
                resposta = interno;
            }

            var headers = new Dictionary<string, string> { ["ApplicationId"] = applicationId };
            foreach (var propriedade in resposta.Properties())
            {
                headers[propriedade.Name] = propriedade.Value.ToString();
            }

            return headers;
        }
    }
}
