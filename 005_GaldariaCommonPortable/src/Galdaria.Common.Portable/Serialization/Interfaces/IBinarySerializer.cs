namespace Galdaria.Common.Portable.Serialization.Interfaces
{
    /// <summary>Serializes objects to bytes and back (protobuf).</summary>
    public interface IBinarySerializer : ISerializer<byte[]>, IDeserializer<byte[]>
    {
    }
}
