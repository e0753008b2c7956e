/*
 * Turns the login reply into header pairs. GetHeaders reads the pairs from the response using the
 * application id. Each pair is then wrapped in its own one-entry dictionary, so the list can be
 * serialized and read back by position.
 */
using System.Collections.Generic;
using Client.Common.Extensions;

namespace Client.BLL.Infrastructure
{
    public class Authentication
    {
        /// <summary>
        /// Positions follow the enumeration order of AuthenticateRequestData.
        /// </summary>
        public List<Dictionary<string, string>> AuthenticateJsonResult { get; set; }

        public IDictionary<string, string> AuthenticateRequestData { get; private set; }

        public static Authentication InitializeFromResponseJson(string authJsonResponse, string applicationId)
        {
            var autenticacao = new Authentication
            {
                AuthenticateJsonResult = new List<Dictionary<string, string>>(),
                AuthenticateRequestData = authJsonResponse.GetHeaders(applicationId)
            };

            foreach (var item in autenticacao.AuthenticateRequestData)
            {
                Dictionary<string, string> linhas = new Dictionary<string, string>
                {
                    {item.Key , item.Value }
                };
                autenticacao.AuthenticateJsonResult.Add(linhas);
            }


            return autenticacao;
        }
    }
}
