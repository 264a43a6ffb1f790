/*
 * Declares a key-value store keyed by string tokens, where each call is given the serializer that
 * turns a value into a string on backup or the deserializer that reads it back on restore.
 */
using Galdaria.Common.Portable.Serialization.Interfaces;

namespace Galdaria.Common.Portable.Storage.Interfaces
{
    public interface ISerializedKeyValueStore
    {
        void Backup(string token, object value, IToStringSerializer serializer);

        T Restore<T>(string token, IFromStringDeserializer serializer);

        T Restore<T>(string token, T defaultValue, IFromStringDeserializer serializer);

        bool ContainsKey(string token);

        bool RemoveKey(string token);
    }
}
