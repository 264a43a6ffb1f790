/*
 * Downloads a region's trending-designs list from a configured base URL and deserializes it into
 * DesignsListDto.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using System.Threading.Tasks;
using Galdaria.Common.Portable.InAppStore.Assets;
using Galdaria.Common.Portable.InAppStore.Interfaces;
using Galdaria.Common.Portable.Models;
using System.Threading;
using System.Collections.Concurrent;
using Galdaria.Common.Portable.Http;
using Galdaria.Common.Portable.Serialization;
using Galdaria.Common.Portable.Network;
using Galdaria.Common.Portable.Logging;

namespace Galdaria.Common.Portable.InAppStore.Implementation
{
    public class TrendingDesignDownlaoder : ITrendingDesignsDownloader
    {
        private readonly string _trendingDesingsDownloadUrl;
        
        public TrendingDesignDownlaoder(string trendingDesignUrl)
        {
            _trendingDesingsDownloadUrl = trendingDesignUrl;
        }

		public async Task<DesignsListDto> LoadTrendingDesignFromServer(CancellationToken token, string regionId)
		{
			// The region id is prefixed directly to the file name: base B and region "us" give
			// B/usTrendingList.json, and a null or empty region gives B/TrendingList.json.
			var url = _trendingDesingsDownloadUrl + "/" + regionId + "TrendingList.json";
            
            // The token is passed to the download so callers can cancel it.
            DesignsListDto model = await Http.HttpHelpers.DownloadFileFromUrl<DesignsListDto>(url, token);

			return model;
		}

	}
}
