/*
 * Where a purchase flow started, numbered implicitly from zero with no aliases; Unknown, Undefined
 * and NotSet are three separate values (6, 13 and 14), so a check for one misses the others.
 */
namespace Phototastic.Common.Environment
{
    public enum PurchaseProductOriginPage
    {
        StartPage,
        CollageSelection,
        CollageCreation,
        FancyCollageSelection,

        StartPageMediaLibraryAsk,
        StartPageCamera,

        
        Unknown,
        Designs,
        NewDesigns,
        TrendingDesigns,
        ServerAssets,
        NormalTemplates,
        Upgrade,

        Undefined,
        NotSet,
        HomePage,
        HomePageNewDesigns,
        YourCreationPage,
        CreateCollage,
        DESIGNS,
        Trending,
        AssetPack,
        TileMask,
        SimilarCollagesList
    }
}
