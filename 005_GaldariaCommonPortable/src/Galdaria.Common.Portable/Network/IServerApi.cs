/*
 * Refit interface for the server's REST endpoints: Refit generates the implementation, and each
 * method maps to one route for assets, coupon codes, licenses, design tags or trends.
 */
using System.Threading.Tasks;

using Refit;
using System.Net.Http;
using Galdaria.Common.Portable.InAppStore.Licences;
using Galdaria.Common.Portable.Models.Base;
using Galdaria.Common.Portable.Models;

namespace Galdaria.Common.Portable.Network
{
    /// <summary>
    /// Adds a fixed API key header to every request made through this interface.
    /// </summary>
    [Headers("X-Api-Key: <API_KEY>")]
    public interface IServerApi
    {


        [Get("/api/assets")]
        Task<ListResponseDtoBase<AssetsDto>> GetAssets();

        /// <summary>
        /// userId fills the route placeholder, and the coupon code content is sent as the request
        /// body.
        /// </summary>
        [Post("/api/Users/{userId}/CouponCode")]
        Task<bool> SendCouponCodeToServer(string userId, [Body] StringContent couponCode);

        /// <summary>
        /// userId has no route placeholder, so Refit sends it as a query string parameter.
        /// </summary>
        [Get("/api/GetProductLicenses")]
        Task<ListResponseDtoBase<ProductLicenseDto>> GetProductLicenses(string userId);

        [Get("/api/GetDesignTags")]
        Task<ListResponseDtoBase<DesignTagDto>> GetDesignTags();

        [Get("/api/Trends/GetTrend")]
        Task<BaseResponseDto<DesignsListDto>> GetDesigns(string regionId);

        /// <summary>
        /// Neither parameter appears in the route or is marked as body, so both travel in the query
        /// string.
        /// </summary>
        [Put("/api/Trends/UpdateViewCount")]
        Task<ResponseDtoBase> UpdateTrendingCount(int designId, string countryCode);
    }
}
