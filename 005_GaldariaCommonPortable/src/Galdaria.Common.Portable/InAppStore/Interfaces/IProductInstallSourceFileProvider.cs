/*
 * Gives the folder holding installation files and opens a product's file using the given collision
 * option.
 */
using PCLStorage;

using System.Threading.Tasks;

namespace Galdaria.Common.Portable.InAppStore.Interfaces
{
    public interface IProductInstallSourceFileProvider
    {
        Task<IFile> GetInstallationFile(IProductDescription product, CreationCollisionOption opts);
        IFolder InstallationSourceFolder { get; }
    }
}
