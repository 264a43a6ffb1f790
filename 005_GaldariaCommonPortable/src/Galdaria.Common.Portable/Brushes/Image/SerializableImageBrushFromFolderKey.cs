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

        /// <summary>The file; callers that move it (a collage copying its files) change this provider in place.</summary>
        [ProtoMember(3)]
        public FromFolderKeyStorageFileProvider StorageFileProvider { get; set; }

        public string FolderKey
        {
            get { return StorageFileProvider?.Key; }
            set { (StorageFileProvider ??= new FromFolderKeyStorageFileProvider()).Key = value; }
        }

        public string RelativePath
        {
            get { return StorageFileProvider?.RelativePath; }
            set { (StorageFileProvider ??= new FromFolderKeyStorageFileProvider()).RelativePath = value; }
        }

        public SerializableImageBrushFromFolderKey()
        {
        }

        public SerializableImageBrushFromFolderKey(FromFolderKeyStorageFileProvider fileProvider)
        {
            StorageFileProvider = fileProvider;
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
