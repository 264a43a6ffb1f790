/*
 * Keeps an in-memory list of image files that is capped at the capacity given to the constructor,
 * and can first write an incoming stream into a file before keeping it. Files beyond the cap are
 * silently not kept, although StoreStream still writes their contents.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using PCLStorage;

namespace Phototastic.Common.Imaging {
  public class ImageStore : IImageStore {
    private readonly int _maxCapacity;
    private readonly List<IFile> _files;
    public bool HasFiles { get => _files.Any(); }

    public IReadOnlyCollection<IFile> Files {
      // Hands out the list object itself as a read-only collection, so callers see later additions
      // and removals.
      get => _files;
    }

    public ImageStore(int maxCapacity) {
      _maxCapacity = maxCapacity;
      _files = new List<IFile>();
    }

    /// <summary>
    /// Writes the stream (e.g. a photo handed over by another app) into the file and keeps the file.
    /// </summary>
    public async Task StoreStream(Stream stream, IFile file) {
      using (var target = await file.OpenAsync(PCLStorage.FileAccess.ReadAndWrite)) {
        // Truncating first means that bytes from an older, longer file content cannot remain after
        // the copied data.
        target.SetLength(0);
        await stream.CopyToAsync(target);
      }
      Add(file);
    }

    public void Add(IFile storageFile) {
      // When the list is full, the file is ignored without an error.
      if (_files.Count < _maxCapacity) _files.Add(storageFile);
    }

    public void RemoveAll() {
      _files.Clear();
    }

    public void Remove(IFile file) {
      _files.Remove(file);
    }
  }
}
