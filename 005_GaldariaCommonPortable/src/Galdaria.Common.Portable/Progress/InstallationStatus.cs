/*
 * Installation states of a product, from unknown through pending and busy to installed or failed.
 */
namespace Galdaria.Common.Portable.Progress
{
    public enum InstallationStatus
    {
        Unknown,
        NotInstalled,
        PendingInstall,
        Busy,
        Installed,
        Failed
    }
}
