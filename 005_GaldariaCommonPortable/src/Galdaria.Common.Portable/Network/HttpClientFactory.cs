using System;
using System.Net.Http;

namespace Galdaria.Common.Portable.Network
{
    public class HttpClientFactory : IHttpClientFactory
    {
        /// <summary>A new client each time: the caller sets its BaseAddress.</summary>
        public HttpClient GetClient()
        {
            return new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        }
    }
}
