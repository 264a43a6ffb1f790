/*
 * Drives the app on the shared phone with text commands to its device, then checks the returned
 * screen text and the app state the environment exposes. Share launches the app with file paths
 * and gets past the permission screen. SaveTwoPhotoCollage builds on Share to save a collage and
 * returns its key, which the reopen and delete tests use to find that collage among the recent
 * ones. Tiles turns the current collage into a sorted list of strings, so a reopened collage can
 * be compared with the one that was saved.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Phototastic.Common.Environment;
using Phototastic.Common.RecentCollages;
using Xunit;

namespace App.Tests
{
	/// <summary>Images shared from another app (J2), reopening (J7) and deleting (J8) a saved creation.</summary>
	[Collection("phone")]
	public class CreationsTests
	{
		private readonly PhoneFixture _phone;

		public CreationsTests(PhoneFixture phone)
		{
			_phone = phone;
		}

		/// <summary>
		/// Read again on each access, so it follows whichever environment is current when the
		/// assert runs.
		/// </summary>
		static AppState State => CommonAppEnvironment.Current.AppState;

		string Picture(string name) => Path.Combine(_phone.DeviceDir, "Pictures", name);

		/// <summary>Starts the app as another app sharing the files would, past the permission.</summary>
		string Share(params string[] files)
		{
			_phone.Device.Launch(files);
			var screen = _phone.Device.Run("screen");
			// When the first screen mentions a permission, the screen after the grant command is
			// returned instead, so callers get the screen past the permission step either way.
			return screen.Contains("permission") ? _phone.Device.Run("grant") : screen;
		}

		/// <summary>The current collage's tiles: place and photo.</summary>
		static string[] Tiles() =>
			State.CurrentCollage.TileStates.Select(t => $"{t.X:0.#},{t.Y:0.#} {t.SwitchableImageBrush}").OrderBy(t => t).ToArray();

		/// <summary>Shares two photos, takes the first template and saves the collage (editor → Done → Save); returns its key.</summary>
		string SaveTwoPhotoCollage()
		{
			// Needs red.jpg and blue.jpg under the device's Pictures folder.
			Share(Picture("Camera/red.jpg"), Picture("Holiday/blue.jpg"));
			Assert.Contains("[CollageCreationActivity]", _phone.Device.Run("item colageTemplatesRecyclerView 0"));
			_phone.Device.Run("tap collageCreation_layout_ButtonDone");
			_phone.Device.Run("tap saveCollageLayout");
			_phone.Device.Run("tap debug_button_Close_Dialog");
			var key = State.CurrentCollage.Key;
			// The collage just saved must come first in the recent list; the delete test relies on
			// this when it long-taps item 0.
			Assert.Equal(key, State.RecentCollages.Collages.First().Key);
			return key;
		}

		[Fact]
		public void J2_SharingTwoPhotosOpensTheTemplatesThenTheEditorWithBoth()
		{
			Assert.Contains("[SelectTemplateForPhotosActivity]", Share(Picture("Camera/red.jpg"), Picture("Camera/green.jpg")));
			var editor = _phone.Device.Run("item colageTemplatesRecyclerView 0");
			Assert.Contains("[CollageCreationActivity]", editor);
			Assert.Equal(2, State.CurrentCollage.TileStates.Count(t => t.HasImage));
		}

		[Fact]
		public void J2_ASharedFileThatIsNoImageGetsTheAppsErrorMessage()
		{
			var broken = Path.Combine(_phone.DeviceDir, "broken.jpg");
			File.WriteAllText(broken, "not an image");
			try
			{
				var screen = Share(broken);
				Assert.Contains("[CollageCreationActivity]", screen);
				Assert.Contains("There was a problem loading an image", screen);
				// Closes the error dialog so that no dialog is left open over the editor for the
				// next test of the collection.
				_phone.Device.Run("tap Button1");
			}
			finally
			{
				// Runs even when an assert fails, so the file does not stay in the device folder.
				File.Delete(broken);
			}
		}

		[Fact]
		public void J7_ASavedCreationReopensInTheEditorAsItWasSaved()
		{
			var key = SaveTwoPhotoCollage();
			var saved = Tiles();

			_phone.StartApp();
			Assert.Contains("recentsImageView", _phone.Device.Run("tap yourCreationLayout"));
			// The position is looked up by key rather than assumed, because the app was restarted
			// after the save.
			int position = State.RecentCollages.Collages.FindIndex(c => c.Key == key);
			Assert.Contains("[CollageCreationActivity]", _phone.Device.Run($"item recyclerView {position}"));
			Assert.Equal(key, State.CurrentCollage.Key);
			// Equal arrays mean each tile kept its place and its photo.
			Assert.Equal(saved, Tiles());
		}

		[Fact]
		public void J8_LongTapDeletesACreationAfterOkAndCancelKeepsIt()
		{
			var key = SaveTwoPhotoCollage();
			// Taken before the delete, because the thumbnail's folder is expected to disappear
			// along with the collage.
			var folder = Path.GetDirectoryName(State.RecentCollages.Collages.First().ThumbnailPath);
			_phone.StartApp();
			_phone.Device.Run("tap yourCreationLayout");

			Assert.Contains("Are you sure you want to delete this collage?", _phone.Device.Run("longtap recentsImageView 0"));
			// Button2 cancels the confirmation, so the collage must still be listed.
			_phone.Device.Run("tap Button2");
			Assert.Contains(State.RecentCollages.Collages, c => c.Key == key);

			_phone.Device.Run("longtap recentsImageView 0");
			_phone.Device.Run("tap Button1");
			Assert.DoesNotContain(State.RecentCollages.Collages, c => c.Key == key);
			Assert.False(Directory.Exists(folder));
			// the list as the next start reads it from storage
			var stored = Task.Run(() => RecentCollagesStorage.LoadOrCreate(PCLStorage.FileSystem.Current.LocalStorage)).Result;
			Assert.DoesNotContain(stored.RecentCollages.Collages, c => c.Key == key);
		}
	}
}
