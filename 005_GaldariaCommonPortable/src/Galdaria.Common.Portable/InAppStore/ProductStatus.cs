namespace Galdaria.Common.Portable.InAppStore
{
    /// <summary>
    /// Stored as protobuf field 2 of IProductDescription, so keep the member order.
    /// </summary>
    public enum ProductStatus
    {
        //Product à télécharger
        Free,

        //Produit à acheter
        NotPurchased,

        //Produit acheté
        Purchased
    }
}
