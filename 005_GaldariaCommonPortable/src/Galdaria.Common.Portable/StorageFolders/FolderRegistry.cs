/*
 * Maps keys, either KnownLocation names or free strings, to folder paths stored without trailing
 * slashes, and resolves both ways: key to path, and path to the key of the deepest registered
 * folder containing it. A shared instance is reached through the static Current field, which
 * FromFolderKeyStorageFileProvider reads when resolving paths.
 */
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galdaria.Common.Portable.StorageFiles;
using PCLStorage;

namespace Galdaria.Common.Portable.StorageFolders
{
	public class FolderNameRegistryException : Exception
	{
		public FolderNameRegistryException(String message) : base(message)
		{
		}
	}

	public class FolderRegistry
	{
		/// <summary>
		/// Must be assigned before any FromFolderKeyStorageFileProvider.FullPath is read, since
		/// that getter uses it directly.
		/// </summary>
		public static FolderRegistry Current;

		private IEnumerable<string> FolderNames { get { return _keyToFolderName.Values; } }

		/// <summary>
		/// Values are written only after TrimEndSlashes, so "C:\data\" and "C:\data" register as
		/// the same folder.
		/// </summary>
		private readonly Dictionary<string, string> _keyToFolderName = new Dictionary<string, string>();

		public void Register(KnownLocation key, string folderName)
		{
			Register(GetKeyName(key), folderName);
		}

		public void Register(string key, string folderName)
		{
			var normalized = TrimEndSlashes(folderName);
			// Re-registering a key with the same path is allowed; a different path for an existing
			// key throws, so a key never changes silently.
			if (_keyToFolderName.ContainsKey(key) && _keyToFolderName[key]!=normalized)
				throw new FolderNameRegistryException("Key " + key + " already registered as " + _keyToFolderName[key] + ", can't register " + normalized);
			_keyToFolderName[key] = normalized;
		}

		public async Task<IFolder> GetFolder(KnownLocation key)
		{
			return await GetFolder(GetKeyName(key)).NoSyncBack();
		}

		public async Task<IFolder> GetFolder(string key)
		{
			try
			{
				return await FileSystem.Current.GetFolderFromPathAsync(GetFolderName(key)).NoSyncBack();
			}
			catch (Exception ex)
			{
				// Any failure, an unknown key included, is passed to Dbg.BreakAndLog and returned
				// as null rather than thrown.
				Dbg.BreakAndLog(ex, "GetFolder");
				return null;
			}
		}

		public string GetFolderName(KnownLocation location)
		{
			return GetFolderName(GetKeyName(location));
		}

		public string GetFolderName(string key)
		{
			if (key == null)
				throw new FolderNameRegistryException("key cannot be null");
			if (!_keyToFolderName.ContainsKey(key))
				throw new FolderNameRegistryException("Key not found: " + key);
			return _keyToFolderName[key];
		}

		public string TryGetKey(string path)
		{
			var normalized = TrimEndSlashes(path);
			// Exact match only; when several keys share a path the first one found wins, and null
			// comes back when none matches.
			return _keyToFolderName.FirstOrDefault(x => x.Value == normalized).Key;
		}

		public string TryGetKey(string path, out string relativePath)
		{
			var normalized = TrimEndSlashes(path);
			string key = null;
			string maxStr = null;
			relativePath = null;

			foreach (var folderName in FolderNames)
			{
				// A folder counts only when the path equals it or continues with a separator right
				// after it, so "C:\data2\x" does not match "C:\data"; among matches the longest
				// folder wins. Example: with "C:\data" and "C:\data\img" registered,
				// "C:\data\img\a.png" gives the second key and relative path "a.png".
				if (normalized.StartsWith(folderName) && (normalized.Length == folderName.Length || normalized[folderName.Length] == '\\' || normalized[folderName.Length] == '/') && (maxStr == null || maxStr.Length < folderName.Length))
				{
					key = TryGetKey(folderName);
					relativePath = normalized.Substring(folderName.Length);
					// Leading separators are trimmed, so a path equal to the folder itself gives
					// an empty relative path.
					relativePath = TrimEndSlashes(relativePath).Trim('\\', '/');
					maxStr = folderName;
				}
			}

			return key;
		}

		public FromFolderKeyStorageFileProvider TryGetStorageFileProvider(String fileName)
		{
			string relativePath;
			var key = TryGetKey(fileName, out relativePath);
			// Null when no registered folder contains the path.
			return key == null ? null : new FromFolderKeyStorageFileProvider(key, relativePath);
		}

		public void UnRegister(string key)
		{
			if (_keyToFolderName.ContainsKey(key))
				_keyToFolderName.Remove(key);
		}

		private string TrimEndSlashes(string folderName)
		{
			return folderName.TrimEnd('\\', '/');
		}

		public static string GetKeyName(KnownLocation location)
		{
			// Only the listed locations are accepted, each keyed by its enum member name; any
			// other value throws ArgumentOutOfRangeException.
			switch (location)
			{
				case KnownLocation.Local:
				case KnownLocation.Global:
				case KnownLocation.Temp:
				case KnownLocation.Galdaria:
				case KnownLocation.Samples:
				case KnownLocation.Templates:
				case KnownLocation.Resources:
				case KnownLocation.InstalledProductsFolder:
				case KnownLocation.PredefinedProductsFolder:
				case KnownLocation.ApplicationPackage:
				case KnownLocation.AppFolder:
				case KnownLocation.DownloadFolder:
				case KnownLocation.DesignFolder:
				case KnownLocation.CollageStore:
				case KnownLocation.MobileApplicationFolder:
				case KnownLocation.AppDocuments:
					return location.ToString();
				default:
					throw new ArgumentOutOfRangeException(nameof(location), location, null);
			}
		}
	}
}
