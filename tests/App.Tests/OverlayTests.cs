using System.Linq;
using Android.Host;
using Android.Views;
using Galdaria.Common.Platform.Controls.ZoomControl;
using Galdaria.Common.Platform.Extensions;
using Galdaria.Common.Platform.Gestures;
using Galdaria.Common.Portable.Brushes.Color;
using Galdaria.Common.Portable.Brushes.Image;
using Galdaria.Common.Portable.Media;
using Phototastic.Common.CollageControls.ContainedShapes;
using Phototastic.Common.CollageModel.CollageState.Overlay;
using Phototastic.Common.Environment;
using PhototasticAndroid.Controls.CollageControls.Tile;
using PhototasticAndroid.Controls.Shapes.Adorners.AdornerElements;
using PhototasticAndroid.Extensions;
using PhototasticAndroid.Screens.CollageCreation;
using Xunit;

namespace App.Tests
{
	/// <summary>
	/// Text and stickers (J20, J21), arranging shapes and undo/redo (J22, J23) in the editor, with the
	/// content server (stickers, labels) in-process. Gestures go as the device's fingers through the app's own touch dispatch.
	/// </summary>
	[Collection("phone")]
	public class OverlayTests : IClassFixture<ServerFixture>
	{
		private readonly PhoneFixture _phone;

		public OverlayTests(PhoneFixture phone, ServerFixture server)
		{
			_phone = phone;
		}

		private string Run(string command) => _phone.Device.Run(command);

		private CollageController Controller => UiThread.Send(() => ((CollageCreationActivity)_phone.Device.Activity).CollageController);

		private TextState Text => UiThread.Send(() => Controller.CollageState.OverlayStates.OfType<TextState>().SingleOrDefault());

		private StickerShape Sticker => UiThread.Send(() => Controller.CollageShape.ShapeRegister.ContainedShapes.OfType<StickerShape>().SingleOrDefault());

		private static UndoRedoChain Chain => CommonAppEnvironment.Current.AppState.UndoRedoChain;

		/// <summary>Three gallery photos in the first three-tile template, in the editor.</summary>
		private void OpenEditor()
		{
			_phone.StartApp();
			Run("tap chooseFromPhotos");
			foreach (var position in new[] { 1, 2, 3 })
				Run("item select_image_recyclerView " + position);
			Run("tap done_button");
			Assert.Contains("[CollageCreationActivity]", Run("item colageTemplatesRecyclerView 0"));
		}

		private string AddText(string words)
		{
			Run("tap menu_icon");
			Assert.Contains("dialog AlertDialog", Run("tap Text"));
			Run("type EditText " + words);
			return Run("tap Ok");
		}

		private void AddAndSelectSticker()
		{
			Run("tap menu_icon");
			Run("tap Add sticker");
			Run("tap selector 2");
			Run("back");
			var sticker = Sticker.State;
			Tap(OnContainer(sticker.CenterX, sticker.CenterY));
			Assert.Same(Sticker, UiThread.Send(() => Controller.SelectedShape));
		}

		/// <summary>A point of the collage (overlay coordinates) in the pixels of the collage container, where the fingers go.</summary>
		private (int x, int y) OnContainer(float x, float y) => UiThread.Send(() =>
		{
			var view = Controller.CollageShape.GetView();
			var p = new[] { x, y };
			view.Matrix.MapPoints(p);
			var parent = (ViewGroup)view.Parent;
			return ((int)(view.Left - parent.ScrollX + p[0]), (int)(view.Top - parent.ScrollY + p[1]));
		});

		private (int x, int y) TileCentre(int index)
		{
			var (x, y) = UiThread.Send(() =>
			{
				var tile = Controller.Tiles.ElementAt(index);
				return (Controller.CollageShape.HorizontalShapesOffset + tile.X + tile.Width / 2, Controller.CollageShape.VerticalShapesOffset + tile.Y + tile.Height / 2);
			});
			return OnContainer(x, y);
		}

		private string Drag((int x, int y) from, (int x, int y) to) => Run($"drag collage_creation_collage_container {from.x} {from.y} {to.x} {to.y}");

		private string Tap((int x, int y) at) => Drag(at, at);

		/// <summary>The gallery copies the tiles show, in tile order.</summary>
		private string[] TilePhotos() => UiThread.Send(() => Controller.Tiles
			.Select(t => (t.State.SwitchableImageBrush?.CurrentBrushProvider as SerializableImageBrushFromFolderKey)?.RelativePath).ToArray());

		[Fact]
		public void J20_TextIsAddedWithItsWordsAndStyled()
		{
			OpenEditor();
			var screen = AddText("Hello there");
			Assert.Equal("Hello there", Text.Text);
			Assert.Contains("- TextControl", screen);
			Assert.Contains("- AdornerRotateButton", screen);
			Assert.Contains("\"Background color\"", screen);

			Run("item submenu_recycler_view 1");   // Font: a font of the app's assets
			Run("tap Handwriting");
			Run("tap font_item_text_view");
			Assert.Equal("Lobster-Regular.ttf", Text.TextOptions.FontFamilyName);

			Run("item submenu_recycler_view 2");   // Color: the fill, then the outline with its width
			// the taller colour menu zooms the collage again: the text turned by its button gets buttons sized for the new zoom
			var button = UiThread.Send(() => ((ViewGroup)Controller.CollageShape.GetView()).GetChildren().OfType<AdornerRotateButton>().Single());
			var from = OnContainer(button.Center.X, button.Center.Y);
			Drag(from, (from.x + 40, from.y - 40));
			Assert.Equal(UiThread.Send(() => 1 / ((ZoomLayout)Controller.CollageShape.GetView().Parent).Scale), button.ScaleX, 3);
			Run("tap text_color_item_selector 4");
			var fill = Assert.IsType<SerializableSolidColorBrush>(Text.ForegroundBrush).Color;
			Assert.NotEqual(Color.Black, fill);
			Run("tap textOutlineLinearLayout");
			Run("tap text_color_item_selector 2");
			Assert.IsType<SerializableSolidColorBrush>(Text.TextOptions.StrokeBrush);
			Run("seek Outline size 50");
			Assert.Equal(0.5f, Text.TextOptions.StrokeWidthRatio, 2);

			Run("item submenu_recycler_view 3");   // BgColor: a label from the server, read as a nine-patch
			Run("tap Labels");
			Run("tap selector 1");
			Assert.IsAssignableFrom<IImageBrushProvider>(Text.BackgroundBrush.Brush);
			Assert.NotNull(Text.NinePatch);

			Run("item submenu_recycler_view 4");   // More: alignment, bold, spacing, opacity
			Run("tap alignCenterButton");
			Run("tap BoldImageButton");
			Run("seek Opacity 60");
			Assert.Equal(TextAlignment.Center, Text.TextOptions.TextAlignment);
			Assert.True(Text.TextOptions.FontWeight > 400);
			Assert.Equal(0.6f, Text.Opacity, 2);
		}

		[Fact]
		public void J20_AnEmptyTextIsRefusedAndAnEditLeftEmptyRemovesTheText()
		{
			OpenEditor();
			AddText("\"\"");
			Assert.Null(Text);

			AddText("Hi");
			Assert.Equal("Hi", Text.Text);
			Assert.Contains("dialog AlertDialog", Run("item submenu_recycler_view 0"));   // Edit
			Run("type EditText Bye");
			Run("tap Ok");
			Assert.Equal("Bye", Text.Text);
			Run("item submenu_recycler_view 1");   // the menu takes a tap on the chosen button again for nothing
			Run("item submenu_recycler_view 0");
			Run("type EditText \"\"");
			Assert.DoesNotContain("TextControl", Run("tap Ok"));
			Assert.Null(Text);
		}

		[Fact]
		public void J21_AStickerFromTheServerIsPlacedTintedAndPremiumOnesLeadToThePurchasePage()
		{
			OpenEditor();
			AddAndSelectSticker();
			Assert.Contains("\"Remove\"", Run("screen"));

			Run("tap text_color_item_selector 4");
			var tint = UiThread.Send(() => Sticker.State.EffectBrush.TintEffect);
			Assert.NotNull(tint);
			Assert.NotEqual(Color.White, tint.Color);
			Run("seek Opacity 0");
			Assert.Equal(0.5f, Sticker.State.Opacity, 2);

			Run("back");
			Run("tap menu_icon");
			Run("tap Add sticker");
			Run("drag selector 200 100 -900 100");
			Assert.Contains("[SubscriptionActivity]", Run("tap premium_image"));
		}

		[Fact]
		public void J22_ATapLongAfterADoubleTapIsASingleTap()
		{
			var gestures = new CombinedGestureListener();
			bool DoubleTap(long time)
			{
				foreach (var (action, at) in new[] { (MotionEventActions.Down, time), (MotionEventActions.Up, time + 50) })
				{
					var e = MotionEvent.Obtain(time, at, action, 100, 100, 0);
					gestures.OnTouchEvent(e, e);
				}
				return gestures.DoubleTap;
			}
			Assert.False(DoubleTap(1000));
			Assert.True(DoubleTap(1200));
			Assert.False(DoubleTap(5000));
		}

		[Fact]
		public void J22_J23_PanSwapAndRotateThroughTheDispatchers_UndoAndRedoStepThroughThem()
		{
			OpenEditor();
			var control = UiThread.Send(() => (TileControl)Controller.Tiles.First().Control);
			float PanX() => UiThread.Send(() => ((TileBrush)control.TileBrush).TexCoordCalculator._matrix.TransX);

			// pan: the first tile's (wide) photo moves sideways with the finger and stays inside its tile
			var before = PanX();
			var centre = TileCentre(0);
			Drag(centre, (centre.x + 60, centre.y));
			Assert.InRange(PanX() - before, 30, 70);

			// swap: the photo dropped onto the second tile changes places with its photo
			var photos = TilePhotos();
			Drag(TileCentre(0), TileCentre(1));
			Assert.Equal(new[] { photos[1], photos[0], photos[2] }, TilePhotos());

			Assert.Contains("collageCreation_layout_RedoButton ImageButton disabled", Run("screen"));
			Assert.DoesNotContain("collageCreation_layout_RedoButton ImageButton disabled", Run("tap collageCreation_layout_UndoButton"));
			Assert.Equal(photos, TilePhotos());
			Run("tap collageCreation_layout_RedoButton");
			Assert.Equal(new[] { photos[1], photos[0], photos[2] }, TilePhotos());

			// rotate: the adorner's button turned a quarter about the sticker turns and scales it
			AddAndSelectSticker();
			var button = UiThread.Send(() => ((ViewGroup)Controller.CollageShape.GetView()).GetChildren().OfType<AdornerRotateButton>().Single().Center);
			var from = OnContainer(button.X, button.Y);
			var c = OnContainer(Sticker.State.CenterX, Sticker.State.CenterY);
			Drag(from, (c.x - (from.y - c.y), c.y + (from.x - c.x)));
			var rotation = Sticker.State.Rotation;
			Assert.InRange(rotation, 60, 120);
			Assert.NotEqual(1f, Sticker.State.Scale.X);

			Run("tap collageCreation_layout_UndoButton");
			Assert.Equal(0, Sticker.State.Rotation);
			Assert.Equal(1f, Sticker.State.Scale.X);
			Run("tap collageCreation_layout_RedoButton");
			Assert.Equal(rotation, Sticker.State.Rotation);
			Assert.True(Chain.CanUndo);
			Assert.False(Chain.CanRedo);
		}
	}
}
