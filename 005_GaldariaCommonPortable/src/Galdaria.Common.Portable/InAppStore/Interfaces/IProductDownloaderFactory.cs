/*
 * Supplies the product downloader instance that callers should use.
 */
namespace Galdaria.Common.Portable.InAppStore.Interfaces
{
    public interface IProductDownloaderFactory
    {
        IProductDownloader GetProductDownloader();
    }
}
