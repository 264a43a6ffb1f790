/*
 * Turns any object into serialized data of type T.
 */
namespace Galdaria.Common.Portable.Serialization.Interfaces
{
    public interface ISerializer<T>
    {
        T Serialize(object objectToSerialize);
    }
}
