// Stands in for PCLStorage (not served): a file of the local file system.
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace PCLStorage
{
	public class FileSystemFile : IFile
	{
		public FileSystemFile(string path)
		{
			Path = path;
		}

		public string Name => System.IO.Path.GetFileName(Path);
		public string Path { get; }

		public Task<Stream> OpenAsync(FileAccess fileAccess, CancellationToken cancellationToken = default) => Task.Run(() => OpenAsyncNow(fileAccess, cancellationToken));

		private Task<Stream> OpenAsyncNow(FileAccess fileAccess, CancellationToken cancellationToken)
		{
			cancellationToken.ThrowIfCancellationRequested();
			EnsureExists();
			Stream stream = fileAccess == FileAccess.Read
				? new FileStream(Path, FileMode.Open, System.IO.FileAccess.Read, FileShare.Read)
				: new FileStream(Path, FileMode.Open, System.IO.FileAccess.ReadWrite, FileShare.None);
			return Task.FromResult(stream);
		}

		public Task DeleteAsync(CancellationToken cancellationToken = default) => Task.Run(() => DeleteAsyncNow(cancellationToken));

		private Task DeleteAsyncNow(CancellationToken cancellationToken)
		{
			cancellationToken.ThrowIfCancellationRequested();
			EnsureExists();
			File.Delete(Path);
			return Task.CompletedTask;
		}

		/// <summary>
		/// An instance method in this stub; in PCLStorage, ReadAllTextAsync and WriteAllTextAsync
		/// are extension methods on IFile that go through OpenAsync.
		/// </summary>
		public Task<string> ReadAllTextAsync()
		{
			EnsureExists();
			return File.ReadAllTextAsync(Path);
		}

		public Task WriteAllTextAsync(string contents)
		{
			EnsureExists();
			return File.WriteAllTextAsync(Path, contents);
		}

		private void EnsureExists()
		{
			if (!File.Exists(Path))
				throw new Exceptions.FileNotFoundException("File does not exist: " + Path);
		}

		public override string ToString() => Path;
	}
}
