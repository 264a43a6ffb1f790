// Stands in for PCLStorage (not served): the file system, folder and file contracts the code calls.
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace PCLStorage
{
	public interface IFileSystem
	{
		IFolder LocalStorage { get; }
		/// <summary>The file at that path, or null if there is none.</summary>
		Task<IFile> GetFileFromPathAsync(string path, CancellationToken cancellationToken = default);
		/// <summary>The folder at that path, or null if there is none.</summary>
		Task<IFolder> GetFolderFromPathAsync(string path, CancellationToken cancellationToken = default);
	}

	public interface IFolder
	{
		string Name { get; }
		string Path { get; }
		Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = default);
		Task<IFile> GetFileAsync(string name, CancellationToken cancellationToken = default);
		Task<IList<IFile>> GetFilesAsync(CancellationToken cancellationToken = default);
		Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = default);
		Task<IFolder> GetFolderAsync(string name, CancellationToken cancellationToken = default);
		Task<IList<IFolder>> GetFoldersAsync(CancellationToken cancellationToken = default);
		Task<ExistenceCheckResult> CheckExistsAsync(string name, CancellationToken cancellationToken = default);
		Task DeleteAsync(CancellationToken cancellationToken = default);
	}

	public interface IFile
	{
		string Name { get; }
		string Path { get; }
		Task<Stream> OpenAsync(FileAccess fileAccess, CancellationToken cancellationToken = default);
		Task DeleteAsync(CancellationToken cancellationToken = default);
		Task<string> ReadAllTextAsync();
		Task WriteAllTextAsync(string contents);
	}
}
