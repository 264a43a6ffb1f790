/*
 * Binds one fixed key to an IKeyValueStore so callers can back up, restore, test and remove that
 * entry without repeating the key; each call forwards to the store, which decides what happens on
 * a missing key.
 */
using Galdaria.Common.Portable.Storage.Interfaces;

namespace Galdaria.Common.Portable.Storage.Implementation
{
	public class KeyValueStoreItem<T>
	{
		private readonly IKeyValueStore _store;
		private readonly string _key;

		public KeyValueStoreItem(string key, IKeyValueStore store)
		{
			_key = key;
			_store = store;
		}

		public void Backup(object value)
		{
			_store.Backup(_key, value);
		}

		public T Restore()
		{
			return _store.Restore<T>(_key);
		}

		public T Restore(T defaultValue)
		{
			return _store.Restore(_key, defaultValue);
		}

		public bool ContainsKey()
		{
			return _store.ContainsKey(_key);
		}

		public bool RemoveKey()
		{
			return _store.RemoveKey(_key);
		}
	}
}
