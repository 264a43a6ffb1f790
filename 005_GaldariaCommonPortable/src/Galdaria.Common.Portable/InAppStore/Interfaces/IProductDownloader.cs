/*
 * Downloads one described product, reporting progress through the callback, with cancellation
 * through the token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Galdaria.Common.Portable.InAppStore.Interfaces
{
    public interface IProductDownloader
    {
        Task DownloadProduct(IProductDescription productDescription, DownloadProgressCallBack integralProgress, CancellationToken token);
    }
}
