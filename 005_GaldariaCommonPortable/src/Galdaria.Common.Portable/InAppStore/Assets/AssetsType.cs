namespace Galdaria.Common.Portable.InAppStore.Assets
{
    public enum AssetType
    {
        None,
        FancyCollage,
        NormalCollage,
        CollageFrame,
        Background,
        Sticker,
        TileFrame,
        TextSticker,
        TileMask,
        Color,
        Gradient,
        Font,
        Effect,
        Light,
    };
}
