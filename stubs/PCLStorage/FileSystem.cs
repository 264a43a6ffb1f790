// Stands in for PCLStorage (not served): FileSystem.Current over System.IO. The local storage root is the
// folder named by the environment variable PHOTOTASTIC_STORAGE (the device stand-in points it at the device's
// app storage), else "phototastic-storage" under the current directory.
// As in the library, the asynchronous operations run off the caller's thread (an app awaiting them on the UI
// thread leaves that thread free, e.g. for a layout pass, until they finish).
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace PCLStorage
{
	public static class FileSystem
	{
		public const string StorageRootVariable = "PHOTOTASTIC_STORAGE";

		public static IFileSystem Current { get; } = new LocalFileSystem();

		private class LocalFileSystem : IFileSystem
		{
			public IFolder LocalStorage
			{
				get
				{
					var root = System.Environment.GetEnvironmentVariable(StorageRootVariable);
					if (string.IsNullOrEmpty(root))
						root = System.IO.Path.Combine(Directory.GetCurrentDirectory(), "phototastic-storage");
					Directory.CreateDirectory(root);
					return new FileSystemFolder(System.IO.Path.GetFullPath(root), isRoot: true);
				}
			}

			public Task<IFile> GetFileFromPathAsync(string path, CancellationToken cancellationToken = default) => Task.Run(() => GetFileFromPathAsyncNow(path, cancellationToken));

			private Task<IFile> GetFileFromPathAsyncNow(string path, CancellationToken cancellationToken)
			{
				cancellationToken.ThrowIfCancellationRequested();
				return Task.FromResult<IFile>(File.Exists(path) ? new FileSystemFile(System.IO.Path.GetFullPath(path)) : null);
			}

			public Task<IFolder> GetFolderFromPathAsync(string path, CancellationToken cancellationToken = default) => Task.Run(() => GetFolderFromPathAsyncNow(path, cancellationToken));

			private Task<IFolder> GetFolderFromPathAsyncNow(string path, CancellationToken cancellationToken)
			{
				cancellationToken.ThrowIfCancellationRequested();
				return Task.FromResult<IFolder>(Directory.Exists(path) ? new FileSystemFolder(System.IO.Path.GetFullPath(path)) : null);
			}
		}
	}
}
