/*
 * Exposes one store entry as a typed property that falls back to a default when the key is absent.
 */
using Galdaria.Common.Portable.Storage.Interfaces;

namespace Galdaria.Common.Portable.Storage.Implementation
{
	public class KeyValueStoreSetting<T>
	{
		private readonly T _defaultValue;
		private readonly string _propertyName;
		private readonly IKeyValueStore _store;

		public KeyValueStoreSetting(T defaultValue, string name, IKeyValueStore store)
		{
			_defaultValue = defaultValue;
			_propertyName = name;
			_store = store;
		}

		public T Value
		{
			get
			{
				return _store.Restore(_propertyName, _defaultValue);
			}
			set
			{
				// Writing a value equal to the current one, including the default while the key is
				// absent, skips the store write.
				if (Equals(Value, value)) return;
				_store.Backup(_propertyName, value);
			}
		}
	}
}
