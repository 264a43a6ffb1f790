/*
 * Storage locations a file can live in: roaming, local or temporary.
 */
namespace Galdaria.Common.Portable.Interfaces
{
    public enum StorageType
    {
        Roaming,
        Local,
        Temporary,
    }
}
