/*
 * Installs or uninstalls one product, exposing the folder provider that determines its
 * destination.
 */
using System.Threading.Tasks;

namespace Galdaria.Common.Portable.InAppStore.Interfaces
{
    public interface IProductInstaller
    {
        IProductInstallDestinationFolderProvider InstallDestinationFolderProvider { get; }

        Task Install();

        Task Uninstall();
    }
}
