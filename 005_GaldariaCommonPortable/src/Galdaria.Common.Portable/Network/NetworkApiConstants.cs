using System;

namespace Galdaria.Common.Portable.Network
{
	/// <summary>
	/// Addresses of the content server. Each comes from an environment variable setting, so that a run can
	/// point the app at another server; without one, the app's own placeholder address is used:
	///   PHOTOTASTIC_SERVER_URI         base of all below (default https://assets.example)
	///   PHOTOTASTIC_API_URI            REST API (IServerApi), default: the server base
	///   PHOTOTASTIC_CDN_URI            assets.json, packs.json, default: the server base
	///   PHOTOTASTIC_TRENDING_CDN_URI   {regionId}TrendingList.json, default: the CDN address
	///   PHOTOTASTIC_ASSET_SERVER_URI   relative image/asset paths of the catalogue, default: the CDN address
	/// </summary>
	public static class NetworkApiConstants
	{
		public const string DefaultServerUri = "https://assets.example";

		public static string BaseUri => Setting("PHOTOTASTIC_API_URI", ServerUri);

		public static string BaseCdnUri => Setting("PHOTOTASTIC_CDN_URI", ServerUri);

		public static string BaseTrendingDesignCdnUri => Setting("PHOTOTASTIC_TRENDING_CDN_URI", BaseCdnUri);

		public static string AssetServerUri => Setting("PHOTOTASTIC_ASSET_SERVER_URI", BaseCdnUri);

		private static string ServerUri => Setting("PHOTOTASTIC_SERVER_URI", DefaultServerUri);

		/// <summary>The full address of an asset path from the catalogue; absolute addresses stay as they are.</summary>
		public static string GetAssetServerUrl(string path)
		{
			if (string.IsNullOrWhiteSpace(path))
				return path;
			if (Uri.TryCreate(path, UriKind.Absolute, out var absolute) && (absolute.Scheme == Uri.UriSchemeHttp || absolute.Scheme == Uri.UriSchemeHttps))
				return path;
			return AssetServerUri + "/" + path.Replace('\\', '/').TrimStart('/');
		}

		private static string Setting(string name, string defaultValue)
		{
			var value = System.Environment.GetEnvironmentVariable(name);
			return (string.IsNullOrWhiteSpace(value) ? defaultValue : value).TrimEnd('/');
		}
	}
}
