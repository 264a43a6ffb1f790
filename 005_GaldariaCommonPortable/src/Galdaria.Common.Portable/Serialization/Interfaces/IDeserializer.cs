/*
 * Turns serialized data of type T into an object of the caller-chosen type Q.
 */
namespace Galdaria.Common.Portable.Serialization.Interfaces
{
    public interface IDeserializer<T>
    {
        Q Deserialize<Q>(T qToDeserialize);
    }
}
