/*
 * Key/value store in which each key is a file name in StorageFolder and each value is that file's
 * content as produced by the injected binary serializer. Every method blocks on the PCLStorage
 * async calls with WaitAndUnwrapException, so callers get synchronous results and the original
 * exception rather than an AggregateException.
 */
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.Serialization.Interfaces;
using Galdaria.Common.Portable.Storage.Interfaces;
using System.Collections.Generic;
using PCLStorage;
using PCLStorage.Exceptions;
using Nito.AsyncEx.Synchronous;

namespace Galdaria.Common.Portable.Storage.Implementation
{
	public class BinarySerializedStorageFileStore : IKeyValueStore
	{
		private readonly IBinarySerializer _serializer;

		public IFolder StorageFolder { get; }

		public BinarySerializedStorageFileStore(IBinarySerializer serializer, IFolder storageFolder)
		{
			_serializer = serializer;
			StorageFolder = storageFolder;
		}

		public void Backup(string token, object value)
		{
			var fileBytes = _serializer.Serialize(value);
			// Serialization runs before the file is created, so a value that fails to serialize
			// leaves any earlier file for this key untouched.
			var file = StorageFolder.CreateFileAsync(token, CreationCollisionOption.ReplaceExisting).WaitAndUnwrapException();
			file.WriteAllBytes(fileBytes).WaitAndUnwrapException();
		}

		public T Restore<T>(string token)
		{
			try
			{
				var file = StorageFolder.GetFileAsync(token).WaitAndUnwrapException();
				var fileBytes = file.ReadAllBytes().WaitAndUnwrapException();
				return _serializer.Deserialize<T>(fileBytes);
			}
			catch (FileNotFoundException)
			{
				// A missing file surfaces as KeyNotFoundException carrying the key, the same
				// exception type a dictionary indexer throws for an absent key.
				throw new KeyNotFoundException(token);
			}
		}

		public T Restore<T>(string token, T defaultValue)
		{
			// Checking existence first lets a missing key return defaultValue without raising an
			// exception.
			if (!ContainsKey(token))
				return defaultValue;

			return Restore<T>(token);
		}

		public bool ContainsKey(string token)
		{
			return StorageFolder.FileExists(token).WaitAndUnwrapException();
		}

		public bool RemoveKey(string token)
		{
			try
			{
				IFile file = StorageFolder.GetFileAsync(token).WaitAndUnwrapException();
				file.DeleteAsync().WaitAndUnwrapException();
				return true;
			}
			catch
			{
				// Any failure, a missing file included, is reported as false instead of being
				// thrown.
				return false;
			}
		}
	}
}
