/*
 * Abstract file storage that reads and writes text or streams by path, checks existence, deletes
 * files, combines paths, maps storage types to folder names and creates directories inside them.
 */
using System.Threading.Tasks;

using Galdaria.Common.Portable.Interfaces;

namespace Galdaria.Common.Portable.Storage.Interfaces
{
    public interface IFileStore
	{
		Task WriteAllTextAsync(string filepath, string content);

		Task<string> ReadAllTextAsync(string filepath);

        Task<System.IO.Stream> GetStreamForWritingAsync(string filepath);

        Task<System.IO.Stream> GetStreamForReadingAsync(string filepath);


        Task<bool> ContainsFileAsync(string key);

		string GetFolderName(StorageType folder);

		string CombinePath(string path, string fileName);
		
		Task DeleteFileAsync(string p);

		void CreateDirectory(StorageType folder, string dir);
	}
}
