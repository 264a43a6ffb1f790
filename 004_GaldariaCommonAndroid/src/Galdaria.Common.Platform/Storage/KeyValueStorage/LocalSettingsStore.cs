/*
 * Stores values as JSON strings in an app-private Android SharedPreferences file named by
 * containerName. Backup serializes with Json.NET, overwrites any earlier value for the key and
 * commits synchronously. Restore deserializes the value into the requested type.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Galdaria.Common.Platform.Extensions;
using Galdaria.Common.Portable.Storage.Interfaces;
using Android.Content;
using Android.App;

namespace Galdaria.Common.Platform.Storage.KeyValueStorage
{
    public class LocalSettingsStore : IKeyValueStore
    {
        private ISharedPreferences Store { get; }



        public LocalSettingsStore(string containerName)
        {
            Store = Application.Context.GetSharedPreferences(containerName, FileCreationMode.Private);
        }

        public T Restore<T>(string key)
        {
            // A missing key throws KeyNotFoundException, whereas the overload with a default value
            // returns the default instead.
            if (!ContainsKey(key))
                throw new KeyNotFoundException(key);
            return JsonConvert.DeserializeObject<T>(Store.GetString(key, null));
        }

        public T Restore<T>(string token, T defaultValue)
        {
            if (!ContainsKey(token))
                return defaultValue;

            return Restore<T>(token);
        }

        public void Backup(string token, object value)
        {
            var editor = Store.Edit();
            editor.PutString(token, JsonConvert.SerializeObject(value));
            editor.Commit();
        }

        public bool RemoveKey(string key)
        {
            // Returns false without editing when the key is absent.
            if (!Store.Contains(key)) return false;

            var editor = Store.Edit();
            editor.Remove(key);
            editor.Commit();
            return true;
        }

        public bool ContainsKey(string key)
        {
            return Store.Contains(key);
        }
    }
}
