/*
 * Loads the installed product packs and returns their load results as a list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Galdaria.Common.Portable.InAppStore.Interfaces
{
    public interface IInstalledProductPacksLoader
    {
        Task<List<IProductPackLoadResult>> LoadProducts();
    }
}
