/*
 * Makes a resized copy of a collage state. The one-argument overload fits the state's aspect ratio
 * inside a square of MaxCollageControlSize. The two-argument overload clones the state, resizes
 * the clone only when its size differs from the target, then recalculates size factors.
 */
using Galdaria.Common.Portable.Geometry;
using Phototastic.Common.Constants;

namespace Phototastic.Common.CollageModel
{
	public class CollageDescriptionToCollageStateConverter
	{
		public static CollageState.Collage.CollageState Convert(CollageState.Collage.CollageState state)
		{
			var aspect = (float) state.Width/state.Height;
			// Landscape states keep the full width and portrait or square ones keep the full
			// height; a 2000×1000 state gives aspect 2 and a target of MaxCollageControlSize by
			// half of it.
			var size = aspect > 1
				? new Size2F(SizeConstants.MaxCollageControlSize, SizeConstants.MaxCollageControlSize/aspect)
				: new Size2F(SizeConstants.MaxCollageControlSize*aspect, SizeConstants.MaxCollageControlSize);

			return Convert(state, size);
		}

		public static CollageState.Collage.CollageState Convert(CollageState.Collage.CollageState state, Size2F size)
		{
 			// Resizing and size-factor recalculation below act on the object Clone returns, which
 			// is what the method returns.
 			state = state.Clone();
			 
			if (state.Width != size.Width || state.Height != size.Height)
			{
				state.ResizeInner(size.Width, size.Height, true);
 			}

	        state.RecalcSizeFactors();

		    return state;
		}
 
	}
}
