/*
 * Fetches asset containers and design tag lists from the server asynchronously; each call takes a
 * cancellation token that can abort the request.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using Galdaria.Common.Portable.Models;

namespace Galdaria.Common.Portable.InAppStore.Interfaces
{
    public interface IAssetDescriptionDownloader
    {
        Task<List<AssetsDto>> LoadAssetContainersFromServer(CancellationToken token);
        Task<List<DesignTagDto>> LoadDesignContainersFromServer(CancellationToken token);
    }
}
