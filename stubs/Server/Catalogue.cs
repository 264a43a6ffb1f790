// Stand-in for the maker's content server: loads its catalogue (content/assets.json, packs.json, TrendingList.json, the
// SVG masks) into the app's own DTO types and makes every file the lists point to that is not in the folder: blank
// placeholder art (plain coloured PNGs in the shape of their kind) and the design packs, zips that hold a collage state
// built with the app's own classes and written by its own serializer, with the image files it names.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Galdaria.Common.Portable.Brushes.Color;
using Galdaria.Common.Portable.Brushes.Image;
using Galdaria.Common.Portable.Geometry;
using Galdaria.Common.Portable.Helpers;
using Galdaria.Common.Portable.InAppStore.Assets;
using Galdaria.Common.Portable.Models;
using Galdaria.Common.Portable.Serialization.Implementation;
using Galdaria.Common.Portable.StorageFiles;
using Newtonsoft.Json;
using Phototastic.Common;
using Phototastic.Common.CollageModel.CollageDescriptions;
using Phototastic.Common.CollageModel.CollageState;
using Phototastic.Common.CollageModel.CollageState.Collage;
using Phototastic.Common.CollageModel.CollageState.ContainedShapeStates;
using Phototastic.Common.CollageModel.CollageState.Overlay;
using Phototastic.Common.Constants;
using SkiaSharp;

namespace Phototastic.Server
{
	public class Catalogue
	{
		private const string BackgroundFile = "background.png";
		private const string StickerFile = "sticker.png";
		private const int ThumbnailSize = 160;

		private readonly string _contentFolder;
		private readonly Dictionary<string, byte[]> _files = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);

		public List<AssetsDto> Assets { get; }
		public List<DesignTagDto> Packs { get; }
		public DesignsListDto Trending { get; }
		public ISet<int> DesignIds { get; }

		/// <summary>The generated files by their path relative to the server root.</summary>
		public IReadOnlyDictionary<string, byte[]> Files => _files;

		public Catalogue(string contentFolder)
		{
			_contentFolder = Path.GetFullPath(contentFolder);
			Assets = Read<List<AssetsDto>>("assets.json");
			Packs = Read<List<DesignTagDto>>("packs.json");
			Trending = Read<DesignsListDto>("TrendingList.json");
			DesignIds = new HashSet<int>(Packs.SelectMany(p => p.Designs).Select(d => d.Id));

			ProtoBufInit.Init();
			foreach (var tag in Assets.SelectMany(a => a.Tags.Select(t => (a.AssetType, Tag: t))))
			{
				Add(tag.Tag.ImagePath, () => Plain(tag.Tag.ImagePath, ThumbnailSize, ThumbnailSize));
				foreach (var image in tag.Tag.Images)
				{
					Add(image.ImagePath, () => Art(tag.AssetType, image.ImagePath, false));
					Add(image.ThumbnailImagePath, () => Art(tag.AssetType, image.ThumbnailImagePath, true));
				}
			}
			foreach (var pack in Packs)
			{
				Add(pack.ProductThumbnailUrl, () => Plain(pack.ProductThumbnailUrl, ThumbnailSize, ThumbnailSize));
				Add(pack.ProductBackgroundUrl, () => Plain(pack.ProductBackgroundUrl, 640, 240));
				foreach (var design in pack.Designs)
				{
					Add(design.ThumbnailImageUrl, () => DesignPreview(design, ThumbnailSize));
					Add(design.FullSizeImageUrl, () => DesignPreview(design, Math.Max(design.Width, design.Height)));
					Add(design.AssetDownloadUrl, () => DesignPack(design));
				}
			}
			foreach (var design in Trending.TrendsList.Concat(Trending.NewDesignList))
			{
				if (!DesignIds.Contains(design.DesignId) || !new[] { design.ThumbnailImageUrl, design.FullSizeImageUrl, design.AssetDownloadUrl }.All(Exists))
					throw new InvalidDataException($"TrendingList.json: design {design.DesignId} is no design of packs.json");
			}
		}

		/// <summary>The full path of a file of the content folder, or null when the path leads outside it or names none.</summary>
		public string GetContentFile(string relativePath)
		{
			var path = Path.GetFullPath(Path.Combine(_contentFolder, relativePath));
			return path.StartsWith(_contentFolder + Path.DirectorySeparatorChar, StringComparison.Ordinal) && File.Exists(path) ? path : null;
		}

		public static bool IsKnownRegion(string regionId)
		{
			return RegionHelper.GetRegionList().Any(r => r.RegionId == regionId);
		}

		private T Read<T>(string fileName)
		{
			return JsonConvert.DeserializeObject<T>(File.ReadAllText(Path.Combine(_contentFolder, fileName)))
				?? throw new InvalidDataException(fileName + " is empty");
		}

		private bool Exists(string path)
		{
			return _files.ContainsKey(path) || GetContentFile(path) != null;
		}

		private void Add(string path, Func<byte[]> make)
		{
			if (string.IsNullOrEmpty(path) || Exists(path))
				return;
			_files[path] = make();
		}

		#region Art

		/// <summary>An image of the asset kind: a filled square (background), a disc (sticker), a ring (frame), a nine-patch label.</summary>
		private static byte[] Art(AssetType type, string path, bool thumbnail)
		{
			var size = thumbnail ? ThumbnailSize : 600;
			var color = ColorOf(path);
			switch (type)
			{
				case AssetType.Background:
					return Plain(path, size, size);
				case AssetType.Sticker:
					return Png(size, size, (canvas, paint) =>
					{
						paint.Color = color;
						canvas.DrawCircle(size / 2f, size / 2f, size * 0.45f, paint);
					});
				case AssetType.CollageFrame:
					return Png(size, size, (canvas, paint) =>
					{
						paint.Color = color;
						paint.Style = SKPaintStyle.Stroke;
						paint.StrokeWidth = size * 0.08f;
						canvas.DrawRect(paint.StrokeWidth / 2, paint.StrokeWidth / 2, size - paint.StrokeWidth, size - paint.StrokeWidth, paint);
					});
				case AssetType.TextSticker:
					return thumbnail ? Png(size, size / 2, (canvas, paint) => Label(canvas, paint, color, new SKRect(0, 0, size, size / 2f))) : NinePatchLabel(color);
				default:
					throw new InvalidDataException($"{path}: no art for {type}; put the file into the content folder");
			}
		}

		/// <summary>
		/// A label (text background) as the app reads nine-patches: a one-pixel transparent border with black marks, on the
		/// top and left lines for the part that stretches, on the bottom and right lines for the text area.
		/// </summary>
		private static byte[] NinePatchLabel(SKColor color)
		{
			const int w = 202, h = 82;
			return Png(w, h, (canvas, paint) =>
			{
				Label(canvas, paint, color, new SKRect(1, 1, w - 1, h - 1));
				paint.Color = SKColors.Black;
				canvas.DrawRect(SKRect.Create(21, 0, 160, 1), paint);
				canvas.DrawRect(SKRect.Create(0, 21, 1, 40), paint);
				canvas.DrawRect(SKRect.Create(11, h - 1, 180, 1), paint);
				canvas.DrawRect(SKRect.Create(w - 1, 11, 1, 60), paint);
			});
		}

		private static void Label(SKCanvas canvas, SKPaint paint, SKColor color, SKRect rect)
		{
			paint.Color = color;
			canvas.DrawRoundRect(rect, rect.Height / 4, rect.Height / 4, paint);
		}

		private static byte[] Plain(string path, int width, int height)
		{
			var color = ColorOf(path);
			return Png(width, height, (canvas, paint) => canvas.Clear(color));
		}

		private static byte[] Png(int width, int height, Action<SKCanvas, SKPaint> draw)
		{
			using (var bitmap = new SKBitmap(width, height, SKColorType.Rgba8888, SKAlphaType.Premul))
			using (var canvas = new SKCanvas(bitmap))
			using (var paint = new SKPaint { IsAntialias = true })
			{
				canvas.Clear(SKColors.Transparent);
				draw(canvas, paint);
				using (var data = bitmap.Encode(SKEncodedImageFormat.Png, 100))
					return data.ToArray();
			}
		}

		/// <summary>A steady colour per file (its thumbnail shares it).</summary>
		private static SKColor ColorOf(string path)
		{
			var name = Path.GetFileNameWithoutExtension(path).Replace("_thumb", "");
			var hash = 2166136261u;
			foreach (var c in name)
				hash = (hash ^ c) * 16777619u;
			return SKColor.FromHsv(hash % 360, 55, 85);
		}

		#endregion

		#region Designs

		/// <summary>The zip the app downloads for a design: the serialized collage state and the image files it names.</summary>
		private static byte[] DesignPack(DesignDto design)
		{
			var state = DesignState(design);
			using (var stream = new MemoryStream())
			{
				using (var zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
				{
					Entry(zip, state.CollageFileName, new ProtobufSerializer().Serialize(state));
					Entry(zip, BackgroundFile, Plain("design_" + design.Id, design.Width, design.Height));
					Entry(zip, StickerFile, Art(AssetType.Sticker, "design_sticker_" + design.Id, false));
				}
				return stream.ToArray();
			}
		}

		private static void Entry(ZipArchive zip, string name, byte[] bytes)
		{
			using (var entry = zip.CreateEntry(name).Open())
				entry.Write(bytes, 0, bytes.Length);
		}

		/// <summary>
		/// A design collage: its photo tiles in a grid over the whole collage, the background image and a sticker over
		/// the lower right corner, the files in the collage's own folder (its key), as the app saves them.
		/// </summary>
		private static CollageState DesignState(DesignDto design)
		{
			var key = Guid.NewGuid().ToString();
			var state = new CollageState
			{
				Name = "Design " + design.Id,
				Key = key,
				Id = Guid.NewGuid().ToString(),
				Width = design.Width,
				Height = design.Height,
				IsNormalCollage = false,
				Version = GlobalConstants.CollageStateVersion,
				StrokeBrush = new SerializableSolidColorBrush { Color = ColorConstants.DefaultCollageFrameColor },
				CollageBorder = new BorderState { HorizontalBorderRatio = 0.1f, VerticalBorderRatio = 0.1f },
				BackgroundBrush = SerializableBrushWithEffectFactory.GetBackgroundBrush(ImageBrush(key, BackgroundFile)),
				BackgroundBrushOrigin = AssetOrigin.PhototasticServer,
			};

			foreach (var rect in TileRects(design))
			{
				var tile = TileState.GetDefault();
				tile.IsPredefined = true;
				tile.Shape.Type = TileShapeType.Square;
				tile.Shape.Points = new List<PointF> { new PointF(0, 0), new PointF(rect.Width, 0), new PointF(rect.Width, rect.Height), new PointF(0, rect.Height) };
				tile.X = rect.Left;
				tile.Y = rect.Top;
				tile.Width = rect.Width;
				tile.Height = rect.Height;
				state.TileStates.Add(tile);
			}

			var sticker = StickerSize(design);
			var stickerState = StickerState.GetDefault(new Vector2(design.Width - sticker, design.Height - sticker), new Vector2(1, 1), new Size2F(sticker, sticker), ImageBrush(key, StickerFile));
			stickerState.ZIndex = state.TileStates.Count;
			stickerState.IsPredefined = true; // the design's own: another design style replaces it
			state.OverlayStates.Add(stickerState);

			state.RecalcSizeFactors();
			return state;
		}

		private static SerializableImageBrushFromFolderKey ImageBrush(string key, string fileName)
		{
			return new SerializableImageBrushFromFolderKey(new FromFolderKeyStorageFileProvider(key, fileName));
		}

		private static IEnumerable<SKRect> TileRects(DesignDto design)
		{
			var count = Math.Max(1, design.NumberOfPhotos);
			var columns = (int)Math.Ceiling(Math.Sqrt(count));
			var rows = (int)Math.Ceiling(count / (float)columns);
			for (var i = 0; i < count; i++)
			{
				var row = i / columns;
				var inRow = row == rows - 1 ? count - row * columns : columns;
				var width = design.Width / (float)inRow;
				var height = design.Height / (float)rows;
				yield return SKRect.Create(i % columns * width, row * height, width, height);
			}
		}

		private static float StickerSize(DesignDto design)
		{
			return Math.Min(design.Width, design.Height) / 5f;
		}

		/// <summary>What the design looks like: the background, its empty photo tiles with their borders, the sticker.</summary>
		private static byte[] DesignPreview(DesignDto design, int longSide)
		{
			var scale = longSide / (float)Math.Max(design.Width, design.Height);
			return Png((int)(design.Width * scale), (int)(design.Height * scale), (canvas, paint) =>
			{
				canvas.Clear(ColorOf("design_" + design.Id));
				canvas.Scale(scale);
				var empty = ColorConstants.EmptyTileBackgroundColor;
				paint.Color = new SKColor(empty.R, empty.G, empty.B);
				var border = StickerSize(design) / 10;
				foreach (var rect in TileRects(design))
					canvas.DrawRect(SKRect.Inflate(rect, -border, -border), paint);
				var sticker = StickerSize(design);
				paint.Color = ColorOf("design_sticker_" + design.Id);
				canvas.DrawCircle(design.Width - sticker, design.Height - sticker, sticker * 0.45f, paint);
			});
		}

		#endregion
	}
}
