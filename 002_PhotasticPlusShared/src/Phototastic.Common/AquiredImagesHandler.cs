/*
 * Places a batch of picked image files into a collage. It first puts files into empty tiles,
 * matching them by aspect ratio, and then adds any files left over as free-floating photos.
 * AddImagesToCollage runs the tile pass first. That pass removes each placed or unreadable file
 * from the shared _files list, so the overlay pass only sees files that were not placed. The list
 * is cleared afterwards, so a handler places its files once. Exceptions are logged through
 * Dbg.BreakAndLog rather than passed to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Phototastic.Common.CollageControls;
using Phototastic.Common.CollageControls.ContainedShapes;
using Galdaria.Common.Portable.Helpers;
using PCLStorage;
using Galdaria.Common.Portable.Brushes.Image;
using Galdaria.Common.Portable.Geometry;
using System.Threading.Tasks;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.StorageFiles;
using Galdaria.Common.Portable.StorageFolders;
using Phototastic.Common.Controls;
using Phototastic.Common.CollageControls.ModifyCollage;
using Phototastic.Common.Environment;
using Galdaria.Common.Portable.Profiling;
using Galdaria.Common.Portable.Imaging;

namespace Phototastic.Common
{
	public class AquiredImagesHandler
	{
		readonly CollageShape _collageShape;
		readonly IImageSizeCache _imageSizeCache;
		/// <summary>
		/// Optional tile the user targeted. It receives the first readable file, and is then set to
		/// null so that later picks go by aspect fit.
		/// </summary>
		TileShape _tileToApplyImageTo;
		/// <summary>
		/// Mutable list of files still to place. Both passes read it and shrink it.
		/// </summary>
		readonly List<IFile> _files;

		public AquiredImagesHandler(CollageShape collageShape, TileShape tileToApplyImageTo, List<IFile> files, IImageSizeCache imageSizeCache)
		{
			_collageShape = collageShape;
			_tileToApplyImageTo = tileToApplyImageTo;
			_files = files;
			_imageSizeCache = imageSizeCache;
		}

		public async Task AddImagesToCollage()
		{
			try
			{
				// With no files, both passes are skipped, but the list is still cleared.
				if (_files.Any())
				{
					await AddPhotosToTiles();
					await AddRemainingPhotosAsOverlays();
				}
				_files.Clear();
			}
			catch (Exception ex)
			{
				Dbg.BreakAndLog(ex, nameof(AddImagesToCollage));
			}
		}

		async Task AddRemainingPhotosAsOverlays()
		{
			// Only the first MaxFreePhotos (25) leftovers become overlays, and the clear that
			// follows drops the rest. Each is decoded at two thirds of the collage size; for
			// example, a 1500x900 collage gives limits of 1000x600 before clamping.
			var photos = _files.Take(GlobalConstants.MaxFreePhotos).ToList();
			var brushes = photos.Select(file => GetFreeTileBrushFromFile(file, (int)(_collageShape.Width / 1.5), (int)(_collageShape.Height / 1.5))).ToList();
			var adder = new FreePhotosAdder(_collageShape);
			await adder.AddNewFreePhotos(brushes);
		}

		public static SerializableSwitchableImageBrush GetFreeTileBrushFromFile(IFile file, int maxWidth, int maxHeight)
		{
			// Returns null when no registered folder provider covers the file's path. Otherwise
			// both decode sizes are clamped into MinImageSize..MaxImageSize.
			var fileProvider = FolderRegistry.Current.TryGetStorageFileProvider(file.Path);
			if (fileProvider == null)
				return null;

			var brush = new SerializableSwitchableImageBrush(new SerializableImageBrushFromFolderKey(fileProvider)
			{
				DecodePixelWidth = Math.Max(Math.Min(SizeConstants.MaxImageSize, maxWidth), SizeConstants.MinImageSize),
				DecodePixelHeight = Math.Max(Math.Min(SizeConstants.MaxImageSize, maxHeight), SizeConstants.MinImageSize)
			});
			return brush;
		}

		async Task AddPhotosToTiles()
		{
			// Candidate tiles are the empty ones, largest SizeMetric first. A targeted tile is put
			// in front of them even if it already has content.
			var tiles = _collageShape.Tiles.Where(t => !t.HasContent).OrderByDescending(t => t.State.SizeMetric).ToList();
			if (_tileToApplyImageTo != null)
			{
				tiles.Insert(0, _tileToApplyImageTo);
			}

			var aspectFactors = new List<Tuple<double, IFile, TileShape>>();
			var faultyFiles = new List<IFile>();

			var shouldShowErrorMessage = false;
			var isHeifFile = false;
			using (new PerformanceTester("GetImageSizes"))
			{
				foreach (var storageFile in _files)
				{
					Size2 imageSize = await _imageSizeCache.GetSize(storageFile);
					
				var path = storageFile.Path?.ToLower() ?? "";
					
					if(path.EndsWith("heic") || path.EndsWith("heif"))
					{
						isHeifFile = true;
					}
						
					// A file with a non-positive width or height counts as unreadable. It is
					// dropped from _files, and the whole batch shows one error message. The extra
					// hint is added when any file in the batch ends in heic or heif.
					bool isFaultyFile = Math.Min(imageSize.Width, imageSize.Height) <= 0;
					if (isFaultyFile)
					{
						faultyFiles.Add(storageFile);
						shouldShowErrorMessage = true;
					}
					else
					{
						foreach (var tile in tiles)
						{
							float imageAspect = (float)imageSize.Width / imageSize.Height;
							float tileAspect = tile.Width / tile.Height;
							// Image aspect divided by tile aspect, folded into (0,1], where 1 is a
							// perfect match. For example, a 4:3 image (1.333) in a square tile
							// gives 1.333, which folds to 0.75.
							float aspectFactor = imageAspect / tileAspect;
							if (aspectFactor > 1)
								aspectFactor = 1 / aspectFactor;
							aspectFactors.Add(new Tuple<double, IFile, TileShape>(aspectFactor, storageFile, tile));
						}
					}
				}
			}
			
			if (shouldShowErrorMessage)
			{
				var errorMessage = "There was a problem loading an image";
				if(isHeifFile)
				{
					errorMessage += "\n\nTry installing the heif file format extensions from https://apps.microsoft.com/store/detail/heif-image-extensions/9PMMSR1CGPWG";
				}
				
				await CommonAppEnvironment.Current.UserMessageService.ShowErrorMessage(errorMessage);
			}
			
			_files.RemoveAll(x => faultyFiles.Contains(x));

			try
			{
				// Greedy matching: each round picks one file and tile pair, then removes every
				// pair using that file or that tile, so nothing is used twice. The loop stops when
				// tiles, files or pairs run out.
				while (tiles.Any() && _files.Any() && aspectFactors.Any())
				{
					Tuple<double, IFile, TileShape> chosen =
						_tileToApplyImageTo != null ?
							aspectFactors.First(a => a.Item3 == _tileToApplyImageTo) :
							GetTileForImage(aspectFactors);

					_tileToApplyImageTo = null;


					TileShape tile = chosen.Item3;
					IFile file = chosen.Item2;

					aspectFactors.RemoveAll(a => a.Item2 == file || a.Item3 == tile);
					try
					{
					
						tiles.Remove(tile);

						var fileProvider = FolderRegistry.Current.TryGetStorageFileProvider(file.Path);

						Dbg.IsNotNull(fileProvider, nameof(AddPhotosToTiles));

						// The tile supplies one decode size, which is used for both width and
						// height.
						int decodePixelSize = await tile.GetDecodePixelSizeForImageFile(file);
						var brush = new SerializableImageBrushFromFolderKey
						{
							FolderKey = fileProvider.Key,
							RelativePath = fileProvider.RelativePath,
							DecodePixelHeight = decodePixelSize,
							DecodePixelWidth = decodePixelSize
						};
						await SetNewBrush(tile, brush);
					}
					catch (Exception ex)
					{
						Dbg.BreakAndLog(ex, nameof(AddPhotosToTiles));
					}
					finally
					{
						// The file is removed even when building or setting its brush fails, so it
						// is not also added as an overlay.
						_files.Remove(file);
					}
				}
			}
			catch (Exception ex)
			{
				Dbg.BreakAndLog(ex, nameof(AddPhotosToTiles));
			}
		}

		/// <summary>
		/// Prefers a pair whose tile control reports an image dropped on it while the tile has no
		/// image yet, and it clears that flag. Otherwise it takes the pair with the highest aspect
		/// factor, found as the minimum of 1 minus the factor.
		/// </summary>
		Tuple<double, IFile, TileShape> GetTileForImage(List<Tuple<double, IFile, TileShape>> aspectFactors)
		{
			Tuple<double, IFile, TileShape> chosen = null;
			foreach (Tuple<double, IFile, TileShape> aspectFactor in aspectFactors)
			{
				TileShape tile = aspectFactor.Item3;
				var imageDroppable = tile.Control as IImageDropOnTileEvent;
				if (imageDroppable != null)
				{
					if (imageDroppable.IsImageDroppedOnTileEventHappened && !tile.HasImage)
					{
						chosen = aspectFactor;
						imageDroppable.IsImageDroppedOnTileEventHappened = false;
						break;
					}
				}
			}
			return chosen ?? aspectFactors.MinBy(a => 1 - a.Item1);
		}

		async Task SetNewBrush(TileShape tile, IImageBrushProvider brush)
		{
			try
			{
				// After the brush is set, the image is fitted and centred, and a checkpoint is
				// recorded on the collage for each placed image.
				await tile.SetNewBrush(brush, true);
				tile.FitAndCenterImage();
				_collageShape.AddCheckPoint();
			}
			catch (Exception ex)
			{
				Dbg.BreakAndLog(ex, nameof(SetNewBrush));
			}
		}
	}
}
