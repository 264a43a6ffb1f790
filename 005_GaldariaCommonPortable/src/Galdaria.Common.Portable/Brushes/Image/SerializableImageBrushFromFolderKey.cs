using System.Threading.Tasks;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.StorageFiles;
using PCLStorage;
using ProtoBuf;

namespace Galdaria.Common.Portable.Brushes.Image
{
    /// <summary>
    /// An image brush whose file lies in a registered folder (see FolderRegistry), kept as folder key and relative path.
    /// </summary>
    [ProtoContract]
    public class SerializableImageBrushFromFolderKey : IImageBrushProvider
    {
        // saved by IImageBrushProvider's contract
        public int DecodePixelWidth { get; set; }

        public int DecodePixelHeight { get; set; }

        [ProtoMember(3)]
        public string FolderKey { get; set; }

        [ProtoMember(4)]
        public string RelativePath { get; set; }

        public FromFolderKeyStorageFileProvider StorageFileProvider => new FromFolderKeyStorageFileProvider(FolderKey, RelativePath);

        public SerializableImageBrushFromFolderKey()
        {
        }

        public SerializableImageBrushFromFolderKey(FromFolderKeyStorageFileProvider fileProvider)
        {
            FolderKey = fileProvider.Key;
            RelativePath = fileProvider.RelativePath;
        }

        public async Task<IFile> GetImageFile()
        {
            return await StorageFileProvider.GetFile().NoSyncBack();
        }

        public override string ToString()
        {
            return $"SerializableImageBrushFromFolderKey {FolderKey}/{RelativePath}";
        }
    }
}
