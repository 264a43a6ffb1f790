// Stands in for PCLStorage (not served): a folder of the local file system.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PCLStorage
{
	public class FileSystemFolder : IFolder
	{
		private readonly bool _isRoot;

		public FileSystemFolder(string path, bool isRoot = false)
		{
			Path = path;
			_isRoot = isRoot;
		}

		public string Name => System.IO.Path.GetFileName(System.IO.Path.TrimEndingDirectorySeparator(Path));
		public string Path { get; }

		public Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = default) => Task.Run(() => CreateFileAsyncNow(desiredName, option, cancellationToken));

		private Task<IFile> CreateFileAsyncNow(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken)
		{
			cancellationToken.ThrowIfCancellationRequested();
			EnsureExists();
			var path = System.IO.Path.Combine(Path, desiredName);
			if (File.Exists(path))
			{
				switch (option)
				{
					case CreationCollisionOption.OpenIfExists:
						return Task.FromResult<IFile>(new FileSystemFile(path));
					case CreationCollisionOption.FailIfExists:
						throw new IOException("File already exists: " + path);
					case CreationCollisionOption.GenerateUniqueName:
						path = UniquePath(desiredName, File.Exists);
						break;
				}
			}
			File.Create(path).Dispose();
			return Task.FromResult<IFile>(new FileSystemFile(path));
		}

		public Task<IFile> GetFileAsync(string name, CancellationToken cancellationToken = default) => Task.Run(() => GetFileAsyncNow(name, cancellationToken));

		private Task<IFile> GetFileAsyncNow(string name, CancellationToken cancellationToken)
		{
			cancellationToken.ThrowIfCancellationRequested();
			var path = System.IO.Path.Combine(Path, name);
			if (!File.Exists(path))
				throw new Exceptions.FileNotFoundException("File does not exist: " + path);
			return Task.FromResult<IFile>(new FileSystemFile(path));
		}

		public Task<IList<IFile>> GetFilesAsync(CancellationToken cancellationToken = default) => Task.Run(() => GetFilesAsyncNow(cancellationToken));

		private Task<IList<IFile>> GetFilesAsyncNow(CancellationToken cancellationToken)
		{
			cancellationToken.ThrowIfCancellationRequested();
			EnsureExists();
			// Sorted by full path in this stub; PCLStorage returns the files in whatever order
			// Directory.GetFiles gives, which is not guaranteed.
			IList<IFile> files = Directory.GetFiles(Path).OrderBy(f => f).Select(f => (IFile)new FileSystemFile(f)).ToList();
			return Task.FromResult(files);
		}

		public Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = default) => Task.Run(() => CreateFolderAsyncNow(desiredName, option, cancellationToken));

		private Task<IFolder> CreateFolderAsyncNow(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken)
		{
			cancellationToken.ThrowIfCancellationRequested();
			EnsureExists();
			var path = System.IO.Path.Combine(Path, desiredName);
			if (Directory.Exists(path))
			{
				switch (option)
				{
					case CreationCollisionOption.OpenIfExists:
						return Task.FromResult<IFolder>(new FileSystemFolder(path));
					case CreationCollisionOption.FailIfExists:
						throw new IOException("Folder already exists: " + path);
					case CreationCollisionOption.GenerateUniqueName:
						path = UniquePath(desiredName, Directory.Exists);
						break;
					case CreationCollisionOption.ReplaceExisting:
						Directory.Delete(path, true);
						break;
				}
			}
			Directory.CreateDirectory(path);
			return Task.FromResult<IFolder>(new FileSystemFolder(path));
		}

		public Task<IFolder> GetFolderAsync(string name, CancellationToken cancellationToken = default) => Task.Run(() => GetFolderAsyncNow(name, cancellationToken));

		private Task<IFolder> GetFolderAsyncNow(string name, CancellationToken cancellationToken)
		{
			cancellationToken.ThrowIfCancellationRequested();
			var path = System.IO.Path.Combine(Path, name);
			if (!Directory.Exists(path))
				throw new Exceptions.DirectoryNotFoundException("Folder does not exist: " + path);
			return Task.FromResult<IFolder>(new FileSystemFolder(path));
		}

		public Task<IList<IFolder>> GetFoldersAsync(CancellationToken cancellationToken = default) => Task.Run(() => GetFoldersAsyncNow(cancellationToken));

		private Task<IList<IFolder>> GetFoldersAsyncNow(CancellationToken cancellationToken)
		{
			cancellationToken.ThrowIfCancellationRequested();
			EnsureExists();
			// Sorted here as well, unlike PCLStorage, which keeps the order
			// Directory.GetDirectories gives.
			IList<IFolder> folders = Directory.GetDirectories(Path).OrderBy(f => f).Select(f => (IFolder)new FileSystemFolder(f)).ToList();
			return Task.FromResult(folders);
		}

		public Task<ExistenceCheckResult> CheckExistsAsync(string name, CancellationToken cancellationToken = default) => Task.Run(() => CheckExistsAsyncNow(name, cancellationToken));

		private Task<ExistenceCheckResult> CheckExistsAsyncNow(string name, CancellationToken cancellationToken)
		{
			cancellationToken.ThrowIfCancellationRequested();
			var path = System.IO.Path.Combine(Path, name);
			var result = File.Exists(path) ? ExistenceCheckResult.FileExists
				: Directory.Exists(path) ? ExistenceCheckResult.FolderExists
				: ExistenceCheckResult.NotFound;
			return Task.FromResult(result);
		}

		public Task DeleteAsync(CancellationToken cancellationToken = default) => Task.Run(() => DeleteAsyncNow(cancellationToken));

		private Task DeleteAsyncNow(CancellationToken cancellationToken)
		{
			cancellationToken.ThrowIfCancellationRequested();
			if (_isRoot)
				throw new IOException("The root folder can't be deleted: " + Path);
			EnsureExists();
			Directory.Delete(Path, true);
			return Task.CompletedTask;
		}

		private string UniquePath(string desiredName, System.Func<string, bool> exists)
		{
			var stem = System.IO.Path.GetFileNameWithoutExtension(desiredName);
			var extension = System.IO.Path.GetExtension(desiredName);
			for (var i = 2; ; i++)
			{
				var path = System.IO.Path.Combine(Path, $"{stem} ({i}){extension}");
				if (!exists(path))
					return path;
			}
		}

		private void EnsureExists()
		{
			if (!Directory.Exists(Path))
				throw new Exceptions.DirectoryNotFoundException("Folder does not exist: " + Path);
		}

		public override string ToString() => Path;
	}
}
