using System.Collections.Generic;
using System.Linq;
using PCLStorage;

namespace Phototastic.Common.Imaging {
  public class ImageStore : IImageStore {
    private readonly int _maxCapacity;
    private readonly List<IFile> _files;
    public bool HasFiles { get => _files.Any(); }

    public IReadOnlyCollection<IFile> Files {
      get => _files;
    }

    public ImageStore(int maxCapacity) {
      _maxCapacity = maxCapacity;
      _files = new List<IFile>();
    }

    public void Add(IFile storageFile) {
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
