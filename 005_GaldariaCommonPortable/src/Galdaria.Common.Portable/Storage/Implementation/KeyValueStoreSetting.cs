using Galdaria.Common.Portable.Storage.Interfaces;

namespace Galdaria.Common.Portable.Storage.Implementation
{
	public class KeyValueStoreSetting<T>
	{
		private T _value;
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
				_value = _store.Restore(_propertyName, _defaultValue);
				return _value;
			}
			set
			{
				if (Equals(Value, value)) return;
				_value = value;
				_store.Backup(_propertyName, _value);
			}
		}
	}
}
