// Stand-in for Android.Content.ContentResolver/ContentValues, Android.Database.ICursor and
// Android.Provider.MediaStore (Mono.Android). The media store's image table is the device's
// Pictures folder (read live) plus the rows the app inserts; file:// and FileProvider URIs resolve
// to their files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Database;
using Android.Host;
using Uri = Android.Net.Uri;

namespace Android.Provider
{
	public static class MediaStore
	{
		public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
		public const string ExtraOutput = "output";

		public static class MediaColumns
		{
			public const string Id = "_id";
			public const string Data = "_data";
			public const string DisplayName = "_display_name";
			public const string MimeType = "mime_type";
			public const string DateAdded = "date_added";
			public const string DateModified = "date_modified";
			public const string Size = "_size";
			public const string Title = "title";
			public const string Width = "width";
			public const string Height = "height";
		}

		public static class Images
		{
			public static class ImageColumns
			{
				public const string Data = MediaColumns.Data;
				public const string BucketDisplayName = "bucket_display_name";
				public const string BucketId = "bucket_id";
				public const string DateTaken = "datetaken";
				public const string Orientation = "orientation";
			}

			public static class Media
			{
				public static Uri ExternalContentUri => Uri.Parse("content://media/external/images/media");
				public static Uri InternalContentUri => Uri.Parse("content://media/internal/images/media");
			}
		}
	}
}

namespace Android.Database
{
	public interface ICursor : IDisposable
	{
		int Count { get; }
		int Position { get; }
		string[] GetColumnNames();
		int GetColumnIndex(string columnName);
		int GetColumnIndexOrThrow(string columnName);
		bool MoveToFirst();
		bool MoveToNext();
		bool MoveToPosition(int position);
		bool IsNull(int columnIndex);
		string GetString(int columnIndex);
		int GetInt(int columnIndex);
		long GetLong(int columnIndex);
		void Close();
	}

	/// <summary>A cursor over rows held in memory.</summary>
	public class MatrixCursor : Java.Lang.Object, ICursor
	{
		readonly string[] _columns;
		readonly List<object[]> _rows = new List<object[]>();
		int _pos = -1;

		public MatrixCursor(string[] columnNames) { _columns = columnNames; }
		public void AddRow(object[] columnValues) => _rows.Add(columnValues);

		public int Count => _rows.Count;
		public int Position => _pos;
		public string[] GetColumnNames() => _columns;
		public int GetColumnIndex(string columnName) => Array.IndexOf(_columns, columnName);

		public int GetColumnIndexOrThrow(string columnName)
		{
			int i = GetColumnIndex(columnName);
			if (i < 0) throw new Java.Lang.IllegalArgumentException("column '" + columnName + "' does not exist");
			return i;
		}

		public bool MoveToPosition(int position)
		{
			_pos = Math.Max(-1, Math.Min(position, _rows.Count));
			return _pos >= 0 && _pos < _rows.Count;
		}

		public bool MoveToFirst() => MoveToPosition(0);
		public bool MoveToNext() => MoveToPosition(_pos + 1);
		object Cell(int i) => _pos >= 0 && _pos < _rows.Count && i >= 0 && i < _columns.Length ? _rows[_pos][i] : throw new Java.Lang.IllegalStateException("cursor out of range");
		public bool IsNull(int columnIndex) => Cell(columnIndex) == null;
		public string GetString(int columnIndex) => Cell(columnIndex)?.ToString();
		public int GetInt(int columnIndex) => Convert.ToInt32(Cell(columnIndex) ?? 0);
		public long GetLong(int columnIndex) => Convert.ToInt64(Cell(columnIndex) ?? 0);
		public void Close() { }
	}
}

namespace Android.Content
{
	public class ContentValues : Java.Lang.Object
	{
		readonly Dictionary<string, object> _values = new Dictionary<string, object>();
		public void Put(string key, string value) => _values[key] = value;
		public void Put(string key, int value) => _values[key] = value;
		public void Put(string key, long value) => _values[key] = value;
		public void Put(string key, bool value) => _values[key] = value;
		public void Put(string key, double value) => _values[key] = value;
		public object Get(string key) => _values.TryGetValue(key, out var v) ? v : null;
		public string GetAsString(string key) => Get(key)?.ToString();
		public bool ContainsKey(string key) => _values.ContainsKey(key);
		public ICollection<string> KeySet() => _values.Keys;
	}

	public class ContentResolver : Java.Lang.Object
	{
		public static readonly ContentResolver Instance = new ContentResolver();

		static readonly string[] ImageExtensions = { ".jpg", ".jpeg", ".png", ".webp", ".gif", ".bmp" };
		static readonly Dictionary<string, long> Ids = new Dictionary<string, long>(StringComparer.Ordinal);
		static readonly List<ContentValues> Inserted = new List<ContentValues>();

		/// <summary>The id the media store gives a file (stable for the run).</summary>
		public static long MediaId(string path)
		{
			path = Path.GetFullPath(path);
			lock (Ids)
			{
				// Ids are handed out as 1, 2, 3 and so on, in the order this process first sees
				// each full path, so they change from run to run. Android's media-store row ids
				// persist.
				if (!Ids.TryGetValue(path, out var id)) Ids[path] = id = Ids.Count + 1;
				return id;
			}
		}

		/// <summary>The content:// URI of a gallery image (what a gallery app hands out).</summary>
		public static Uri MediaUri(string path) => Uri.Parse(Android.Provider.MediaStore.Images.Media.ExternalContentUri + "/" + MediaId(path));

		static IEnumerable<string> GalleryFiles()
		{
			var pics = DeviceStorage.PicturesDir;
			var files = Directory.EnumerateFiles(pics, "*", SearchOption.AllDirectories)
				.Where(f => ImageExtensions.Contains(Path.GetExtension(f).ToLowerInvariant()));
			List<string> inserted;
			lock (Inserted) inserted = Inserted.Select(v => v.GetAsString("_data")).Where(p => p != null && File.Exists(p)).ToList();
			return files.Select(Path.GetFullPath).Concat(inserted.Select(Path.GetFullPath)).Distinct().OrderBy(f => f, StringComparer.Ordinal);
		}

		/// <summary>The file a URI stands for: file://, a media-store row, or a FileProvider URI.</summary>
		public static string PathOf(Uri uri)
		{
			if (uri == null) return null;
			switch (uri.Scheme)
			{
				case "file": return uri.Path;
				case "content":
					if (uri.Authority == "media")
					{
						if (!long.TryParse(uri.LastPathSegment, out var id)) return null;
						GalleryFiles().ToList().ForEach(f => MediaId(f));
						lock (Ids) return Ids.FirstOrDefault(kv => kv.Value == id).Key;
					}
					return AndroidX.Core.Content.FileProvider.PathOf(uri);
				default: return null;
			}
		}

		static object Column(string path, string column)
		{
			var fi = new FileInfo(path);
			switch (column)
			{
				case "_id": return MediaId(path);
				case "_data": return path;
				case "_display_name": return fi.Name;
				case "title": return Path.GetFileNameWithoutExtension(path);
				case "_size": return fi.Exists ? fi.Length : 0L;
				case "mime_type": return MimeOf(path);
				case "date_added":
				case "date_modified": return fi.Exists ? new DateTimeOffset(fi.LastWriteTimeUtc).ToUnixTimeSeconds() : 0L;
				case "datetaken": return fi.Exists ? new DateTimeOffset(fi.LastWriteTimeUtc).ToUnixTimeMilliseconds() : 0L;
				case "bucket_display_name": return fi.Directory?.Name;
				// On .NET Core and later, String.GetHashCode is randomized per process, so this
				// bucket id holds only within a run. Android derives a fixed id from the folder
				// path.
				case "bucket_id": return (long)(fi.DirectoryName ?? "").GetHashCode();
				// Always 0 here. Android reports the image's stored rotation in degrees.
				case "orientation": return 0;
				case "width":
				case "height":
					using (var codec = fi.Exists ? SkiaSharp.SKCodec.Create(path) : null)
						return codec == null ? 0 : column == "width" ? codec.Info.Width : codec.Info.Height;
				default: return null;
			}
		}

		public static string MimeOf(string path)
		{
			switch (Path.GetExtension(path).ToLowerInvariant())
			{
				case ".jpg": case ".jpeg": return "image/jpeg";
				case ".png": return "image/png";
				case ".webp": return "image/webp";
				case ".gif": return "image/gif";
				case ".bmp": return "image/bmp";
				default: return "application/octet-stream";
			}
		}

		/// <summary>Answers image-table queries (whole table or one row); selection is not supported and is ignored.</summary>
		public ICursor Query(Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
		{
			var columns = projection ?? new[] { "_id", "_data", "_display_name", "_size", "mime_type", "date_added", "date_modified", "bucket_display_name" };
			var cursor = new MatrixCursor(columns);
			IEnumerable<string> paths;
			var table = Android.Provider.MediaStore.Images.Media.ExternalContentUri.ToString();
			// sortOrder and selectionArgs are ignored as well. Table rows come in the ordinal path
			// order of GalleryFiles, not in the order requested.
			if (uri.ToString().TrimEnd('/') == table) paths = GalleryFiles();
			else
			{
				var p = PathOf(uri);
				paths = p != null && File.Exists(p) ? new[] { p } : new string[0];
			}
			foreach (var p in paths) cursor.AddRow(columns.Select(c => Column(p, c)).ToArray());
			return cursor;
		}

		/// <summary>Adds a row to the image table; the row's _data names the file.</summary>
		public Uri Insert(Uri uri, ContentValues values)
		{
			lock (Inserted) Inserted.Add(values);
			var path = values.GetAsString("_data");
			Logcat.Write('I', "MediaStore", "insert " + uri + " " + path);
			// A row without _data gives back the URI passed in, where Android returns the URI of a
			// newly created row.
			return path != null ? MediaUri(path) : uri;
		}

		public Stream OpenInputStream(Uri uri)
		{
			var p = PathOf(uri) ?? throw new Java.IO.IOException("No content provider: " + uri);
			return File.OpenRead(p);
		}

		public Stream OpenOutputStream(Uri uri)
		{
			var p = PathOf(uri) ?? throw new Java.IO.IOException("No content provider: " + uri);
			return File.Create(p);
		}

		public string GetType(Uri uri) { var p = PathOf(uri); return p == null ? null : MimeOf(p); }
	}
}
