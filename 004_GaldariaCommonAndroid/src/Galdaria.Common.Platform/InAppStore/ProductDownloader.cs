/*
 * Downloads a product's file from its ProductDownloadUrl into the installation file that the
 * injected provider returns, and reports progress as a percentage. DownloadProduct stores the
 * description and the callback in fields that DownloadFileFromUrl then reads, so one instance runs
 * one download at a time. The target file is opened with ReplaceExisting, which replaces any
 * earlier copy.
 */
using System;
using System.Net;
using System.Threading;
using PCLStorage;
using Galdaria.Common.Portable.InAppStore;
using Galdaria.Common.Portable.InAppStore.Interfaces;
using System.Threading.Tasks;

namespace Galdaria.Common.Platform.InAppStore
{
    public class ProductDownloader : IProductDownloader
    {

        private readonly IProductInstallSourceFileProvider _installSourceFileProvider;

        public ProductDownloader(IProductInstallSourceFileProvider installSourceFileProvider)
        {
            _installSourceFileProvider = installSourceFileProvider;
        }

        private IProductDescription _productDescription;
        private DownloadProgressCallBack _downloadProgressHandler;

        public async Task DownloadProduct(IProductDescription productDescription, DownloadProgressCallBack progressCallBack, CancellationToken ct)
        {
            _downloadProgressHandler = progressCallBack;
            _productDescription = productDescription;

            var url = productDescription.ProductDownloadUrl;
            await DownloadFileFromUrl(url, ct);
        }

        private async Task DownloadFileFromUrl(string url, CancellationToken ct)
        {
            int receivedBytes = 0;
            int totalBytes = 0;

            using (var client = new WebClient())
            using (var stream = await client.OpenReadTaskAsync(url))
            using (var fileOutputStream = await (await _installSourceFileProvider.GetInstallationFile(_productDescription, CreationCollisionOption.ReplaceExisting)).OpenAsync(FileAccess.ReadAndWrite, ct))
            {
                var buffer = new byte[64*1024];
                int bytesRead = 0;
                // The total comes from the content-length header. If the header is missing,
                // int.Parse throws after the target file has already been created.
                totalBytes = int.Parse(client.ResponseHeaders["content-length"]);
                while ((bytesRead = await stream.ReadAsync(buffer, 0, buffer.Length, ct)) > 0)
                {
                    receivedBytes += bytesRead;
                    // Progress is received divided by total, times 100, truncated: 32768 of 131072
                    // bytes reports 25. It is always sent with false, meaning not finished.
                    if (_downloadProgressHandler != null)
                        _downloadProgressHandler((int)((receivedBytes/(double) totalBytes)*100), false);
                    await fileOutputStream.WriteAsync(buffer, 0, bytesRead, ct);
                }
                await Task.Yield();

                // A cancellation through ct throws from ReadAsync or WriteAsync, so the final
                // (100, true) is sent only after the whole stream has been copied.
                DownloadCompleted();
            }
        }

        private void DownloadCompleted()
        {
            _downloadProgressHandler?.Invoke(100, true);
        }
    }
}
