namespace Phototastic.Common.Environment
{
    public enum NavigationPageType
    {
        None,
        Home,
        CollageCreation,
        CreatedCollages,
        PackCreator,
        CollageSelection,
        CollageVariationSelection,

        RateAppDialog,
        DoneCollageCreationDialog,
        SubscriptionPurchase,

        DesignsScreen
    }
}
