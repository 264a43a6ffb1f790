/*
 * Holds the persisted, protobuf-serialized description of one collage: its size, borders, stroke,
 * tiles, overlays and brushes, plus the folder that stores its files. Geometry is derived on
 * demand: the border, stroke and offset properties build on Width, Height and the first tile, and
 * ResizeInner rescales the contained shapes and then recomputes the size factors. The folder comes
 * from FolderRegistry, which maps Key to a path, so Key must be registered before GetFolder, Save
 * or any CopyLocally call. Loading registers the key to the file's directory; SaveAsNew picks a
 * new key, registers a new folder, copies referenced files into it and then writes the state file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Nito.AsyncEx.Synchronous;
using PCLStorage;
using PackCreator;
using Phototastic.Common.CollageModel.CollageDescriptions;
using Phototastic.Common.CollageModel.CollageState.ContainedShapeStates;
using Phototastic.Common.CollageModel.CollageState.Overlay;
using Phototastic.Common.Environment;
using Phototastic.Common.Extensions;
using ProtoBuf;
using TaskExtensions = Galdaria.Common.Portable.Extensions.TaskExtensions;
using Galdaria.Common.Portable.Brushes;
using Galdaria.Common.Portable.Brushes.Color;
using Galdaria.Common.Portable.Brushes.Image;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.Geometry;
using Galdaria.Common.Portable.Helpers;
using Galdaria.Common.Portable.InAppStore;
using Galdaria.Common.Portable.InAppStore.Assets;
using Galdaria.Common.Portable.InAppStore.Interfaces;
using Galdaria.Common.Portable.Media;
using Galdaria.Common.Portable.Serialization.Implementation;
using Galdaria.Common.Portable.StorageFiles;
using Galdaria.Common.Portable.StorageFolders;
using Galdaria.Common.Platform.Extensions;

namespace Phototastic.Common.CollageModel.CollageState.Collage
{
	/// <summary>
	/// Each ProtoMember tag fixes how a property is written; tags 10, 11 and 14 are skipped here,
	/// and changing or reusing a tag alters how earlier written bytes deserialize.
	/// </summary>
	[ProtoContract]
	public class CollageState : IShapeState
	{
		[ProtoMember(1)] public string Name { get; set; }
		[ProtoMember(2)] public string Key { get; set; }
		[ProtoMember(3)] public BorderState CollageBorder { get; set; }
		[ProtoMember(4)] public IBrushProvider StrokeBrush { get; set; }
		[ProtoMember(5)] public float StrokeWidthRatio { get; set; }
		[ProtoMember(6)] public List<TileState> TileStates { get; set; }
		[ProtoMember(7)] public List<OverlayState> OverlayStates { get; set; }
		[ProtoMember(8)] public float Width { get; set; }
		[ProtoMember(9)] public float Height { get; set; }

		[ProtoMember(12)] public SerializableBrushWithEffect BackgroundBrush { get; set; }
		[ProtoMember(13)] public AssetOrigin BackgroundBrushOrigin { get; set; }
		[ProtoMember(15)] public bool IsNormalCollage { get; set; }

		public bool IsDesignCollage => !IsNormalCollage;

		[ProtoMember(16)] public float SizeFactor { get; set; }
		[ProtoMember(17)] public float TileSizeFactor { get; set; }
		[ProtoMember(18)] public int Version { get; set; }
		[ProtoMember(19)] public string CollageFileNamePrefix { get; set; } = "PhototasticCollage";
		[ProtoMember(20)] public bool IsCollageSizeLocked { get; set; }
		[ProtoMember(21)] public List<UserBrush> UserBrushes { get; set; } = new List<UserBrush>();

		[ProtoMember(22)] public string Id { get; set; } // internal id used for excluding object directly without honoring equal-property. e.g. for adding new object with same properties like another one

		[ProtoMember(23)] public bool IsCustomResolution { get; set; }
		[ProtoMember(24)] public FontAsset LastSelectedFont { get; set; }

		[ProtoMember(25)] public string CollageImageFileFutureAccessToken { get; set; }
		[ProtoMember(26)] public ImageFileFormat CollageImageFileFormat { get; set; }

		/// <summary>
		/// The border grows with the inner size: the ratio is applied to Width here and to Height
		/// for the vertical border.
		/// </summary>
		public float HorizontalCollageBorder => BorderAndStrokeCalculator.GetCollageBorderWidth(Width, CollageBorder.HorizontalBorderRatio);

		public float VerticalCollageBorder => BorderAndStrokeCalculator.GetCollageBorderWidth(Height, CollageBorder.VerticalBorderRatio);

		public float Aspect => TotalWidth / TotalHeight;

		public float HorizontalShapesOffset => HorizontalCollageBorder + TileBorderWidth;

		public float VerticalShapesOffset => VerticalCollageBorder + TileBorderWidth;

		/// <summary>
		/// For example, Width 1000, a horizontal collage border of 20, a tile border of 5 and a
		/// stroke of 3 give 1000 + (20 + 5 + 3) * 2 = 1056, because the offsets and stroke appear
		/// on both sides.
		/// </summary>
		public float TotalWidth => Width + (HorizontalShapesOffset + StrokeWidth) * 2;

		public float TotalHeight => Height + (VerticalShapesOffset + StrokeWidth) * 2;

		public bool HasPredefinedTiles => PredefinedTileStates?.Any() == true;

		public AspectRatio AspectRatio => AspectRatioExtensions.GetAspect(Aspect);

		/// <summary>
		/// Averages only over predefined tiles, and is 0 when the collage has none.
		/// </summary>
		public float TileStrokeWidthRatio => (float)(HasPredefinedTiles ? PredefinedTileStates.Average(p => p.Outline.StrokeWidthRatio) : 0d);
		/// <summary>
		/// Only the first tile is consulted, and the result is scaled by TileSizeFactor, so it
		/// reflects the last RecalcTileSizeFactor call.
		/// </summary>
		public float TileBorderWidth => TileStates.Any() ? TileStates.First().GetBorder(TileSizeFactor) : 0;

	    /// <summary>
	    /// Any frame overlay removes the collage stroke entirely, which also shrinks TotalWidth and
	    /// TotalHeight.
	    /// </summary>
	    public float StrokeWidth => IsImageFrame ? 0 : BorderAndStrokeCalculator.GetCollageStrokeWidth(SizeFactor, StrokeWidthRatio);

		public IEnumerable<IShapeState> ContainedShapeStates => TileStates.Cast<IShapeState>().Concat(OverlayStates);

		public FrameOverlayState CollageFrameState => OverlayStates.FirstOrDefault(o => o is FrameOverlayState) as FrameOverlayState;

		public string FolderPath => FolderRegistry.Current.GetFolderName(Key);

		public string ThumbnailFileName => CollageFileNamePrefix + ".size-thumbnail.jpg";

		public string FullSizeImageFileName(ImageFileFormat fileFormat) => CollageFileNamePrefix + ".size-screen" + fileFormat.GetExtension();

		public string FullSizeImagePath(ImageFileFormat fileFormat) => Path.Combine(FolderPath, FullSizeImageFileName(fileFormat));

		public string ThumbnailPath => Path.Combine(FolderPath, ThumbnailFileName);

		public string CollageFileName => CollageFileNamePrefix + ".phototastic";

		public string FilePath => Path.Combine(FolderRegistry.Current.GetFolderName(Key), CollageFileName);

		public IEnumerable<TileState> PredefinedTileStates => TileStates.Where(p => p.IsPredefined);

		public bool IsImageFrame => OverlayStates.Any(o => o is FrameOverlayState);
		/// <summary>
		/// It carries no ProtoMember attribute, so it is not part of the serialized contract and is
		/// not saved with the collage.
		/// </summary>
		public bool IsLocked { get; set; }

		public BorderState ReferenceBorderState => PredefinedTileStates.FirstOrDefault()?.Border ?? TileState.GetDefault().Border;

		/// <summary>
		/// It skips predefined tiles that use an SVG path or an image frame, and falls back to the
		/// default tile outline when none is left.
		/// </summary>
		public TileStrokeState ReferenceOutlineState => PredefinedTileStates.FirstOrDefault(t => t.Shape.SvgPath == null && t.Outline.ImageFrame == null)?.Outline ?? TileState.GetDefault().Outline;

		public ShadowState ReferenceShadowState
		{
			// With no predefined tiles a plain new ShadowState is returned rather than
			// ShadowState.GetDefault; otherwise the defaults are overwritten with per-property
			// averages.
			get
			{
				var list = PredefinedTileStates.ToList();
				if (!list.Any())
					return new ShadowState();

				var shadowState = ShadowState.GetDefault();
				shadowState.BlurRadius = list.Average(o => o.Shadow.BlurRadius);
				shadowState.Offset = list.Average(o => o.Shadow.Offset);
				shadowState.Scale = list.Average(o => o.Shadow.Scale);
				shadowState.Direction = list.Average(o => o.Shadow.Direction);
				shadowState.Opacity = list.Average(o => o.Shadow.Opacity);

				// Each color channel is summed as an int and divided with integer division, so
				// averages are truncated: red values 255 and 0 give 127.
				int r = 0, g = 0, b = 0, a = 0;
				list.ForEach(o =>
				{
					var shadow = o.Shadow;
					r += shadow.Color.R;
					g += shadow.Color.G;
					b += shadow.Color.B;
					a += shadow.Color.A;
				});
				var count = list.Count;

				shadowState.Color = Color.FromArgb(a / count, r / count, g / count, b / count);

				return shadowState;
			}
		}

		/// <summary>
		/// The result is true for an empty tile list as well.
		/// </summary>
		public bool IsAllPhotosRectangular => TileStates.All(x => x.Shape.Type == TileShapeType.Square);

		public int NumberOfImages => TileStates.Where(t => !t.IsPredefined).Count();

		/// <summary>
		/// The lists and border are created here so the derived properties can enumerate them on a
		/// freshly constructed state.
		/// </summary>
		public CollageState()
		{
			CollageBorder = new BorderState();
			TileStates = new List<TileState>();
			OverlayStates = new List<OverlayState>();
		}

		public CollageState Clone()
		{
			return this.ProtoClone();
		}

		/// <summary>
		/// Called after deserialization, so states written without an Id still get a unique one.
		/// </summary>
		[OnDeserialized]
		public void OnDeserialized()
		{
			SetIdIfNotSet();
		}

		public void SetIdIfNotSet()
		{
			if (string.IsNullOrWhiteSpace(Id))
			{
				Id = Guid.NewGuid().ToString();
			}
		}

		/// <summary>
		/// Only tiles with an image are measured; each tile's current brush file is sized, and
		/// sizes with a zero or negative side are left out, so the dictionary can hold fewer tiles
		/// than have images. For example, a 4000 by 3000 image maps its tile to about 1.333.
		/// </summary>
		public async Task<Dictionary<TileState, float>> GetTileAspects(IImageSizeProvider imageSizeProvider)
		{
			var tiles = TileStates?.Where(x => x.HasImage).ToList();
			var images = tiles.Select(async t => await t.SwitchableImageBrush.CurrentBrushProvider.GetImageFile());
			var tileToAspect = new Dictionary<TileState, float>();
			foreach (var tile in tiles)
			{
				var file = await tile.SwitchableImageBrush.CurrentBrushProvider.GetImageFile();
				var size = await imageSizeProvider.GetImageSize(file.Path);
				if (size.Width > 0 && size.Height > 0)
				{
					var aspect = size.Width / (float)size.Height;
					tileToAspect[tile] = aspect;
				}
			}
			return tileToAspect;
		}

		/// <summary>
		/// The scale is new size over old size per axis, so going from 1000 by 500 to 2000 by 500
		/// gives (2, 1); Width and Height are updated before the size factors are recomputed from
		/// them.
		/// </summary>
		public void ResizeInner(float width, float height, bool ignoreLockResize)
		{
			CommonAppEnvironment.Current.Analytics.LogSize(SizeType.ResizeInnerCollageState, (int)width, (int)height);

			var scale = new Vector2(width / Width, height / Height);
			Width = width;
			Height = height;

			ResizeContainedShapes(ignoreLockResize, scale);
			RecalcSizeFactors();
		}

		/// <summary>
		/// Tiles scale independently on each axis, while overlays are scaled around the collage
		/// center.
		/// </summary>
		public void ResizeContainedShapes(bool ignoreLockResize, Vector2 scale)
		{
			CommonAppEnvironment.Current.Analytics.LogSize(SizeType.ResizeContainedShapesScale, (int)scale.X, (int)scale.Y);

			foreach (var tileState in TileStates)
			{
				tileState.Resize(scale.X, scale.Y, ignoreLockResize);
			}

			foreach (var overlayState in OverlayStates)
			{
				overlayState.ResizeAroundCollageCenter(scale);
			}
		}

		public void RecalcSizeFactors()
		{
			RecalcCollageSizeFactor();
			RecalcTileSizeFactor();
		}

		public void RecalcCollageSizeFactor()
		{
			// For example, 800 by 600 gives a SizeFactor of 700.
			SizeFactor = (Width + Height) / 2.0f;
		}

		/// <summary>
		/// Predefined tiles take precedence when present; with tiles 200 by 300 and 150 by 400 the
		/// factor is the smallest side, 150. With no tiles at all the previous value is kept.
		/// </summary>
		public void RecalcTileSizeFactor()
		{
			var allTiles = PredefinedTileStates.Any() ? PredefinedTileStates : TileStates;
			if (allTiles.Any())
			{
				TileSizeFactor = allTiles.Select(p => p.Width).Concat(allTiles.Select(p => p.Height)).Min();
			}
		}

		public async Task<IFolder> GetFolder()
		{
			Dbg.IsNotNull(FolderPath, "GetFolder");
			return await FileSystem.Current.GetFolderFromPathAsync(FolderPath).NoSyncBack();
		}

		/// <summary>
		/// After loading, the key is remapped to the directory the file was read from, so
		/// FolderPath and GetFolder resolve next to that file. An empty file is rejected before
		/// deserialization.
		/// </summary>
		public static async Task<CollageState> LoadCollageState(IFile file)
		{
			var dir = Path.GetDirectoryName(file.Path);
			var bytes = await file.ReadAllBytes().NoSyncBack();
			if (bytes.Length == 0)
				throw new Exception("Collage state is empty");
			var state = bytes.Deserialize<CollageState>();

			Dbg.IsTrue(!string.IsNullOrWhiteSpace(state.Key), "LoadCollageState");
			FolderRegistry.Current.UnRegister(state.Key);
			FolderRegistry.Current.Register(state.Key, dir);

			CommonAppEnvironment.Current.Analytics.LogCollageState("LoadCollageState", state);
			return state;
		}

		/// <summary>
		/// The file is first read as a plain state file; if that throws, it is treated as a zip
		/// archive. When both attempts fail, or the archive holds no collage file, an
		/// AggregateException carries whatever exceptions were caught.
		/// </summary>
		public static async Task<CollageState> LoadCollageStateOrZip(IFile file, IFolder collageStoreBaseFolder)
		{
			List<Exception> exceptions = new List<Exception>();
			try
			{
				var collageState = await LoadCollageState(file);
				return collageState;
			}
			catch (Exception e)
			{
				exceptions.Add(e);
			}

			try
			{
				var tempFolder = await ZipUtils.ExtractToTempFolder(file);
				var tempCollageFile = (await tempFolder.GetFilesAsync()).FirstOrDefault(x => GlobalConstants.IsCollageFile(x.Name));
				if (tempCollageFile != null)
				{
					// This first load maps the key to the temporary folder; the final load below
					// remaps it to the store folder.
					var collageState = await LoadCollageState(tempCollageFile);
					// The key becomes a folder name under the base folder, so any key that is not
					// a single plain folder name is replaced by a new GUID.
					if (!IsSingleFolderName(collageState.Key))
					{
						collageState.Key = Guid.NewGuid().ToString();
					}

					// ReplaceExisting means a stored collage with the same key is overwritten by
					// the archive contents.
					var collageFolder = await collageStoreBaseFolder.CreateFolderAsync(collageState.Key, CreationCollisionOption.ReplaceExisting);
					await tempFolder.CopyContentsRecursive(collageFolder);
					await tempFolder.DeleteAsync();

					var collageStateFile = (await collageFolder.GetFilesAsync()).FirstOrDefault(f => GlobalConstants.IsCollageFile(f.Name));
					return await LoadCollageState(collageStateFile);
				}
			}
			catch (Exception e)
			{
				exceptions.Add(e);
			}

			throw new AggregateException(exceptions.ToArray());
		}

		/// <summary>
		/// The order matters: the new key must be registered before copying, because CopyLocally
		/// resolves the target folder through that key, and each provider is rewritten to point at
		/// the new folder before the state is written.
		/// </summary>
		public async Task SaveAsNew(IFolder baseFolder)
		{
			Key = Guid.NewGuid().ToString();
			await CreateFolderAndRegisterKey(baseFolder);
			var fileProviders = GetFileProviders();
			await CopyFilesToNewLocation(fileProviders);
			Save().WaitAndUnwrapException();
		}

		/// <summary>
		/// Providers whose source file cannot be obtained keep their old path and key.
		/// </summary>
		public async Task CopyFilesToNewLocation(IEnumerable<FromFolderKeyStorageFileProvider> fileProviders)
		{
			foreach (var fileProvider in fileProviders)
			{
				var source = await fileProvider.GetFile();
				if (source != null)
				{
					var newFileProvider = await CopyLocally(source);
					fileProvider.RelativePath = newFileProvider.RelativePath;
					fileProvider.Key = newFileProvider.Key;
				}
			}
		}

		public async Task<IFile> Save()
		{
			var folder = await GetFolder().NoSyncBack();
			var file = await folder.CreateFileAsync(CollageFileName, CreationCollisionOption.ReplaceExisting).NoSyncBack();
			await SaveTo(file).NoSyncBack();
			return file;
		}

		/// <summary>
		/// The stored copy is given this instance's Id before comparing, so a differing Id alone
		/// does not count as unsaved. Any failure while reading counts as not saved.
		/// </summary>
		public async Task<bool> IsSaved()
		{
			try
			{
				var folder = await GetFolder().NoSyncBack();
				var file = await folder.GetFileAsync(CollageFileName).NoSyncBack();
				var state = await LoadCollageState(file);
				state.Id = Id;
				return state.ProtoEquals(this);
			}
			catch (Exception)
			{
				return false;
			}
		}

		public async Task SaveTo(IFile file)
		{
			var bytes = this.Serialize();
			await file.WriteAllBytes(bytes).NoSyncBack();
		}

		/// <summary>
		/// Failures are logged through analytics and not rethrown, so callers cannot tell whether
		/// the folder was removed.
		/// </summary>
		public async Task Delete()
		{
			try
			{
				var folder = await GetFolder().NoSyncBack();
				if (folder != null)
					await folder.DeleteAsync().NoSyncBack();
			}
			catch (Exception ex)
			{
				CommonAppEnvironment.Current.Analytics.LogHandledException(ex, "Delete");
			}
		}

		public async Task<IFile> CreateNewFile(string fileName)
		{
			var folder = await GetFolder().NoSyncBack();
			return await folder.CreateFileAsync(fileName, CreationCollisionOption.ReplaceExisting).NoSyncBack();
		}

		/// <summary>
		/// Returns null both when the file is absent and when opening it throws.
		/// </summary>
		public async Task<IFile> GetExistingFile(string fileName)
		{
			if (!await (await GetFolder()).FileExists(fileName))
				return null;

			try
			{
				return await (await GetFolder().NoSyncBack()).GetFileAsync(fileName).NoSyncBack();
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// A name clash with an existing file in the collage folder is resolved with a GUID name
		/// that keeps the source extension.
		/// </summary>
		public async Task<FromFolderKeyStorageFileProvider> CopyLocallyWithNewName(IFile file)
		{
            if (file == null)
                return null;

            var newName = Path.GetFileName(file.Path);
            if (await (await GetFolder()).FileExists(newName))
				newName = System.Guid.NewGuid().ToString() + Path.GetExtension(file.Path);

            return await CopyLocally(file, newName);
		}

		/// <summary>
		/// Zero-length files are not copied and yield null, which CopyFilesToNewLocation treats the
		/// same as a missing source.
		/// </summary>
		public async Task<FromFolderKeyStorageFileProvider> CopyLocally(IFile file)
		{
            if (file == null)
                return null;

            var length = new FileInfo(file.Path).Length;
            if (length == 0)
                return null;

            var fileName = Path.GetFileName(file.Path);
            return await CopyLocally(file, fileName);
		}

		/// <summary>
		/// An existing file with the same name is kept and the returned provider points at it, so
		/// differing contents under one name are not copied over.
		/// </summary>
		public async Task<FromFolderKeyStorageFileProvider> CopyLocally(IFile file, string newFileName)
		{
			var collageFolder = await GetFolder();
			if (!await collageFolder.FileExists(newFileName))
			{
				var targetFile = await collageFolder.CreateFileAsync(newFileName, CreationCollisionOption.ReplaceExisting);
                await file.CopyTo(targetFile);
            }

			return new FromFolderKeyStorageFileProvider(Key, newFileName);
		}

		/// <summary>
		/// Unlike the file overload, this one always replaces an existing file of that name.
		/// </summary>
		public async Task<FromFolderKeyStorageFileProvider> CopyLocally(Stream stream, string newFileName)
		{
			var collageFolder = await GetFolder();
			var targetFile = await collageFolder.CreateFileAsync(newFileName, CreationCollisionOption.ReplaceExisting);
			await targetFile.WriteAllBytes(stream.ReadAllBytes());
			return new FromFolderKeyStorageFileProvider(Key, newFileName);
		}

		/// <summary>
		/// Collects the folder-key file references from the background brush, each sticker, frame
		/// brush and text background, each tile's outline image frame, and every folder-key brush
		/// in a tile's switchable image brush. SaveAsNew relies on this list to know which files to
		/// move.
		/// </summary>
		public List<FromFolderKeyStorageFileProvider> GetFileProviders()
		{
			Func<IBrushProvider, FromFolderKeyStorageFileProvider> getFileProvider = brush =>
				(brush as SerializableImageBrushFromFolderKey)?.StorageFileProvider;

			var providers = new List<FromFolderKeyStorageFileProvider>();
			var brushWithEffect = BackgroundBrush?.Brush as SerializableImageBrushFromFolderKey;
			providers.AddIfNotNull(getFileProvider(brushWithEffect));

			foreach (var overlay in OverlayStates)
			{
				var sticker = overlay as StickerState;
				providers.AddIfNotNull(sticker?.FileProvider);

				var frame = overlay as FrameOverlayState;
				brushWithEffect = frame?.FrameBrush?.Brush as SerializableImageBrushFromFolderKey;
				providers.AddIfNotNull(getFileProvider(brushWithEffect));

				var text = overlay as TextState;
				brushWithEffect = text?.BackgroundBrush?.Brush as SerializableImageBrushFromFolderKey;
				providers.AddIfNotNull(getFileProvider(brushWithEffect));
			}

			foreach (var tile in TileStates)
			{
				brushWithEffect = tile.Outline?.ImageFrame?.Brush as SerializableImageBrushFromFolderKey;
				providers.AddIfNotNull(getFileProvider(brushWithEffect));

				var imageBrush = tile.SwitchableImageBrush;
				if (imageBrush != null)
				{
					foreach (var brushProvider in imageBrush.Brushes.OfType<SerializableImageBrushFromFolderKey>())
					{
						providers.AddIfNotNull(getFileProvider(brushProvider));
					}
				}
			}

			return providers;
		}

		/// <summary>
		/// Two states are equal only when their serialized bytes match exactly, so every serialized
		/// property, including Id, takes part.
		/// </summary>
		public override bool Equals(object other1)
		{
			var other = other1 as CollageState;
			if (other == null)
				return false;

			var otherBytes = other.Serialize();
			var myBytes = this.Serialize();

			if (otherBytes.Length != myBytes.Length)
				return false;

			for (var i = 0; i < otherBytes.Length; i++)
			{
				if (otherBytes[i] != myBytes[i])
					return false;
			}

			return true;
		}

		/// <summary>
		/// The hash uses only Id, which must be set before states are put into hashed collections.
		/// </summary>
		public override int GetHashCode()
		{
			return Id.GetHashCode();
		}

		/// <summary>
		/// Requires a non-blank collage key and a non-blank Id on every tile and overlay.
		/// </summary>
		public void Validate()
		{
			if (Key.IsNullOrWhiteSpace())
				throw new Exception("collage key empty");

			if ((TileStates.Cast<IContainedShapeState>().Concat(OverlayStates)).Any(s => s.Id.IsNullOrWhiteSpace()))
				throw new Exception("shape key empty");
		}

		/// <summary>
		/// Rejects empty names, "." and "..", path separators, drive colons and invalid file name
		/// characters, so the name stays one folder directly below the base folder.
		/// </summary>
		private static bool IsSingleFolderName(string name)
		{
			return !string.IsNullOrEmpty(name)
				&& name != "." && name != ".."
				&& name.IndexOfAny(new[] { '/', '\\', ':' }) < 0
				&& name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
		}

		/// <summary>
		/// Any earlier mapping for the key is removed before the new folder path is registered.
		/// </summary>
		private async Task CreateFolderAndRegisterKey(IFolder baseFolder)
		{
			var folder = await baseFolder.CreateFolderAsync(Key, CreationCollisionOption.OpenIfExists).NoSyncBack();
			FolderRegistry.Current.UnRegister(Key);
			FolderRegistry.Current.Register(Key, folder.Path);
		}
	}
}
