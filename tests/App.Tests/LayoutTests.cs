/*
 * Exercises the editor's shape, stroke, frame, aspect, border, background and template menus while
 * ServerFixture's content server supplies the server assets. Most tests start from OpenTwoPhotos,
 * which restarts the app and builds a two-photo collage from the first template. They then tap,
 * drag and seek with Run commands and read the results from the editor's CollageController. The
 * controller and its collage state are fetched through UiThread.Send, but reads of their
 * properties outside a Send happen on the test thread.
 */
using System;
using System.Linq;
using System.Threading;
using Android.Host;
using Galdaria.Common.Portable.Brushes.Color;
using Galdaria.Common.Portable.Brushes.Image;
using Phototastic.Common.CollageModel.CollageState.Collage;
using Phototastic.Common.CollageModel.CollageState.Overlay;
using PhototasticAndroid.Controls.CollageControls.Tile;
using PhototasticAndroid.Screens.CollageCreation;
using Xunit;

namespace App.Tests
{
	/// <summary>Tile shape, stroke and frame, aspect ratio, borders, background and layout (J14-J19), with the content server.</summary>
	[Collection("phone")]
	public class LayoutTests : IClassFixture<ServerFixture>
	{
		private readonly PhoneFixture _phone;

		public LayoutTests(PhoneFixture phone, ServerFixture server)
		{
			// The server is not kept here; its fixture's setup alone points the app at it.
			_phone = phone;
		}

		string Run(string command) => _phone.Device.Run(command);

		/// <summary>
		/// The cast throws when another activity is on top, so use this only while the editor is
		/// showing.
		/// </summary>
		CollageController Controller => UiThread.Send(() => ((CollageCreationActivity)_phone.Device.Activity).CollageController);

		/// <summary>
		/// Only the fetch of the state runs on the UI thread; its properties are read afterwards by
		/// the caller.
		/// </summary>
		CollageState Collage => UiThread.Send(() => Controller.CollageState);

		/// <summary>The editor with two gallery photos side by side; optionally the left tile selected (its menu shows).</summary>
		void OpenTwoPhotos(bool selectLeftTile = false)
		{
			_phone.StartApp();
			Run("tap chooseFromPhotos");
			Run("item select_image_recyclerView 1");
			Run("item select_image_recyclerView 2");
			Run("tap done_button");
			Assert.Contains("[CollageCreationActivity]", Run("item colageTemplatesRecyclerView 0"));
			if (selectLeftTile)
				Assert.Contains("\"Shape\"", Run("drag collage_creation_collage_container 300 500 300 500"));
		}

		[Fact]
		public void J14_ServerMaskShapesTheTileAndALockedOneLeadsToThePurchasePage()
		{
			OpenTwoPhotos(selectLeftTile: true);
			// The tile object is captured once, so the later reads follow this same tile even
			// after its shape changes.
			var tile = UiThread.Send(() => Controller.CollageShape.SelectedTile);
			Assert.Contains("tile_mask_container", Run("tap select_template_caption Shape"));
			Run("tap tile_mask_container 2");
			var mask = UiThread.Send(() => tile.State.Shape.SvgPath);
			Assert.NotNull(mask);

			// the masks past the free ones carry the lock and open the purchase page; the tile keeps its shape
			Assert.Contains("tile_mask_premium_image", Run("drag tile_mask_container 150 100 -1200 100"));
			Assert.Contains("[SubscriptionActivity]", Run("tap tile_mask_premium_image"));
			// Assert.Same checks reference identity, so the tile must keep the very same path
			// object, not merely an equal one.
			Assert.Same(mask, UiThread.Send(() => tile.State.Shape.SvgPath));
		}

		[Fact]
		public void J15_CollageFrameTakesAServerFrameThenAColourWithItsWidth_TileStrokeOnlyTheSelectedTile()
		{
			OpenTwoPhotos();
			Run("tap frames_layout");
			Run("tap asset_text Frames");
			Run("tap selector 2");
			Assert.IsType<SerializableImageBrushFromFolderKey>(Collage.CollageFrameState?.FrameBrush?.Brush);

			Run("tap asset_text Colors");
			Run("tap text_color_item_selector 5");
			// The seek value is a percentage of the ratio: 50 gives 0.5 here, and 60 gives 0.6
			// below; both are compared to three decimals.
			Run("seek Size 50");
			// Choosing a colour replaces the server frame, so the frame state becomes null.
			Assert.Null(Collage.CollageFrameState);
			Assert.IsType<SerializableSolidColorBrush>(Collage.StrokeBrush);
			Assert.Equal(0.5f, Collage.StrokeWidthRatio, 3);

			// Restarts with a fresh collage, so the stroke checks do not see the collage colour
			// set above.
			OpenTwoPhotos(selectLeftTile: true);
			var selected = UiThread.Send(() => Controller.CollageShape.SelectedTile.State);
			Run("tap select_template_caption Stroke");
			Run("tap text_color_item_selector 4");
			Run("seek Size 60");
			Assert.IsType<SerializableSolidColorBrush>(selected.Outline.StrokeBrush);
			Assert.Equal(0.6f, selected.Outline.StrokeWidthRatio, 3);
			// The other tile's stroke ratio of 0 shows that the stroke went to the selected tile
			// alone.
			Assert.Equal(0f, Collage.TileStates.Single(t => t != selected).Outline.StrokeWidthRatio, 3);
		}

		[Fact]
		public void J16_AspectListGivesTheCollageTheChosenAspect()
		{
			OpenTwoPhotos();
			Assert.Contains("\"landscape\"", Run("tap effects_layout"));
			Run("tap asset_text landscape");
			Run("tap aspect_ratio_text_view 16:9");
			// 16/9f is about 1.778; with precision 2 the aspect must round to 1.78.
			Assert.Equal(16 / 9f, Collage.Aspect, 2);
		}

		[Fact]
		public void J17_BorderAndCornerSlidersChangeTheCollage()
		{
			OpenTwoPhotos();
			Run("tap effects_layout");
			Run("tap select_template_caption Rounded corners");
			Run("seek adjustmentSeekalp 40");
			Run("seek photoAdjustmentLayout 60");
			Run("seek Rounded corners 80");
			var shape = UiThread.Send(() => Controller.CollageShape);
			// From the three seeks above: 40 sets the collage border to 0.4, 60 the tile border to
			// 0.6 and 80 the corner roundness to 0.8.
			Assert.Equal(0.4f, UiThread.Send(() => shape.CollageBorderRatio), 2);
			Assert.Equal(0.6f, UiThread.Send(() => shape.TileBorderRatio), 2);
			Assert.Equal(0.8f, UiThread.Send(() => shape.TileCornerRoundnessFactor), 2);
		}

		[Fact]
		public void J18_BackgroundFromColourServerAndGalleryPhoto()
		{
			OpenTwoPhotos();
			Assert.Contains("\"Gallery\"", Run("tap background_layout"));
			Run("tap text_color_item_selector 3");
			Assert.IsType<SerializableSolidColorBrush>(Collage.BackgroundBrush.Brush);

			Run("tap asset_text Backgrounds");
			Run("tap selector 3");
			Assert.IsType<SerializableImageBrushFromFolderKey>(Collage.BackgroundBrush.Brush);
			// The same brush type as a gallery photo, so only the origin tells a server background
			// apart from a user's file.
			Assert.Equal(AssetOrigin.PhototasticServer, Collage.BackgroundBrushOrigin);

			// the gallery's photo becomes the background, not a new tile
			Assert.Contains("[ImagePickerActivity]", Run("tap asset_text Gallery"));
			Assert.Contains("[CollageCreationActivity]", Run("item select_image_recyclerView 3"));
			Assert.IsType<SerializableImageBrushFromFolderKey>(Collage.BackgroundBrush.Brush);
			Assert.Equal(AssetOrigin.UserSetFromFile, Collage.BackgroundBrushOrigin);
			// Still two tiles: the picked photo went to the background.
			Assert.Equal(2, Collage.TileStates.Count);
		}

		[Fact]
		public void J19_SimilarTemplateRelaysThePhotos()
		{
			OpenTwoPhotos();
			var photos = Collage.TileStates.Select(t => t.SwitchableImageBrush?.CurrentBrushProvider).ToList();
			// Each tile as x,y,width,height rounded to whole numbers and joined with ';', for
			// example "0,0,540,960;540,0,540,960", so two layouts compare as strings.
			string Layout() => string.Join(";", Collage.TileStates.Select(t => $"{t.X:0},{t.Y:0},{t.Width:0},{t.Height:0}"));

			// the two-photo templates: one above the other, then side by side
			Assert.Contains("aspect_ratio_container", Run("tap template_layout"));
			Run("tap aspect_ratio_container 0");
			var stacked = Layout();
			Run("tap aspect_ratio_container 1");
			Assert.NotEqual(stacked, Layout());
			// Same providers in the same order: each photo stays in its tile across the change of
			// template.
			Assert.Equal(photos, Collage.TileStates.Select(t => t.SwitchableImageBrush?.CurrentBrushProvider));

			// each photo is fitted again to cover its new tile
			var fits = UiThread.Send(() => Controller.Tiles.Select(t => (TileBrush)((TileControl)t.Control).TileBrush)
				.Select(b => (scale: b.Matrix.ScaleX, cover: b.TexCoordCalculator.FitViewportScale)).ToList());
			// A photo covers its tile when its scale is at least the fit scale; the factor 0.99
			// allows rounding, so a cover of 2.0 accepts 1.98.
			Assert.All(fits, f => Assert.True(f.scale >= f.cover * 0.99f, $"scale {f.scale} < {f.cover}"));
		}

		[Fact]
		public void J19_DesignTakesAnotherStyleAndALockedStyleLeadsToTheSubscription()
		{
			_phone.StartApp();
			Assert.Contains("[CollageCreationActivity]", Run("item TrendingDesignCategoryRecyclerView 0"));
			Assert.Equal(2, Collage.TileStates.Count);
			Assert.Contains("premium_image_view", Run("tap template_layout"));

			// the style list takes a tap a second after the last one
			Thread.Sleep(1100);
			Run("tap selector 1");
			// Style 1 of this design has three tiles and one sticker, unlike the two tiles it
			// opened with.
			Assert.Equal(3, Collage.TileStates.Count);
			Assert.Single(Collage.OverlayStates.OfType<StickerState>());

			// The same pause is needed again before the next tap is taken.
			Thread.Sleep(1100);
			Assert.Contains("[SubscriptionActivity]", Run("tap selector 2"));
		}
	}
}
