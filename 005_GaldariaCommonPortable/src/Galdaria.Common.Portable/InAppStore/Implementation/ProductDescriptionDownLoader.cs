/*
 * Downloads the product description catalogue as a single JSON document from a base URL given at
 * construction.
 */
using System;
using System.Threading.Tasks;
using System.Threading;
using Galdaria.Common.Portable.Http;
using Galdaria.Common.Portable.InAppStore.ProductDescriptionModel;
using Galdaria.Common.Portable.InAppStore.Interfaces;

namespace Galdaria.Common.Portable.InAppStore.Implementation
{
    public class ProductDescriptionDownLoader  : IProductDescriptionDownLoader
    {
        private readonly string _appProductDownloadUrl;

        public ProductDescriptionDownLoader(string appProductDownloadUrl)
        {
            _appProductDownloadUrl = appProductDownloadUrl;
        }

        public async Task<AppProductsDescriptionDto> LoadProductDescriptionsFromServer(CancellationToken token)
        {
            var url = _appProductDownloadUrl + "/ProductDescriptionv2.json";
            var model = await HttpHelpers.DownloadFileFromUrl<AppProductsDescriptionDto>(url, token);
            return model;
        }
    }
}
