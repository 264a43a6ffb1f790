using System;

namespace Galdaria.Common.Portable.Network
{
    /// <summary>
    /// Addresses of the content server: the REST API (IServerApi), the CDN lists (assets.json, packs.json,
    /// {regionId}TrendingList.json) and the catalogue's relative asset paths all lie under one server address. It comes
    /// from the environment variable setting PHOTOTASTIC_SERVER_URI, so that a run can point the app at another server;
    /// without it, the app's own placeholder address is used.
    /// </summary>
    public static class NetworkApiConstants
    {
        public const string DefaultServerUri = "https://assets.example";

        public static string BaseUri => ServerUri;

        public static string BaseCdnUri => ServerUri;

        public static string BaseTrendingDesignCdnUri => ServerUri;

        private static string ServerUri
        {
            get
            {
                var value = System.Environment.GetEnvironmentVariable("PHOTOTASTIC_SERVER_URI");
                return (string.IsNullOrWhiteSpace(value) ? DefaultServerUri : value).TrimEnd('/');
            }
        }

        /// <summary>The full address of an asset path from the catalogue; absolute addresses stay as they are.</summary>
        public static string GetAssetServerUrl(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
                return path;
            if (Uri.TryCreate(path, UriKind.Absolute, out var absolute) && (absolute.Scheme == Uri.UriSchemeHttp || absolute.Scheme == Uri.UriSchemeHttps))
                return path;
            return ServerUri + "/" + path.Replace('\\', '/').TrimStart('/');
        }
    }
}
