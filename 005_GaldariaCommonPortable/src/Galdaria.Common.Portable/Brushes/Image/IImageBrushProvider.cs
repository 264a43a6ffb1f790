/*
 * Describes an image brush that loads its image file asynchronously and records target decode
 * dimensions, all serialized with protobuf.
 */
using Galdaria.Common.Portable.StorageFiles;
using System.Threading.Tasks;
using PCLStorage;
using ProtoBuf;

namespace Galdaria.Common.Portable.Brushes.Image
{
    /// <summary>
    /// Subtype tags 102 and 109 identify the implementations in stored data, so they must keep
    /// these values.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(102, typeof(SerializableSwitchableImageBrush))]
    [ProtoInclude(109, typeof(SerializableImageBrushFromFolderKey))]
    public interface IImageBrushProvider : IBrushProvider
    {
        [ProtoMember(1)]
        int DecodePixelWidth { get; set; }

        [ProtoMember(2)]
        int DecodePixelHeight { get; set; }

        Task<IFile> GetImageFile();
    }
}
