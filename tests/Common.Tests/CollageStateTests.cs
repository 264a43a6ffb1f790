/*
 * Checks that a collage with a colour tile, a sticker and a text survives saving and loading, and
 * that undo and redo restore checkpointed states. GetCollageWithTilesAndOverlays builds that
 * collage and registers a pack folder for the sticker's image, so both tests start from the same
 * content. The save test writes the collage twice, first as new and then over its own file. It
 * compares the loaded copy field by field and by its serialized form.
 */
using System.Linq;
using System.Threading.Tasks;
using Galdaria.Common.Portable.Brushes.Color;
using Galdaria.Common.Portable.Brushes.Image;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.Geometry;
using Galdaria.Common.Portable.Media;
using Galdaria.Common.Portable.Serialization.Implementation;
using Galdaria.Common.Portable.StorageFiles;
using Galdaria.Common.Portable.StorageFolders;
using PCLStorage;
using Phototastic.Common.CollageModel.CollageState.Collage;
using Phototastic.Common.CollageModel.CollageState.Overlay;
using Phototastic.Common.CollageStore;
using Phototastic.Common.Environment;
using Xunit;

namespace Common.Tests
{
	public class CollageStateTests
	{
		private static readonly Color TileColor = Color.FromArgb(255, 10, 20, 30);

		private static async Task<CollageState> GetCollageWithTilesAndOverlays()
		{
			// The shared test environment must exist before the storage and folder registry calls
			// below.
			Assert.NotNull(TestEnvironment.Instance);
			// Three tiles side by side fill 300x200; tile 1, the middle one, gets a solid colour.
			var state = TemplateStitcher.GetFixedSizeStitch(3, new Size2(300, 200), TemplateStitcher.Orientation.Horizontal);
			state.TileStates[1].TileBrush = new SerializableSolidColorBrush(TileColor);

			// a sticker whose image lies in a pack folder: saving copies it into the collage's folder
			var packFolder = await FileSystem.Current.LocalStorage.CreateFolderAsync("Pack", CreationCollisionOption.OpenIfExists);
			var stickerFile = await packFolder.CreateFileAsync("star.png", CreationCollisionOption.ReplaceExisting);
			await stickerFile.WriteAllBytes(new byte[] { 1, 2, 3 });
			// Any earlier registration of the key is removed first, so every call points "Pack" at
			// this folder.
			FolderRegistry.Current.UnRegister("Pack");
			FolderRegistry.Current.Register("Pack", packFolder.Path);
			var stickerBrush = new SerializableImageBrushFromFolderKey(new FromFolderKeyStorageFileProvider("Pack", "star.png"));
			// The 1.5 scale on both axes is checked after loading.
			state.OverlayStates.Add(StickerState.GetDefault(new Vector2(400, 100), new Vector2(1.5f, 1.5f), new Size2F(120, 80), stickerBrush));

			var text = TextState.GetDefault();
			text.Text = "Hello";
			text.CenterX = 450;
			state.OverlayStates.Add(text);
			return state;
		}

		[Fact]
		public async Task SavedCollageLoadsWithTheSameTilesAndOverlays()
		{
			var state = await GetCollageWithTilesAndOverlays();
			var collagesFolder = await FileSystem.Current.LocalStorage.CreateFolderAsync("Collages", CreationCollisionOption.OpenIfExists);

			await state.SaveAsNew(collagesFolder); // takes the collage into its own folder, with a copy of the sticker image
			var savedAsNew = await CollageState.LoadCollageState(await FileSystem.Current.GetFileFromPathAsync(state.FilePath));
			Assert.Equal(state.Key, savedAsNew.OverlayStates.OfType<StickerState>().Single().FileProvider.Key); // the file it wrote names the copy
			// The second save writes to the collage's own file, which is then loaded for the
			// comparisons.
			var file = await state.Save();
			var loaded = await CollageState.LoadCollageState(file);

			Assert.Equal(state.Key, loaded.Key);
			// Tile geometry is compared as ordered tuples, so tile order must survive too.
			Assert.Equal(state.TileStates.Select(t => (t.X, t.Y, t.Width, t.Height)), loaded.TileStates.Select(t => (t.X, t.Y, t.Width, t.Height)));
			Assert.Equal(TileColor, ((SerializableSolidColorBrush)loaded.TileStates[1].TileBrush).Color);
			Assert.Equal("Hello", loaded.OverlayStates.OfType<TextState>().Single().Text);
			var sticker = loaded.OverlayStates.OfType<StickerState>().Single();
			Assert.Equal(new Vector2(1.5f, 1.5f), sticker.Scale);
			Assert.Equal(state.Key, sticker.FileProvider.Key);
			// After loading, the sticker's image still resolves through its provider.
			Assert.NotNull(await sticker.FileProvider.GetFile());
			// Equal serialized forms mean no saved field changed in the round trip.
			Assert.Equal(state.Serialize(), loaded.Serialize());
		}

		[Fact]
		public async Task UndoGoesBackToTheLastCheckpointAndRedoForward()
		{
			var state = await GetCollageWithTilesAndOverlays();
			var chain = new UndoRedoChain();
			// Reset makes this state the base, with nothing to undo.
			chain.Reset(state);
			Assert.False(chain.CanUndo);

			state.TileStates[0].X = 42;
			state.OverlayStates.RemoveAll(o => o is TextState);
			// One checkpoint records both edits as a single undo step.
			chain.AddCheckPoint();
			Assert.True(chain.CanUndo);
			Assert.False(chain.CanRedo);

			chain.Undo();
			// The stitch's first tile starts at x 0, its value before the edit.
			Assert.Equal(0, chain.CurrentState.TileStates[0].X);
			Assert.Single(chain.CurrentState.OverlayStates.OfType<TextState>());
			Assert.True(chain.CanRedo);

			chain.Redo();
			Assert.Equal(42, chain.CurrentState.TileStates[0].X);
			Assert.Empty(chain.CurrentState.OverlayStates.OfType<TextState>());
			// Redo has reached the newest checkpoint, so nothing is left to redo.
			Assert.False(chain.CanRedo);
		}
	}
}
