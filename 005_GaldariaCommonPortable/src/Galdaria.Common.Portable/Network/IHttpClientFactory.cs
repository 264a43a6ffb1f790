/*
 * Supplies the HttpClient instance used for network requests.
 */
using System.Net.Http;

namespace Galdaria.Common.Portable.Network
{
    public interface IHttpClientFactory
    {
        HttpClient GetClient();
    }
}
