/*
 * Downloads two JSON catalogues from a server base URL given at construction: asset containers and
 * design packs. Each method appends a fixed file name to that base. It then passes the URL and the
 * cancellation token to HttpHelpers.DownloadFileFromUrl, which returns the payload as the
 * requested list type.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using Galdaria.Common.Portable.Http;
using Galdaria.Common.Portable.Models;
using Galdaria.Common.Portable.InAppStore.Interfaces;

namespace Galdaria.Common.Portable.InAppStore.Implementation
{
    public class AssetContainerDescriptionDownloader: IAssetDescriptionDownloader
    {
        private readonly string _appProductDownloadUrl;

        public AssetContainerDescriptionDownloader(string appProductDownloadUrl)
        {
            _appProductDownloadUrl = appProductDownloadUrl;
        }

        public async Task<List<AssetsDto>> LoadAssetContainersFromServer(CancellationToken token)
        {
            var url = _appProductDownloadUrl + "/assets.json";
            var model = await HttpHelpers.DownloadFileFromUrl<List<AssetsDto>>(url,token );
            return model;
        }

        public async Task<List<DesignTagDto>> LoadDesignContainersFromServer(CancellationToken token)
        {
            var url = _appProductDownloadUrl + "/packs.json";
            var model = await HttpHelpers.DownloadFileFromUrl<List<DesignTagDto>>(url, token);
            return model;
        }
    }
}
