/*
 * Drives the app on the shared fixture device to check picking gallery photos into a collage,
 * filling an empty tile, and saving and sharing the result. Each test restarts the app from the
 * launcher and sends text commands through Run. The asserts then search the returned screen dump
 * for activity names, view ids and texts. TilePhotos reads the current collage on the UI thread
 * and names each tile's photo by comparing bytes with the fixture's originals, so a test can check
 * which photo landed where. The device is shared, so state one test leaves, such as saved collages
 * or revoked permissions, is seen by the next.
 */
using System;
using System.IO;
using System.Linq;
using Android.Views;
using Galdaria.Common.Portable.Brushes.Image;
using Phototastic.Common.Environment;
using PhototasticAndroid.Controls.CollageControls.Tile;
using SkiaSharp;
using Xunit;

namespace App.Tests
{
	/// <summary>Pick photos into an automatic collage (J3, J9); save it to the gallery and share it (J24, J25).</summary>
	[Collection("phone")]
	public class PhotosTests
	{
		private readonly PhoneFixture _phone;

		public PhotosTests(PhoneFixture phone)
		{
			_phone = phone;
		}

		string Run(string command) => _phone.Device.Run(command);

		string Gallery(string name) => Path.Combine(_phone.DeviceDir, "Pictures", name);

		/// <summary>
		/// Only files matching image-*.jpg in the gallery's collage folder count; a missing folder
		/// gives an empty array, so before/after comparisons also work on a fresh device.
		/// </summary>
		string[] SavedCollages() => Directory.Exists(Gallery("Phototastic"))
			? Directory.GetFiles(Gallery("Phototastic"), "image-*.jpg") : new string[0];

		/// <summary>In the picker, selects every photo of each named folder (the spinner groups them), then goes
		/// back to "All images" (the picker remembers its last folder) and taps Done.</summary>
		string PickPhotos(params string[] folders)
		{
			Assert.Contains("[ImagePickerActivity]", Run("tap chooseFromPhotos"));
			foreach (var folder in folders)
			{
				// Spinner positions 1 to 10 are tried in turn until a dump shows the folder name
				// in quotes or contains the text device:, which ends the scan; the next assert
				// fails if the folder name was not the reason it stopped.
				var shown = Enumerable.Range(1, 10).Select(i => Run("item folder_selection_spinner " + i))
					.First(s => s.Contains($"\"{folder}\"") || s.Contains("device:"));
				Assert.Contains($"\"{folder}\"", shown);
				// Each file of the fixture folder is selected by list position, so this relies on
				// the picker showing exactly that folder's photos from position 1 on.
				int photos = Directory.GetFiles(Gallery(folder)).Length;
				for (int position = 1; position <= photos; position++)
					Run("item select_image_recyclerView " + position);
			}
			Run("item folder_selection_spinner 0");
			return Run("tap done_button");
		}

		/// <summary>The fixture photo each tile of the current collage shows (by the copied file's content), in tile order.</summary>
		string[] TilePhotos()
		{
			// The tile states are copied into a list on the UI thread; the file reads below then
			// run on the test thread.
			var tiles = Android.Host.UiThread.Send(() => CommonAppEnvironment.Current.AppState.CurrentCollage.TileStates.ToList());
			var originals = new[] { "Camera/red.jpg", "Camera/green.jpg", "Holiday/blue.jpg" };
			return tiles.Select(t =>
			{
				// A tile without a folder-key image brush maps to null, as the empty tiles in J9
				// do; a file matching no original maps to "?".
				var brush = t.SwitchableImageBrush?.CurrentBrushProvider as SerializableImageBrushFromFolderKey;
				if (brush == null) return null;
				var copy = File.ReadAllBytes(brush.GetImageFile().GetAwaiter().GetResult().Path);
				// The tile holds a copied file, so the match is made by identical bytes rather
				// than by path.
				return originals.FirstOrDefault(o => File.ReadAllBytes(Gallery(o)).AsSpan().SequenceEqual(copy)) ?? "?";
			}).ToArray();
		}

		/// <summary>Opens the editor with the three photos in the template's first 3-tile grid.</summary>
		void EditorWithThreePhotos()
		{
			_phone.StartApp();
			Assert.Contains("[SelectTemplateForPhotosActivity]", PickPhotos("Camera", "Holiday"));
			Assert.Contains("[CollageCreationActivity]", Run("item colageTemplatesRecyclerView 0"));
		}

		[Fact]
		public void J3_ThreePhotosGoThroughATemplateIntoThreeTiles()
		{
			EditorWithThreePhotos();

			var tiles = TilePhotos();
			Assert.Equal(3, tiles.Length);
			// Sorting makes the check independent of which tile got which photo; ordinal order
			// puts Camera/green before Camera/red before Holiday/blue.
			Assert.Equal(new[] { "Camera/green.jpg", "Camera/red.jpg", "Holiday/blue.jpg" }, tiles.OrderBy(t => t));
			// each photo fills its tile and is centred in it
			var placements = Android.Host.UiThread.Send(() => Descendants(_phone.Device.Activity.FindViewById(PhototasticAndroid.Resource.Id.collage_creation_collage_container))
				.OfType<TileControl>().Select(t => (t.Width, t.Height, brush: (TileBrush)t.TileBrush))
				.Select(t => (t.Width, t.Height, t.brush.Bitmap.Width, t.brush.Bitmap.Height, t.brush.Matrix)).ToList());
			Assert.Equal(3, placements.Count);
			foreach (var (width, height, bitmapWidth, bitmapHeight, m) in placements)
			{
				// Cover fit: the larger axis ratio makes the bitmap fill the tile on both axes,
				// and the overflow is split evenly. For a 300x400 tile and a 600x400 bitmap, scale
				// = max(0.5, 1) = 1, TransX = (300 - 600) / 2 = -150 and TransY = 0.
				Assert.Equal(Math.Max((float)width / bitmapWidth, (float)height / bitmapHeight), m.ScaleX, 3);
				Assert.Equal((width - bitmapWidth * m.ScaleX) / 2, m.TransX, 0);
				Assert.Equal((height - bitmapHeight * m.ScaleY) / 2, m.TransY, 0);
			}
		}

		[Fact]
		public void J3_OnePhotoGoesStraightIntoTheEditor()
		{
			_phone.StartApp();
			// With a single photo the template selection step is skipped and the picker opens the
			// editor directly.
			Assert.Contains("[CollageCreationActivity]", PickPhotos("Holiday"));
			Assert.Equal(new[] { "Holiday/blue.jpg" }, TilePhotos());
		}

		[Fact]
		public void J9_AnEmptyTileOffersTheGalleryAndTakesThePickedPhoto()
		{
			_phone.StartApp();
			Run("tap designSelecetionLayout");
			// Row 3 of the template lists holds the two-photo templates, so its first template
			// gives two empty tiles.
			Run("item collageTemplateRecyclerView:3 0");
			Assert.Contains("[CollageCreationActivity]", Run("item variation_recycler_view 0"));
			Assert.Equal(new string[] { null, null }, TilePhotos());

			// a tap in the middle of the first tile
			var (x, y) = Android.Host.UiThread.Send(() =>
			{
				var container = _phone.Device.Activity.FindViewById(PhototasticAndroid.Resource.Id.collage_creation_collage_container);
				var tile = Descendants(container).OfType<TileControl>().First();
				int[] c = new int[2], t = new int[2];
				container.GetLocationInWindow(c);
				tile.GetLocationInWindow(t);
				// Both window locations are taken so the tile's centre can be given in the
				// container's own coordinates, which the drag command uses.
				return (t[0] - c[0] + tile.Width / 2, t[1] - c[1] + tile.Height / 2);
			});
			// A drag whose start and end are the same point acts as a tap there.
			var popup = Run($"drag collage_creation_collage_container {x} {y} {x} {y}");
			Assert.Contains("ChooseImage", popup);
			Assert.Contains("TakePhoto", popup);

			Run("tap ChooseImage");
			// Unlike PickPhotos, this scan starts at spinner position 0.
			var folder = Enumerable.Range(0, 10).Select(i => Run("item folder_selection_spinner " + i)).First(s => s.Contains("\"Holiday\"") || s.Contains("device:"));
			Assert.Contains("\"Holiday\"", folder);
			// Holiday holds only blue.jpg, so its first item is that photo; picking it returns to
			// the editor.
			Assert.Contains("[CollageCreationActivity]", Run("item select_image_recyclerView 1"));
			Assert.Contains("Holiday/blue.jpg", TilePhotos());
		}

		static System.Collections.Generic.IEnumerable<View> Descendants(View v)
		{
			// Pre-order, depth first: the view itself, then each child's subtree in child order; a
			// view that is not a group yields only itself.
			yield return v;
			if (v is ViewGroup g)
				for (int i = 0; i < g.ChildCount; i++)
					foreach (var c in Descendants(g.GetChildAt(i)))
						yield return c;
		}

		[Fact]
		public void J24_SaveWritesTheCollageAsAJpegIntoTheGallery()
		{
			EditorWithThreePhotos();
			var tiles = TilePhotos();
			// The collage is read before saving so that its key and tile layout can be compared
			// with what was saved.
			var state = Android.Host.UiThread.Send(() => CommonAppEnvironment.Current.AppState.CurrentCollage);
			var before = SavedCollages();

			Assert.Contains("saveCollageLayout", Run("tap collageCreation_layout_ButtonDone"));
			var saved = Run("tap saveCollageLayout");
			Assert.Contains("saved", saved);
			Assert.Contains("debug_button_Close_Dialog", saved);
			Assert.DoesNotContain("debug_button_Close_Dialog", Run("tap debug_button_Close_Dialog"));

			// The saved collage becomes the first entry in the recent collages.
			Assert.Equal(state.Key, CommonAppEnvironment.Current.AppState.RecentCollages.Collages.First().Key);
			// Single fails if saving wrote no new file or more than one.
			var file = Assert.Single(SavedCollages().Except(before));
			using (var codec = SKCodec.Create(file))
			using (var bitmap = SKBitmap.Decode(file))
			{
				Assert.Equal(SKEncodedImageFormat.Jpeg, codec.EncodedFormat);
				Assert.Equal(state.Width / state.Height, (float)bitmap.Width / bitmap.Height, 2);
				// each tile's middle shows its photo's colour
				for (int i = 0; i < tiles.Length; i++)
				{
					var t = state.TileStates[i];
					// A tile's centre is mapped from collage units to bitmap pixels by the ratio
					// of the bitmap size to the collage size. tiles[i] matches TileStates[i]
					// because TilePhotos walks TileStates in order.
					var pixel = bitmap.GetPixel((int)((t.X + t.Width / 2) / state.Width * bitmap.Width), (int)((t.Y + t.Height / 2) / state.Height * bitmap.Height));
					var channels = new[] { pixel.Red, pixel.Green, pixel.Blue };
					// Channel index 0, 1 or 2 for a red, green or other (blue) photo.
					var expected = tiles[i].Contains("red") ? 0 : tiles[i].Contains("green") ? 1 : 2;
					// The fixture noise keeps each channel within 40 of its pure value, so a red
					// photo's pixels lie in 215..255 for red and 0..39 for the other channels. 215
					// still beats 39 + 60, while the wrong photo or a blend of tiles fails.
					Assert.True(channels[expected] > channels.Where((c, k) => k != expected).Max() + 60, $"tile {i} ({tiles[i]}) shows {pixel}");
				}
			}
		}

		[Fact]
		public void J25_ShareHandsTheCollageToTheShareChooser()
		{
			EditorWithThreePhotos();
			Run("tap collageCreation_layout_ButtonDone");
			var chooser = Run("tap shareCollageLayout");

			var match = System.Text.RegularExpressions.Regex.Match(chooser, @"chooser ""Share"" for SEND image/\* (\S+SharedCollages/\S+\.jpg)");
			Assert.True(match.Success, chooser);
			// Decode returns null for an unreadable file, which makes the comparison false.
			Assert.True(SKBitmap.Decode(match.Groups[1].Value)?.Width > 0);
			// Back closes the chooser.
			Run("back");
		}

		[Fact]
		public void J24_DeniedStoragePermissionSavesNothing()
		{
			EditorWithThreePhotos();
			var before = SavedCollages();
			// Permissions are revoked only after the editor is open, so the save is the first step
			// to ask for them.
			_phone.RevokePermissions();

			Run("tap collageCreation_layout_ButtonDone");
			Assert.Contains("permission request", Run("tap saveCollageLayout"));
			Assert.Contains("cannot be saved without permission", Run("deny"));
			Assert.DoesNotContain("AlertDialog", Run("tap Button1 Ok"));
			// Equal arrays in the same order mean nothing was added or removed.
			Assert.Equal(before, SavedCollages());
		}
	}
}
