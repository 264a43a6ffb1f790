/*
 * Event categories numbered implicitly from zero in declaration order, so inserting or reordering
 * members changes every later value; AppStart is 0 and COLLAGE_SET_TAP is 24.
 */
namespace Phototastic.Common.Environment
{
    public enum EventType
    {
        AppStart,
        RecentCollageLoaded,
        StartScreenFeatureUsed,
        FancyCollageLoaded,
        BitmapDrawError,
        PurchaseService,
        FeatureUsed,
        AppFeedback,
        BannerAds,
        AndroidPromotionClicked,

        SuspensionManager,
        Size,
        CollageState,
        PixelSize,
        HandleFileLoad,
        IgnoredException,
        ImageLoad,
        InAppBilling,
        LifeCycle,

        ButtonClick,
        Information,
        LoadedCollage,
        SubscriptionError,
        UserFeedback,
        COLLAGE_SET_TAP
    }
}
