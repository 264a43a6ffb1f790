/*
 * Holds image files: a read-only view, add and remove operations, and an asynchronous write of a
 * stream into a file.
 */
using PCLStorage;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.IO;

namespace Phototastic.Common.Imaging
{
    public interface IImageStore
    {
        IReadOnlyCollection<IFile> Files { get; }

        bool HasFiles { get; }

        Task StoreStream(Stream stream, IFile file);

        void Add(IFile storageFile);

        void RemoveAll();

        void Remove(IFile file);
    }
}
