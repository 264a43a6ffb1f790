/*
 * Builds plain collage states that set photos in a single row or column. GetVariableSizeStitch
 * adds one tile per aspect ratio along the chosen axis, holds the other side fixed and sizes the
 * collage to the tiles' extent. GetFixedSizeStitch passes it identical aspects. GetStitchFromSizes
 * pads the size list to a minimum count, then picks one of the two. Each state gets new Key and Id
 * GUIDs, a 0.1 border, a white background and the current state version.
 */
using Galdaria.Common.Portable.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using Phototastic.Common.CollageModel.CollageState;
using Phototastic.Common.CollageModel.CollageState.Collage;
using Phototastic.Common.CollageModel.CollageState.ContainedShapeStates;
using Phototastic.Common.CollageModel.CollageState.Overlay;
using Phototastic.Common.CollageControls;
using Phototastic.Common.Constants;
using Galdaria.Common.Portable.Brushes.Color;

namespace Phototastic.Common.CollageStore
{
	public class TemplateStitcher
	{
		public enum Orientation
		{
			Horizontal,
			Vertical,
		}

		public enum Type
		{
			Fixed,
			Variable,
		}
		
		public static CollageState GetFixedSizeStitch(int numPhotos, Size2 photoSize, Orientation o)
		{
			// numPhotos copies of one aspect; the float cast keeps fractions, so 3/2 gives 1.5,
			// not 1.
			var aspects = Enumerable.Range(0, numPhotos).Select(s => (float)photoSize.Width / photoSize.Height);
			// The shared side is the height for a row and the width for a column.
			var uniformPhotoSize = o == Orientation.Horizontal ? photoSize.Height : photoSize.Width;
			return GetVariableSizeStitch(aspects, uniformPhotoSize, o);
		}

		public static CollageState GetVariableSizeStitch(IEnumerable<float> photoAspects, float photoSize, Orientation o)
		{
			var state = new CollageState
			{
				Key = Guid.NewGuid().ToString(),
				Id = Guid.NewGuid().ToString(),
				TileStates = new List<TileState>(),
				OverlayStates = new List<OverlayState>(),
				StrokeBrush = new SerializableSolidColorBrush { Color = ColorConstants.DefaultCollageFrameColor },
				CollageBorder = new BorderState { HorizontalBorderRatio = 0.1f, VerticalBorderRatio = 0.1f },
				BackgroundBrush = SerializableBrushWithEffectFactory.GetBackgroundBrush(SerializableSolidColorBrush.White),
				IsNormalCollage = true,
				Version = GlobalConstants.CollageStateVersion
			};
 
			// ptr moves along x for rows and ptr2 along y for columns; the other stays 0, so tiles
			// abut without gaps.
			var ptr = 0f;
			var ptr2 = 0f;
			foreach (var aspect in photoAspects)
			{
				var photoWidth = photoSize;
				var photoHeight = photoSize;
				// A row keeps the height at photoSize and sets width = photoSize × aspect, while a
				// column keeps the width and sets height = photoSize / aspect. With photoSize 100
				// and aspect 1.5, a row tile is 150×100 and a column tile is 100×66.7.
				if (o == Orientation.Horizontal)
				{
					photoWidth *= aspect;
				}
				else
				{
					photoHeight /= aspect;
				}

				var tinfo = new TileState(ptr, ptr2, photoWidth, photoHeight);

				state.TileStates.Add(tinfo);

				if (o == Orientation.Horizontal)
				{
					ptr += photoWidth;
				}
				else
				{
					ptr2 += photoHeight;
				}
			}

			// The collage size is the largest MaxX and MaxY of the tiles; Max throws on an empty
			// list, so at least one aspect is required.
			state.Width = state.TileStates.Max(t => t.MaxX);
			state.Height = state.TileStates.Max(t => t.MaxY);
			return state;
		}

		public static CollageState GetStitchFromSizes(
			Orientation o,
			int minNumPhotos,
			Type type,
			List<Size2> sizes)
		{
			var size = SizeConstants.MaxCollageControlSize;
			// Truncated to whole units: a size of 1000 with 3 slots gives 333.
			float photoSize = (int)(size / Math.Max(sizes.Count, minNumPhotos));
			// Placeholder size: row photos are photoSize wide and photoSize / GoldenRatio tall;
			// column photos are photoSize × GoldenRatio wide and photoSize tall.
			var photoSizeSize = o == Orientation.Horizontal
				? new Size2((int)photoSize, (int)(photoSize / SizeConstants.GoldenRatio))
				: new Size2((int)(photoSize * SizeConstants.GoldenRatio), (int)photoSize);

			// Pads the caller's list in place, so the passed List grows to minNumPhotos.
			while (sizes.Count() < minNumPhotos)
			{
				sizes.Add(photoSizeSize);
			}

			// Fixed uses only the count and the placeholder size. Variable keeps each size's
			// aspect with photoSize as the shared side.
			var state = type == Type.Fixed ?
				GetFixedSizeStitch(
					sizes.Count,
					photoSizeSize,
					o)
				: GetVariableSizeStitch(
					sizes.Select(s => (float)s.Width / s.Height),
					photoSize,
					o);

			return state;
		}
	}
}
