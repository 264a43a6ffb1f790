/*
 * Navigation destinations numbered implicitly from zero, with no aliases, so every name has its
 * own value: None is 0 and PurchaseAssets is 24. Inserting a member shifts all later values.
 */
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

        DesignsScreen,

        MainPage,
        CollageTemplateSelector,
        DesignCategoryTemplates,
        FreeModeCollageController,
        CollageCreationPage,
        CollageCreationTileContainerPage,
        CollageDesigner,
        Collage,
        CollageSharingPage,
        SubscriptionPage,
        COLLAGE_SUBSCRIPTION,
        PurchaseProductPage,
        PurchasePremium,
        PurchaseAssets
    }
}
