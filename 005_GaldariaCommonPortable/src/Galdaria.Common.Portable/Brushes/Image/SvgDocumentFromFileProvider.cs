/*
 * Provides an SVG document from a file in a registered folder, reached through a folder-key file
 * provider that is its only, serialized, state.
 */
using System.IO;
using System.Threading.Tasks;
using Bravador.SvgForXaml;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.StorageFiles;
using ProtoBuf;

namespace Galdaria.Common.Portable.Brushes.Image
{
    /// <summary>
    /// An SVG document read from a file in a registered folder.
    /// </summary>
    [ProtoContract]
    public class SvgDocumentFromFileProvider : ISvgDocumentProvider
    {
        [ProtoMember(1)]
        public FromFolderKeyStorageFileProvider StorageFileProvider { get; set; }

        /// <summary>
        /// Reads the text synchronously from the provider's full path on every access, while
        /// GetSvgDocument reads the same file through the asynchronous file API.
        /// </summary>
        public string Svg => File.ReadAllText(StorageFileProvider.FullPath);

        public SvgDocumentFromFileProvider()
        {
        }

        public SvgDocumentFromFileProvider(FromFolderKeyStorageFileProvider storageFileProvider)
        {
            StorageFileProvider = storageFileProvider;
        }

        public async Task<SvgDocument> GetSvgDocument()
        {
            var file = await StorageFileProvider.GetFile().NoSyncBack();
            // The whole text is read and parsed again on every call; no document is cached.
            return SvgDocument.Parse(await file.ReadAllTextAsync().NoSyncBack());
        }
    }
}
