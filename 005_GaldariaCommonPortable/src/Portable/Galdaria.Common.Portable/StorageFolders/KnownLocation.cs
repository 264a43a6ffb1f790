namespace Galdaria.Common.Portable.StorageFolders
{
    public enum KnownLocation
    {
        InstalledProductsFolder,
        PredefinedProductsFolder,
        ApplicationLocalFolder,
        TempFolder,
        ProductsDownloadFolder,
        ApplicationPackage,
        DownloadedDesignsFolder,
    }
}
