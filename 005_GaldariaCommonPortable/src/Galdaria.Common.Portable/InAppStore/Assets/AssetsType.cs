/*
 * Categories of store assets, covering single item kinds such as stickers, fonts or frames and
 * plural collection kinds such as Stickers, Frames or Patterns.
 */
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

        FancyProduct,
        GenericFrameAndStroke,
        Frame,
        Text,
        Shape,
        Design,
        Filters,
        Labels,
        LabelsPacks,
        Stickers,
        Frames,
        Backgrounds,
        Colors,
        Gradients,
        Patterns,
        PhotoLabels,
        Textures,

        /// <summary>
        /// Aliases share an earlier member's value, so Undefined equals None and the BW variants
        /// equal Color and Gradient; a switch cannot hold separate case labels for an alias and its
        /// original.
        /// </summary>
        Undefined = None,
        BWColor = Color,
        BWGradient = Gradient,
    };
}
