// Stand-in for Java.IO, Java.Net, Java.Util and Java.Util.Zip (Mono.Android): File and
// FileOutputStream over System.IO, URL/HttpURLConnection over HttpClient, ZipInputStream over
// System.IO.Compression, Locale over CultureInfo.
using System;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Threading.Tasks;

namespace Java.IO
{
	public class File : Java.Lang.Object
	{
		public File(string pathname) { Path = pathname; }
		public File(string parent, string child) { Path = System.IO.Path.Combine(parent ?? "", child); }
		public File(File parent, string child) : this(parent?.Path, child) { }

		public string Path { get; }
		public string AbsolutePath => System.IO.Path.GetFullPath(Path);
		public string Name => System.IO.Path.GetFileName(Path);
		public string Parent => System.IO.Path.GetDirectoryName(Path);
		public bool Exists() => System.IO.File.Exists(Path) || Directory.Exists(Path);
		public bool IsDirectory => Directory.Exists(Path);
		public long Length() => System.IO.File.Exists(Path) ? new FileInfo(Path).Length : 0;
		public bool Mkdirs() { if (Directory.Exists(Path)) return false; Directory.CreateDirectory(Path); return true; }

		public bool CreateNewFile()
		{
			if (System.IO.File.Exists(Path)) return false;
			var dir = System.IO.Path.GetDirectoryName(Path);
			if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir)) throw new IOException("No such directory: " + dir);
			using (System.IO.File.Create(Path)) { }
			return true;
		}

		public bool Delete()
		{
			if (System.IO.File.Exists(Path)) { System.IO.File.Delete(Path); return true; }
			// A directory that still has contents makes Directory.Delete throw an IOException
			// here, whereas Java's File.delete returns false for it.
			if (Directory.Exists(Path)) { Directory.Delete(Path); return true; }
			return false;
		}

		public override string ToString() => Path;
	}

	public class IOException : Java.Lang.Exception
	{
		public IOException() { }
		public IOException(string message) : base(message) { }
	}

	public class OutputStream : Java.Lang.Object
	{
		protected readonly Stream Inner;
		protected OutputStream(Stream inner) { Inner = inner; }
		public void Write(byte[] buffer) => Inner.Write(buffer, 0, buffer.Length);
		public void Write(byte[] buffer, int offset, int count) => Inner.Write(buffer, offset, count);
		public Task WriteAsync(byte[] buffer) => Inner.WriteAsync(buffer, 0, buffer.Length);
		public Task WriteAsync(byte[] buffer, int offset, int count) => Inner.WriteAsync(buffer, offset, count);
		public void Flush() => Inner.Flush();
		public void Close() => Inner.Dispose();
		protected override void Dispose(bool disposing) { if (disposing) Inner.Dispose(); base.Dispose(disposing); }
	}

	public class FileOutputStream : OutputStream
	{
		public FileOutputStream(File file) : this(file.Path) { }
		public FileOutputStream(string path) : base(new FileStream(path, FileMode.Create, FileAccess.Write)) { }
	}
}

namespace Java.Net
{
	public class URL : Java.Lang.Object
	{
		readonly string _spec;
		/// <summary>
		/// The spec is not parsed, so a malformed one raises no MalformedURLException here as it
		/// does in Java; any failure comes later from HttpClient.
		/// </summary>
		public URL(string spec) { _spec = spec; }
		public URLConnection OpenConnection() => new HttpURLConnection(this);
		public override string ToString() => _spec;
	}

	public class URLConnection : Java.Lang.Object
	{
		protected readonly URL Url;
		protected URLConnection(URL url) { Url = url; }
		public bool DoInput { get; set; } = true;
		public virtual void Connect() { }
		public virtual Stream InputStream => null;
	}

	/// <summary>GET over HttpClient; the body is read on Connect (or on first InputStream access).</summary>
	public class HttpURLConnection : URLConnection
	{
		static readonly HttpClient Client = new HttpClient();
		MemoryStream _body;

		public HttpURLConnection(URL url) : base(url) { }

		/// <summary>
		/// The response code stays 0 until Connect or InputStream runs, unlike Java, where reading
		/// it connects. A non-success status throws from EnsureSuccessStatusCode instead of just
		/// being reported.
		/// </summary>
		public int ResponseCode { get; private set; }

		public override void Connect()
		{
			if (_body != null) return;
			using (var response = Client.GetAsync(Url.ToString()).GetAwaiter().GetResult())
			{
				ResponseCode = (int)response.StatusCode;
				response.EnsureSuccessStatusCode();
				_body = new MemoryStream(response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult());
			}
		}

		public override Stream InputStream { get { Connect(); return _body; } }

		public void Disconnect() => _body?.Dispose();
	}
}

namespace Java.Util
{
	public class Locale : Java.Lang.Object
	{
		readonly System.Globalization.CultureInfo _culture;
		public Locale(System.Globalization.CultureInfo culture) { _culture = culture; }
		public static Locale Default => new Locale(System.Globalization.CultureInfo.CurrentCulture);
		public string DisplayName => _culture.DisplayName;
		/// <summary>
		/// Everything after the first hyphen is returned, so "zh-Hans-CN" gives "Hans-CN", where
		/// Java's getCountry gives "CN".
		/// </summary>
		public string Country => _culture.Name.Contains('-') ? _culture.Name.Substring(_culture.Name.IndexOf('-') + 1) : "";
		public string Language => _culture.TwoLetterISOLanguageName;
		public override string ToString() => _culture.Name.Replace('-', '_');
	}

	public abstract class ResourceBundle : Java.Lang.Object
	{
		public class Control : Java.Lang.Object { }
	}
}

namespace Java.Util.Functions
{
	public interface IFunction : Android.Runtime.IJavaObject
	{
		Java.Lang.Object Apply(Java.Lang.Object t);
	}
}

namespace Java.Util.Zip
{
	public class ZipEntry : Java.Lang.Object
	{
		public ZipEntry(string name) { Name = name; }
		public string Name { get; }
		public bool IsDirectory => Name.EndsWith("/");
	}

	/// <summary>Reads the entries of a zip stream one after the other, as java.util.zip does.</summary>
	public class ZipInputStream : Java.Lang.Object
	{
		readonly ZipArchive _archive;
		int _index = -1;
		Stream _current;

		public ZipInputStream(Stream input)
		{
			Stream seekable = input;
			if (!input.CanSeek)
			{
				var ms = new MemoryStream();
				input.CopyTo(ms);
				ms.Position = 0;
				seekable = ms;
			}
			_archive = new ZipArchive(seekable, ZipArchiveMode.Read);
		}

		public ZipEntry NextEntry
		{
			get
			{
				_current?.Dispose();
				_current = null;
				if (++_index >= _archive.Entries.Count) return null;
				var entry = _archive.Entries[_index];
				if (!entry.FullName.EndsWith("/")) _current = entry.Open();
				return new ZipEntry(entry.FullName);
			}
		}

		/// <summary>Reads from the current entry; -1 at its end.</summary>
		public int Read(byte[] buffer, int offset, int count)
		{
			if (_current == null) return -1;
			int n = _current.Read(buffer, offset, count);
			return n == 0 ? -1 : n;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) { _current?.Dispose(); _archive.Dispose(); }
			base.Dispose(disposing);
		}
	}
}
