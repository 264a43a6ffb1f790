using System;

namespace Phototastic.Common
{
    /// <summary>
    /// Sizes of the collage model (in collage units) and of decoded and exported images (in pixels).
    /// </summary>
    public static class SizeConstants
    {
        /// <summary>The longer side of a new collage, in collage units.</summary>
        public static float MaxCollageControlSize => 1000f;

        public static float GoldenRatio => 1.618034f;

        /// <summary>Largest size (pixels) a tile or overlay image is decoded with.</summary>
        public static int MaxImageSize => 2048;

        /// <summary>Smallest size (pixels) a tile or overlay image is decoded with.</summary>
        public static int MinImageSize => 256;

        /// <summary>How far beyond <see cref="MaxImageSize"/> a free tile may be scaled up.</summary>
        public static float MaxScale => 1.5f;

        /// <summary>Longer side (pixels) of the thumbnail saved next to a collage.</summary>
        public static int CollageThumbnailSize => 400;

        public static OutputQuality OutputQuality => OutputQuality.High;

        // limits of a shape's size relative to the collage size factor
        public static float MaxTileSizeFactor => 2f;
        public static float MinTileSizeFactor => 0.05f;
        public static float MaxOverlaySizeFactor => 3f;
        public static float MinOverlaySizeFactor => 0.05f;

        /// <summary>
        /// Scales the decode size of the tile images down when a collage has more than 4 tiles,
        /// so that all decoded images together keep about the memory of 4 full-size ones.
        /// </summary>
        public static double GetNumTilesFactor(int numTiles)
        {
            return numTiles <= 4 ? 1d : Math.Sqrt(4d / numTiles);
        }

        public static class Android
        {
            public static float AdornerButtonSizeInDp => 36f;

            public static int MaxStickerSize => 1024;
        }
    }
}
