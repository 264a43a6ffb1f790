/*
 * Declares a protobuf-serializable provider that exposes a file's full path.
 */
using PCLStorage;
using ProtoBuf;

namespace Galdaria.Common.Portable.StorageFiles
{
    /// <summary>
    /// Tags 101 and 102 mark which concrete provider a serialized value holds, so changing them
    /// breaks reading earlier data.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(101, typeof(FromFolderKeyStorageFileProvider))]
    [ProtoInclude(102, typeof(FromFileNameStorageFileProvider))]
    public interface IStorageFileProvider
    {
        string FullPath { get; }
    }
}
