/*
 * Debug helpers that seed the running app with sample content: a default collage, an image handler
 * for one file, a text overlay, a sticker and tile masks. They read and change shared app state
 * through CommonAppEnvironment.Current, so the environment, templates and assets must already be
 * loaded. SetCollageStateIfNotSet creates and saves a grid collage only when no collage is
 * current. DEBUG_AddTextToCollageState then writes into that current collage.
 */
using System;
using System.Threading.Tasks;
using Phototastic.Common.Environment;
using PCLStorage;
using System.Linq;
using Phototastic.Common.CollageControls.ContainedShapes;
using Galdaria.Common.Portable.Extensions;
using Phototastic.Common.CollageModel;
using Phototastic.Common.CollageModel.CollageState.Collage;
using Phototastic.Common.CollageStore.Templates;
using System.Collections.Generic;
using Galdaria.Common.Portable.Geometry;
using Phototastic.Common.CollageControls;
using Phototastic.Common.CollageModel.CollageState.Overlay;
using Phototastic.Common.ProductAssets;
using Phototastic10.Common;
using Galdaria.Common.Portable.InAppStore.Assets;
using Galdaria.Common.Portable.Imaging.Svg.Proto;
using Galdaria.Common.Portable.Media;
using Galdaria.Common.Portable.Brushes.Color;

namespace Phototastic.Common
{
	public static class DEBUG_HelpersCommon
	{
		static CommonAppEnvironment Environment => CommonAppEnvironment.Current;

		/// <summary>
		/// The new state is saved into the collage store folder before it becomes current.
		/// </summary>
		public static async Task<CollageState> SetCollageStateIfNotSet()
		{
			if (Environment.AppState.CurrentCollage == null)
			{
				var state = DEBUG_GetNormalCollageState();
				await state.SaveAsNew(Environment.AppState.CollageStoreBaseFolder);
				Environment.AppState.CurrentCollage = state;
			}
			return Environment.AppState.CurrentCollage;
		}

		static CollageState DEBUG_GetNormalCollageState()
		{
			List<CollageTemplate> gridTemplates = CommonAppEnvironment.Current.GridTemplates;
			// Takes the first grid template with at least four tiles; First throws if there is
			// none. It also marks that template as selected, then converts it to a square state
			// with MaxCollageControlSize on each side.
			var twoHor = gridTemplates.First(t => t.NumTiles >= 4);
			CommonAppEnvironment.Current.AppState.SelectedCollageTemplate.SetSelectedTemplate(twoHor);
			return CollageDescriptionToCollageStateConverter.Convert(twoHor.CollageState, new Size2F(SizeConstants.MaxCollageControlSize, SizeConstants.MaxCollageControlSize));
		}


		public static async Task<AquiredImagesHandler> GetAquiredImagesHanderWithImage(CollageShape shape, TileShape tile, string filePath)
		{
			var state = shape.State;
			var file = await FileSystem.Current.GetFileFromPathAsync(filePath);
			// Copies the file into the collage's storage under a new name. The handler gets that
			// copy together with the collage's own size cache.
			var fileProvider = await state.CopyLocallyWithNewName(file);
			var files = new List<IFile> { await fileProvider.GetFile() };
			var handler = new AquiredImagesHandler(shape, tile, files, shape.ImageSizeCache);
			await Task.Delay(1).NoSyncBack();

			return handler;
		}

		public static async Task DEBUG_AddTextToCollageState()
		{
			var state = Environment.AppState.CurrentCollage;
			// The method contains no await, so it completes synchronously. The text is appended
			// directly to the state's overlay list.
			state.OverlayStates.Add(new TextState
			{
				Id = Guid.NewGuid().ToString(),
				CenterX = 400,
				CenterY = 400,
				Rotation = 25,
				Scale = new Vector2(1, 1),
				Text = "Baaaazinga!\nFixed",
				BackgroundBrush = SerializableBrushWithEffectFactory.GetBackgroundBrush(new SerializableSolidColorBrush { Color = Galdaria.Common.Portable.Media.Color.GreenYellow }),
				ForegroundBrush = new SerializableSolidColorBrush { Color = Galdaria.Common.Portable.Media.Color.Blue },
				IsPredefined = true,
				Opacity = .7f,
				TextOptions = new TextOptionsState { FontSize = 34, FontWeight = 400, TextAlignment = TextAlignment.Right },
				ZIndex = 25
			});
		}

		public static async Task DEBUG_AddSticker(CommonCollageController controller)
		{
			// Takes the first displayed image asset whose full-size path ends with ".png", checked
			// case-sensitively. If there is none, nothing is added.
			var sticker = Environment.Assets.Stickers.SelectMany(s => s.DisplayedAssets).OfType<ImageAsset>()
				.FirstOrDefault(n => n?.FullSizePath?.EndsWith(".png") == true);

			if (sticker == null)
				return;

			await controller.AddNewSticker(sticker.FullSize);
		}

		public static async Task DEBUG_AssignMasks(CollageState state)
		{
			AssetContainerViewModel masks = Environment.Assets.TileMasks.FirstOrDefault();
			if (masks == null)
				return;

			// Uses the second and third displayed masks for the first and second tile states. A
			// mask without a Mask file sets that tile's SvgPath to null. Fewer than three
			// displayed assets, a non-TileMaskAsset, or fewer than two tile states makes First or
			// the cast throw.
			var mask =(TileMaskAsset)masks.DisplayedAssets.Skip(1).First();
			var mask1 = mask.Mask == null ? null : await SvgModel.GetFromFile(mask.Mask.FullPath);

			state.TileStates.First().Shape.SvgPath = mask1;

			mask =(TileMaskAsset)masks.DisplayedAssets.Skip(2).First();
			var mask2 = mask.Mask == null ? null : await SvgModel.GetFromFile(mask.Mask.FullPath);
			state.TileStates.Skip(1).First().Shape.SvgPath = mask2;
		}
	}
}
