/*
 * In-memory key/value store over a caller-supplied dictionary: values are stored as given and cast
 * back to T on Restore.
 */
using Galdaria.Common.Portable.Storage.Interfaces;
using System.Collections;
using System.Collections.Generic;

namespace Galdaria.Common.Portable.Storage.Implementation
{
	public class DictionaryBasedStore : IKeyValueStore
	{
		private readonly IDictionary<string, object> _store;

		public DictionaryBasedStore(IDictionary<string, object> store)
		{
			_store = store;
		}

		public T Restore<T>(string key)
		{
			// An absent key throws from the indexer, and a stored value of another type makes the
			// cast throw InvalidCastException.
			return (T) _store[key];
		}

		public T Restore<T>(string token, T defaultValue)
		{
			return ContainsKey(token) ? Restore<T>(token) : defaultValue;
		}

		public void Backup(string token, object value)
		{
			// Existing keys are overwritten rather than passed to Add, which would throw on a
			// duplicate.
			if (_store.ContainsKey(token))
				_store[token] = value;
			else
				_store.Add(token, value);
		}

		public bool RemoveKey(string key)
		{
			return _store.Remove(key);
		}

		public bool ContainsKey(string key)
		{
			return _store.ContainsKey(key);
		}
	}
}
