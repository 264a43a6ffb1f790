/*
 * Fixed colors for adorners, shadows, frames and empty tiles. The adorner color is read from the
 * current environment on each access and differs on Android.
 */
using Phototastic.Common.Environment;
using Galdaria.Common.Portable.Media;

namespace Phototastic.Common.Constants
{
	public static class ColorConstants
	{
		public static Color AdornerColor => CommonAppEnvironment.Current.IsAndroid ? Color.FromArgb(255, 222, 78, 99) :
							 Color.FromArgb(255, 12, 12, 14);

		public static Color DefaultShadowColor => Color.Black;

		public static Color DefaultPhotoFrameColor => Color.FromArgb(255, 214, 48, 72);
		public static Color DefaultCollageFrameColor => Color.FromArgb(255, 224, 176, 160);
		/// <summary>
		/// Unlike the other expression-bodied members, this one is computed once and stored.
		/// </summary>
		public static Color EmptyTileBackgroundColor { get; } = Color.FromArgb(255, 202, 205, 212);
	}
} 
