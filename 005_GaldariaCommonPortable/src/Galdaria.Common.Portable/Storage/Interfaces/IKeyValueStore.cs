namespace Galdaria.Common.Portable.Storage.Interfaces
{
	/// <summary>Stores values under string keys (in memory, in files, in the platform's settings).</summary>
	public interface IKeyValueStore
	{
		/// <summary>The value stored under the key; throws KeyNotFoundException if there is none.</summary>
		T Restore<T>(string token);

		T Restore<T>(string token, T defaultValue);

		void Backup(string token, object value);

		bool RemoveKey(string token);

		bool ContainsKey(string token);
	}
}
