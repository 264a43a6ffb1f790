/*
 * Wraps another IServerApi implementation. Each method passes its arguments unchanged to the inner
 * api inside a lambda given to the ApiCaller, so the network check runs before every request and
 * only starts when the returned task's caller invokes the method.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Galdaria.Common.Portable.InAppStore.Licences;
using Galdaria.Common.Portable.Models;
using Galdaria.Common.Portable.Models.Base;

namespace Galdaria.Common.Portable.Network
{
    /// <summary>The server API as the app uses it: every call goes through the ApiCaller (network check, error answers).</summary>
    public class ServerApi : IServerApi
    {
        private readonly ApiCaller _apiCaller;
        private readonly IServerApi _api;

        /// <summary>
        /// Both arguments are dereferenced later without checks, so neither may be null.
        /// </summary>
        public ServerApi(ApiCaller apiCaller, IServerApi api)
        {
            _apiCaller = apiCaller;
            _api = api;
        }

        public Task<ListResponseDtoBase<AssetsDto>> GetAssets()
        {
            return _apiCaller.ExecuteRequest(() => _api.GetAssets());
        }

        public Task<bool> SendCouponCodeToServer(string userId, StringContent couponCode)
        {
            // The result is a bool, which isn't a ResponseDtoBase, so this call goes through
            // Execute. An HTTP error here reaches the caller as an exception, not as an error
            // response.
            return _apiCaller.Execute(() => _api.SendCouponCodeToServer(userId, couponCode));
        }

        public Task<ListResponseDtoBase<ProductLicenseDto>> GetProductLicenses(string userId)
        {
            return _apiCaller.ExecuteRequest(() => _api.GetProductLicenses(userId));
        }

        public Task<ListResponseDtoBase<DesignTagDto>> GetDesignTags()
        {
            return _apiCaller.ExecuteRequest(() => _api.GetDesignTags());
        }

        public Task<BaseResponseDto<DesignsListDto>> GetDesigns(string regionId)
        {
            return _apiCaller.ExecuteRequest(() => _api.GetDesigns(regionId));
        }

        public Task<ResponseDtoBase> UpdateTrendingCount(int designId, string countryCode)
        {
            // Even a call with no payload returns a ResponseDtoBase, so a failure comes back with
            // StatusCode and Error set instead of being thrown.
            return _apiCaller.ExecuteRequest(() => _api.UpdateTrendingCount(designId, countryCode));
        }
    }
}
