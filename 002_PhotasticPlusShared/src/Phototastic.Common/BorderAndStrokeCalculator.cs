/*
 * Converts absolute border, stroke and corner sizes to size-independent ratios and back. Each one
 * scales by a size factor of the collage, photo or SVG document and divides by a fixed constant
 * for that kind. Each width method and its ratio method are inverses: width = factor*ratio/K, and
 * ratio = width/factor*K. For example, a collage factor of 600 and a border ratio of 1 give
 * 600*1/6 = 100.
 */
using Galdaria.Common.Portable.Geometry;

namespace Phototastic.Common
{
	public static class BorderAndStrokeCalculator
	{
		const float CollageStrokeFactor = 24f;
		const float CollageBorderFactor = 6f;
		const float PhotoStrokeFactor = 20f;
		public const float PhotoBorderFactor = 12f;
		public const float SvgStrokeFactor = 20f;


		public static float GetSvgStrokeWidth(float svgDocSizeFactor, float strokeWidthRatio)
		{
			return svgDocSizeFactor * strokeWidthRatio / SvgStrokeFactor;
		}

		public static float GetSvgStrokeWidthRatio(float svgDocSizeFactor, float strokeWidth)
		{
			return strokeWidth / svgDocSizeFactor * SvgStrokeFactor;
		}

		public static float GetCollageBorderWidth(float collageSizeFactor, float borderWidthRatio)
		{
			return collageSizeFactor * borderWidthRatio / CollageBorderFactor;
		}

		public static float GetCollageBorderWidthRatio(float collageSizeFactor, float borderWidth)
		{
			return borderWidth / collageSizeFactor * CollageBorderFactor;
		}

		public static float GetCollageStrokeWidth(float collageSizeFactor, float strokeWidthRatio)
		{
			return collageSizeFactor * strokeWidthRatio / CollageStrokeFactor;
		}

		public static float GetCollageStrokeWidthRatio(float collageSizeFactor, float strokeWidth)
		{
			return strokeWidth / collageSizeFactor * CollageStrokeFactor;
		}

		/// <summary>
		/// Only the photo stroke is limited. The ratio is multiplied by factor/20, NaN becomes 0,
		/// and the result is clamped to [0, factor/20]. With a factor of 400, any ratio above 1
		/// gives 20.
		/// </summary>
		public static float GetPhotoStrokeWidth(float photoSizeFactor, float strokeWidthRatio)
		{
			var maxStrokeSize = photoSizeFactor / PhotoStrokeFactor;
			float val = strokeWidthRatio * maxStrokeSize;

			if (float.IsNaN(val))
				val = 0;

			val = MathUtil.Clamp(val, 0, maxStrokeSize);
			return val;
		}

		/// <summary>
		/// Nothing is clamped here. A zero tileSizeFactor gives infinity, or NaN when strokeWidth
		/// is also zero.
		/// </summary>
		public static float GetPhotoStrokeWidthRatio(float tileSizeFactor, float strokeWidth)
		{
			return strokeWidth / tileSizeFactor * PhotoStrokeFactor;
		}

		public static float GetPhotoBorderWidth(float photoSizeFactor, float borderRatio)
		{
			return photoSizeFactor * borderRatio / PhotoBorderFactor;
		}

		/// <summary>
		/// The radius is a quarter of the photo factor times the ratio; for example, 200 and 0.5
		/// give 25.
		/// </summary>
		public static float GetCornerRoundness(float photoSizeFactor, float radiusRatio)
		{
			return photoSizeFactor * radiusRatio / 4f;
		}
	}
}
