using System;
using System.Net;

namespace Client.BLL.Infrastructure
{
    /// <summary>
    /// WebClient whose requests give up after TimeOut milliseconds (100 seconds unless set).
    /// </summary>
    public class WebClientWithTimeout : WebClient
    {
        public int TimeOut { get; set; } = 100000;

        protected override WebRequest GetWebRequest(Uri address)
        {
            var request = base.GetWebRequest(address);
            request.Timeout = TimeOut;
            return request;
        }
    }
}
