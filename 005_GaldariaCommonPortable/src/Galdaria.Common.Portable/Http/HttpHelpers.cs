using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Galdaria.Common.Portable.Extensions;
using Newtonsoft.Json;

namespace Galdaria.Common.Portable.Http
{
	public static class HttpHelpers
	{
		private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };

		/// <summary>Downloads a JSON file (e.g. from the CDN) and reads it as T. Fails on any non-success status.</summary>
		public static async Task<T> DownloadFileFromUrl<T>(string url, CancellationToken token)
		{
			using (var response = await Client.GetAsync(url, token).NoSyncBack())
			{
				response.EnsureSuccessStatusCode();
				var json = await response.Content.ReadAsStringAsync(token).NoSyncBack();
				return JsonConvert.DeserializeObject<T>(json);
			}
		}
	}
}
