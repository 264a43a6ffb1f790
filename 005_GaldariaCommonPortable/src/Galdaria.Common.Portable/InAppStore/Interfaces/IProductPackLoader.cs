/*
 * Loads a single product pack from its folder and returns a result object rather than the bare
 * model.
 */
using PCLStorage;

using System.Threading.Tasks;

namespace Galdaria.Common.Portable.InAppStore.Interfaces
{
    public interface IProductPackLoader
    {
        Task<IProductPackLoadResult> LoadProductFromFolder(IFolder productFolder);
    }
}
