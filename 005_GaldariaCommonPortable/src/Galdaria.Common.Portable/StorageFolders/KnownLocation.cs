/*
 * Lists named storage locations. No member is given a value, so each one's number follows its
 * declaration order from zero, and inserting or reordering members shifts the later values.
 */
namespace Galdaria.Common.Portable.StorageFolders
{
    public enum KnownLocation
    {
        /// <summary>
        /// Value 0, which is also the default for an unset KnownLocation.
        /// </summary>
        InstalledProductsFolder,
        PredefinedProductsFolder,
        ApplicationLocalFolder,
        TempFolder,
        ProductsDownloadFolder,
        ApplicationPackage,
        DownloadedDesignsFolder,
        Local,
        Global,
        Temp,
        Galdaria,
        Samples,
        Templates,
        Resources,
        AppFolder,
        DownloadFolder,
        DesignFolder,
        CollageStore,
        MobileApplicationFolder,
        AppDocuments,
    }
}
