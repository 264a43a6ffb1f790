/*
 * Fetches the trending designs list for a given region from the server, cancellable through the
 * token.
 */
using System.Threading;
using System.Threading.Tasks;
using Galdaria.Common.Portable.Models;

namespace Galdaria.Common.Portable.InAppStore.Interfaces
{
    public interface ITrendingDesignsDownloader
    {
        Task<DesignsListDto> LoadTrendingDesignFromServer(CancellationToken token, string regionId);
    }
}
