/*
 * Edits a single tile in the editor and checks its colour, filter, turn, flip and crop, along with
 * undo and redo, on the shared device. Static helpers reach the top activity's CollageController
 * on the UI thread. TilePhoto names the tile's current file, TileBitmap copies the bitmap its
 * brush holds, and TilePicture renders the tile as the screen does. A filter, turn or crop gives
 * the tile a new file, so each is checked by a changed path and by comparing pixels.
 */
using System;
using System.Linq;
using Galdaria.Common.Portable.Brushes.Color;
using Galdaria.Common.Portable.Brushes.Image;
using Phototastic.Common.CollageControls.ContainedShapes;
using PhototasticAndroid.Controls.CollageControls.Tile;
using PhototasticAndroid.Screens.CollageCreation;
using SkiaSharp;
using Xunit;

namespace App.Tests
{
	/// <summary>A tile's colour, photo filter, turn/flip and crop (J10-J13), and undo of them.</summary>
	[Collection("phone")]
	public class TileTests
	{
		private readonly PhoneFixture _phone;

		public TileTests(PhoneFixture phone)
		{
			_phone = phone;
		}

		string Run(string command) => _phone.Device.Run(command);

		/// <summary>
		/// The cast fails unless the editor is the activity on top.
		/// </summary>
		static CollageController Controller => ((CollageCreationActivity)Phototastic.Device.DeviceSession.Current.Activity).CollageController;

		static TileShape FirstTile => Android.Host.UiThread.Send(() => Controller.Tiles.First());

		/// <summary>The photo the first tile shows now (the switchable brush's current file).</summary>
		static string TilePhoto() => Android.Host.UiThread.Send(() =>
			(FirstTile.State.SwitchableImageBrush?.CurrentBrushProvider as SerializableImageBrushFromFolderKey)?.RelativePath);

		/// <summary>A copy of the bitmap the first tile draws.</summary>
		static SKBitmap TileBitmap() => Android.Host.UiThread.Send(() => ((TileBrush)((TileControl)FirstTile.Control).TileBrush).Bitmap?.Copy());

		/// <summary>The middle of what the first tile shows (inside the selection frame): the tile drawn as the screen draws it.</summary>
		static SKBitmap TilePicture() => Android.Host.UiThread.Send(() =>
		{
			var tile = (TileControl)FirstTile.Control;
			// The tile draws itself into an ARGB bitmap of its own size, just as it draws to the
			// screen.
			var picture = Android.Graphics.Bitmap.CreateBitmap(tile.Width, tile.Height, Android.Graphics.Bitmap.Config.Argb8888);
			using (var canvas = new Android.Graphics.Canvas(picture)) tile.Draw(canvas);
			using (var whole = SkiaSharp.Views.Android.AndroidExtensions.ToSKBitmap(picture))
			{
				var middle = new SKBitmap();
				// The middle half on each axis: for a 1000x800 tile the subset starts at (250,
				// 200) and is 500x400, clear of the selection frame at the edges.
				whole.ExtractSubset(middle, SKRectI.Create(tile.Width / 4, tile.Height / 4, tile.Width / 2, tile.Height / 2));
				// The subset shares pixels with whole, which the using disposes, so a copy is
				// returned.
				return middle.Copy();
			}
		});

		/// <summary>An editor with a gallery photo in a one-tile collage, the tile selected.</summary>
		void OpenPhotoTile()
		{
			_phone.StartApp();
			Run("tap chooseFromPhotos");
			// Only one photo is picked, so the picker goes straight to a one-tile editor.
			Run("item select_image_recyclerView 1");
			Assert.Contains("[CollageCreationActivity]", Run("tap done_button"));
			// A zero-length drag at that point taps the single tile, which selects it and shows
			// its panel.
			Assert.Contains("select_template_caption", Run("drag collage_creation_collage_container 540 700 540 700"));
		}

		[Fact]
		public void J11_GrayscaleFilterStaysOnTheTileAfterClosingAndUndoRemovesIt()
		{
			OpenPhotoTile();
			var original = TilePhoto();
			var panel = Run("tap select_template_caption Filter");
			Assert.Contains("\"Black & White\"", panel);
			Assert.Contains("\"Retro\"", panel);

			// Black & White opens a list of six effects; position 0 is applied next.
			Assert.Contains("items=6", Run("tap Black & White"));
			Run("tap tile_effect_container 0");
			Run("back");

			// The filter gives the tile a new file, so the path changes.
			Assert.NotEqual(original, TilePhoto());
			using (var bitmap = TileBitmap())
				foreach (var (x, y) in new[] { (0, 0), (bitmap.Width / 2, bitmap.Height / 3), (bitmap.Width - 1, bitmap.Height - 1) })
				{
					var c = bitmap.GetPixel(x, y);
					// Gray means all three channels lie within 3 of each other; this is checked at
					// two corners and at one inner point.
					Assert.True(Math.Abs(c.Red - c.Green) <= 3 && Math.Abs(c.Green - c.Blue) <= 3, $"({x},{y}) is {c}");
				}

			Run("tap collageCreation_layout_UndoButton");
			// Undo restores the original file.
			Assert.Equal(original, TilePhoto());
		}

		[Fact]
		public void J12_RotateAndFlipTurnAndMirrorTheTilePhoto()
		{
			OpenPhotoTile();
			var photo = TilePhoto();
			Run("tap select_template_caption Rotate");
			using (var original = TileBitmap())
			{
				Run("tap rotateRightButton");
				using (var turned = TileBitmap())
				{
					// A quarter turn swaps width and height.
					Assert.Equal((original.Height, original.Width), (turned.Width, turned.Height));
					foreach (var (x, y) in new[] { (0, 0), (turned.Width - 1, 5), (7, turned.Height - 1) })
						Assert.Equal(original.GetPixel(y, original.Height - 1 - x), turned.GetPixel(x, y));

					Run("tap flipHorizontalButton");
					using (var mirrored = TileBitmap())
						foreach (var (x, y) in new[] { (0, 0), (mirrored.Width - 1, 5), (7, mirrored.Height - 1) })
							Assert.Equal(turned.GetPixel(mirrored.Width - 1 - x, y), mirrored.GetPixel(x, y));
				}

				// closing keeps the turned photo as the tile's new file
				Run("back");
				Assert.NotEqual(photo, TilePhoto());
				using (var kept = TileBitmap())
					Assert.Equal((original.Height, original.Width), (kept.Width, kept.Height));
			}
		}

		[Fact]
		public void J13_CropDoneGivesTheTileTheCroppedPhotoAndUndoTheOriginal()
		{
			OpenPhotoTile();
			var original = TilePhoto();
			int width, height;
			// The uncropped size and picture are recorded first for the comparisons below.
			using (var before = TileBitmap()) (width, height) = (before.Width, before.Height);
			using var whole = TilePicture();

			var crop = Run("tap select_template_caption Crop");
			Assert.Contains("[ImageCropActivity]", crop);
			// the frame's bottom-right corner (the image fitted and centred in the view) dragged to the middle
			var (w, h) = Android.Host.UiThread.Send(() =>
			{
				var view = Phototastic.Device.DeviceSession.Current.Activity.FindViewById(PhototasticAndroid.Resource.Id.crop_image_container);
				return (view.Width, view.Height);
			});
			// The crop view fits the whole image, using the smaller ratio, and centres it, so the
			// image's bottom-right pixel is at (w + width * scale) / 2 - 1. For a 1080x1500 view
			// and a 600x400 bitmap, scale = min(1.8, 3.75) = 1.8, right = 1079 and bottom = (1500
			// + 720) / 2 - 1 = 1109.
			float scale = Math.Min((float)w / width, (float)h / height), right = (w + width * scale) / 2 - 1, bottom = (h + height * scale) / 2 - 1;
			Run($"drag crop_image_container {right} {bottom} {w / 2} {h / 2}");
			Assert.Contains("[CollageCreationActivity]", Run("tap crop_done_button"));

			Assert.NotEqual(original, TilePhoto());
			using (var after = TileBitmap())
				Assert.True(after.Width < width && after.Height < height, $"{width}x{height} -> {after.Width}x{after.Height}");
			using var cropped = TilePicture();
			Assert.NotEqual(whole.Pixels, cropped.Pixels);

			// undo shows the whole photo again, redo the crop
			Run("back");
			Run("tap collageCreation_layout_UndoButton");
			Assert.Equal(original, TilePhoto());
			using (var undone = TilePicture())
				Assert.Equal(whole.Pixels, undone.Pixels);
			Run("tap collageCreation_layout_RedoButton");
			using (var redone = TilePicture())
				Assert.Equal(cropped.Pixels, redone.Pixels);
		}

		[Fact]
		public void J10_EmptyTileGetsAColourFromTheColourDialog()
		{
			_phone.StartApp();
			Run("tap designSelecetionLayout");
			Run("item collageTemplateRecyclerView:2 0"); // the "1 photo" row's template: one empty tile
			// A zero-length drag on an empty tile offers a colour rather than a photo.
			Assert.Contains("AddTileColor", Run("drag collage_creation_collage_container 540 700 540 700"));
			var dialog = Run("tap AddTileColor");
			Assert.Contains("SetTileColorDialogView", dialog);
			// The dialog's palette lists 16 colours.
			Assert.Contains("text_color_rv RecyclerView items=16", dialog);

			Run("item text_color_rv 4");
			var brush = Android.Host.UiThread.Send(() => FirstTile.State.TileBrush) as SerializableSolidColorBrush;
			Assert.NotNull(brush);
			// Only the RGB of palette item 4 is checked, not its alpha.
			Assert.Equal((0xE5, 0x39, 0x35), (brush.Color.R, brush.Color.G, brush.Color.B));

			Run("back");
			Run("tap collageCreation_layout_UndoButton");
			// Undo returns the tile to no brush at all rather than to a default colour.
			Assert.Null(Android.Host.UiThread.Send(() => FirstTile.State.TileBrush));
		}
	}
}
