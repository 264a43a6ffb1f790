// Stands in for PCLStorage.Exceptions (not served): thrown when a named file or folder is missing.
namespace PCLStorage.Exceptions
{
	public class FileNotFoundException : System.IO.FileNotFoundException
	{
		public FileNotFoundException(string message) : base(message) { }
	}

	public class DirectoryNotFoundException : System.IO.DirectoryNotFoundException
	{
		public DirectoryNotFoundException(string message) : base(message) { }
	}
}
