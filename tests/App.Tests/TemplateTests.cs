/*
 * Opens collages from grid templates, from picked photos and in free mode, and checks the collage
 * the editor shows. Commands go to the shared device. EditorCollage ties the activity on top to
 * the app's current collage and returns that collage for the asserts. The row and item positions
 * in the template lists come from the app's template data, as the inline comments record.
 */
using System.IO;
using System.Linq;
using Android.Host;
using Phototastic.Common.CollageModel.CollageState.Collage;
using PhototasticAndroid.Environment;
using PhototasticAndroid.Screens.CollageCreation;
using Xunit;

namespace App.Tests
{
	/// <summary>A collage from a grid template and its variations, the template for N photos (J4), free mode (J5).</summary>
	[Collection("phone")]
	public class TemplateTests
	{
		private readonly PhoneFixture _phone;

		public TemplateTests(PhoneFixture phone)
		{
			_phone = phone;
		}

		/// <summary>The collage the editor on top shows, checked to be the app's current collage.</summary>
		CollageState EditorCollage()
		{
			// IsType fails if another activity is on top, such as the subscription page.
			var editor = Assert.IsType<CollageCreationActivity>(_phone.Device.Activity);
			return UiThread.Send(() =>
			{
				// Same checks reference identity: the editor's shape holds the app's current
				// collage object itself.
				Assert.Same(AppEnvironment.Current.AppState.CurrentCollage, editor.CollageShape.State);
				// Every tile state has a matching tile in the editor.
				Assert.Equal(editor.CollageShape.State.TileStates.Count, editor.CollageShape.Tiles.Count);
				return editor.CollageShape.State;
			});
		}

		[Fact]
		public void J4_TemplateThroughItsVariationsOpensTheEditorWithItsEmptyTiles()
		{
			_phone.StartApp();
			Assert.Contains("header TextView \"3 photos\"", _phone.Device.Run("tap designSelecetionLayout"));
			// the lists inside the rows: 1 = free form, 2 = 1 photo, 3 = 2 photos, 4 = 3 photos
			Assert.Contains("[CollageVariationSelectionActivity]", _phone.Device.Run("item collageTemplateRecyclerView:4 1"));
			// The template chosen in the list is kept in the app state.
			var template = AppEnvironment.Current.AppState.SelectedCollageTemplate.GetSelectedTemplate();
			Assert.Equal(3, template.CollageState.TileStates.Count);

			Assert.Contains("[CollageCreationActivity]", _phone.Device.Run("item variation_recycler_view 1"));
			var collage = EditorCollage();
			Assert.Equal(template.Variations[0].Name, collage.Name);
			Assert.Equal(3, collage.TileStates.Count);
			// A template opened from the list starts with every tile empty.
			Assert.DoesNotContain(collage.TileStates, t => t.HasImage);
		}

		[Fact]
		public void J4_TemplateOfMoreThanFourTilesIsLockedAndLeadsToTheSubscriptionPage()
		{
			_phone.StartApp();
			_phone.Device.Run("tap designSelecetionLayout");
			// row 5 holds the templates for 5 photos: every one of them is locked for a user without premium
			Assert.Contains("[SubscriptionActivity]", _phone.Device.Run("item collageTemplateRecyclerView 5"));
			// This confirms the lock comes from missing premium; a grant left behind by another
			// test would make it fail.
			Assert.False(AppEnvironment.Current.PurchaseHelper.IsSubscriptionActive);
		}

		[Fact]
		public void J4_PickedPhotosOfferStitchesAndTemplatesAndFillTheChosenOne()
		{
			_phone.StartApp();
			_phone.Device.Run("tap chooseFromPhotos");
			_phone.Device.Run("item select_image_recyclerView 1");
			_phone.Device.Run("item select_image_recyclerView 2");
			var choice = _phone.Device.Run("tap done_button");
			Assert.Contains("[SelectTemplateForPhotosActivity]", choice);
			foreach (var stitch in new[] { "fixedHorizontalLayout", "variableHorizontalLayout", "fixedVerticalLayout", "variableVerticalLayout" })
				Assert.Matches(stitch + @" LinearLayout\s+- CollageDescriptionView", choice);
			// The two-photo template list holds every grid template that has two tiles.
			int twoTileTemplates = AppEnvironment.Current.GridTemplates.Count(t => t.NumTiles == 2);
			Assert.Contains($"colageTemplatesRecyclerView RecyclerView items={twoTileTemplates}", choice);

			Assert.Contains("[CollageCreationActivity]", _phone.Device.Run("tap variableVerticalLayout"));
			var collage = EditorCollage();
			Assert.Equal(2, collage.TileStates.Count);
			// A vertical stitch stacks the tiles, which makes the collage taller than it is wide.
			Assert.True(collage.Height > collage.Width);
			// Every tile is filled with one of the picked photos.
			Assert.All(collage.TileStates, t => Assert.True(t.HasImage));
		}

		[Fact]
		public void J4_ForMoreThanFourPhotosOnlyTheFirstTemplateIsFree()
		{
			var folder = Path.Combine(_phone.DeviceDir, "Pictures", "Copies");
			// Three copies of a Camera photo plus the fixture's three photos make six, the number
			// picked below. The copies are as large as their source, so the picker does not skip
			// them.
			Directory.CreateDirectory(folder);
			var source = Directory.GetFiles(Path.Combine(_phone.DeviceDir, "Pictures", "Camera")).First();
			for (int i = 0; i < 3; i++)
				File.Copy(source, Path.Combine(folder, $"copy{i}.jpg"));
			try
			{
				_phone.StartApp();
				_phone.Device.Run("tap chooseFromPhotos");
				for (int i = 1; i <= 6; i++)
					_phone.Device.Run($"item select_image_recyclerView {i}");
				Assert.Contains("[SelectTemplateForPhotosActivity]", _phone.Device.Run("tap done_button"));
				// With more than four photos, the second template leads to the subscription page.
				Assert.Contains("[SubscriptionActivity]", _phone.Device.Run("item colageTemplatesRecyclerView 1"));

				// Back returns to where chooseFromPhotos can be tapped again, and the six photos
				// are picked anew.
				_phone.Device.Run("back");
				_phone.Device.Run("tap chooseFromPhotos");
				for (int i = 1; i <= 6; i++)
					_phone.Device.Run($"item select_image_recyclerView {i}");
				_phone.Device.Run("tap done_button");
				// The first template is free and takes all six photos.
				Assert.Contains("[CollageCreationActivity]", _phone.Device.Run("item colageTemplatesRecyclerView 0"));
				Assert.Equal(6, EditorCollage().TileStates.Count);
			}
			finally
			{
				// Removed even when an assert fails, so other tests that count gallery photos or
				// pick by position still see only the fixture's three.
				Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void J5_FreeModeOpensTheEditorWithoutTiles()
		{
			_phone.StartApp();
			Assert.Contains("[CollageCreationActivity]", _phone.Device.Run("tap freeModeLayout"));
			Assert.Empty(EditorCollage().TileStates);
		}

		[Fact]
		public void J5_FreeFormTemplateOpensTheEditorWithoutTiles()
		{
			_phone.StartApp();
			_phone.Device.Run("tap designSelecetionLayout");
			// Row 1 holds the free form template.
			Assert.Contains("[CollageCreationActivity]", _phone.Device.Run("item collageTemplateRecyclerView:1 0"));
			Assert.Empty(EditorCollage().TileStates);
		}
	}
}
