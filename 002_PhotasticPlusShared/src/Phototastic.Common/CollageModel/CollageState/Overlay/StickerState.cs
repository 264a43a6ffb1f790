/*
 * An overlay that shows an image or SVG sticker. GetDefault accepts only image or SVG brushes,
 * wraps the brush through the factory and places the sticker by center, size and scale.
 * FileProvider pulls the backing file provider out of whichever brush kind is present, and IsSvg
 * tests that file's extension.
 */
using System;
using ProtoBuf;
using Phototastic.Common.CollageControls;
using Galdaria.Common.Portable.Brushes;
using Galdaria.Common.Portable.Brushes.Color;
using Galdaria.Common.Portable.Brushes.Image;
using Galdaria.Common.Portable.Geometry;
using Galdaria.Common.Portable.StorageFiles;
using Galdaria.Common.Portable.Extensions;

namespace Phototastic.Common.CollageModel.CollageState.Overlay
{
	[ProtoContract]
	public class StickerState : OverlayState
	{
		[ProtoMember(1)]
		public SerializableBrushWithEffect EffectBrush { get; set; } 

		public SvgBrushProvider SvgBrush => EffectBrush.Brush as SvgBrushProvider;

		/// <summary>
		/// Dereferences FileProvider and RelativePath, so it throws when no file provider is found.
		/// The check lower-cases the path, so "a.SVG" counts as SVG.
		/// </summary>
		public bool IsSvg => FileProvider.RelativePath.ToLower().EndsWith("svg");

		public FromFolderKeyStorageFileProvider FileProvider
		{
			get
			{
				var imageBrushProvider = EffectBrush.Brush as SerializableImageBrushFromFolderKey;
					// A folder-key image brush gives its provider directly. Otherwise the SVG
					// brush is used only when its document provider is file-based, and any other
					// case yields null.
					return imageBrushProvider != null ? imageBrushProvider.StorageFileProvider : (SvgBrush?.SvgDocumentProvider as SvgDocumentFromFileProvider)?.StorageFileProvider;
			}
		}

		/// <summary>
		/// Any brush other than an IImageBrushProvider or SvgBrushProvider throws ArgumentException
		/// before a state is built; the result gets a new Id, full opacity and an enabled default
		/// shadow.
		/// </summary>
		public static StickerState GetDefault(Vector2 center, Vector2 scale, Size2F size, IBrushProvider brush)
		{
			if (!(brush is IImageBrushProvider) && !(brush is SvgBrushProvider))
				throw new ArgumentException("wrong brush type");
			return new StickerState
			{
				Id = Guid.NewGuid().ToString(),
				Opacity = 1f,
				Shadow = ShadowState.GetDefault(),
				EffectBrush = SerializableBrushWithEffectFactory.GetBrushWithFill(brush),
				CenterX = center.X,
				CenterY = center.Y,
				Width = size.Width,
				Height = size.Height,
				Scale = scale,
			};
		}
	}
}
