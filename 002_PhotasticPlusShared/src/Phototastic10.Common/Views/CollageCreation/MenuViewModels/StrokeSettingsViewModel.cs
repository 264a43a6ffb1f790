/*
 * Backs the stroke settings menu, reading and writing stroke width, stroke brush and corner
 * roundness on a set of tiles or on the collage itself. SetTiles chooses the targeted tiles from
 * IsCollageStrokeSettings, ApplyToAllTiles and the selected tile. Every tile-based getter and
 * setter works on that Tiles set and falls back to the collage when it is empty. Width and
 * roundness are exposed in one range and stored in another through _borderRangeConverter. Brush
 * and width changes add a delayed undo checkpoint, and switching on either Apply flag re-applies
 * the current width and brush before Tiles is rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight;
using Phototastic.Common;
using Phototastic.Common.CollageControls;
using Phototastic.Common.CollageControls.ContainedShapes;
using Phototastic.Common.Environment;
using Phototastic10.Common.Views.CollageCreation.Menu.Flyout;
using Galdaria.Common.Portable.Brushes;
using Galdaria.Common.Portable.Brushes.Color;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.Geometry;

namespace Phototastic10.Common.Views.CollageCreation.MenuViewModels
{
    public class StrokeSettingsViewModel : ObservableObject, IRefreshable, IHasBrush
    {
        /// <summary>
        /// Built with the ranges 0–100 and 0–1. Setters pass values through ConvertAToB before
        /// storing them on shapes, and getters read stored ratios back through ConvertBToA.
        /// </summary>
        private readonly RangeToRangeConverter _borderRangeConverter = new RangeToRangeConverter(0, 100, 0, 1);

        private readonly CommonCollageController _collageController;
        private bool _isCollageStrokeSettings;
        private IEnumerable<TileShape> _tiles;

        private CollageShape Collage => _collageController.CollageShape;

    public bool HasTiles => Tiles?.Any() ?? false;

        /// <summary>
        /// A null PredefinedTiles makes the lifted comparison false.
        /// </summary>
        public bool HasMultipleTiles => Collage.PredefinedTiles?.Count() > 1;

        public bool CanSetCornerRoundness => HasTiles && Tiles.Any(t => t?.CanSetCornerRoundness ?? false);

        public StrokeSettingsViewModel(CommonCollageController collageController)
        {
            _collageController = collageController;
        }

        private IBrushProvider TileStrokeBrush => Tiles?.FirstOrDefault()?.State?.Outline?.StrokeBrush;

        /// <summary>
        /// Only used when HasTiles is true, so First finds a tile. A null first tile falls back to
        /// the collage's tile stroke ratio.
        /// </summary>
        private double PhotoStrokeWidthRatio =>
            _borderRangeConverter.ConvertBToA(Tiles.First()?.StrokeWidthRatio ?? Collage.TileStrokeWidthRatio);

        private double CollageStrokeWidthRatio => _borderRangeConverter.ConvertBToA(Collage.CollageStrokeWidthRatio);

        ///<inheritdoc />
        /// <summary>
        /// Note: for tiles this returns the brush of the tile FRAME, if it contains one, or otherwise the stroke brush
        /// </summary>
        public IBrushProvider StrokeBrush => HasTiles ? TileStrokeBrush : Collage?.StrokeBrush;

        /// <summary>
        ///     This return only exists because I wasn't able to get the binding to the string above to work..... sigh
        /// </summary>
        public IBrushProvider StrokeOrFrameBrush => GetStrokeOrFrameBrush();

        public bool IsCollageStrokeSettings
        {
            get => _isCollageStrokeSettings;
            private set
            {
                if (_isCollageStrokeSettings == value) return;
                _isCollageStrokeSettings = value;
                RaisePropertyChanged(nameof(IsCollageStrokeSettings));
            }
        }

        private TileShape SelectedTile => Collage?.SelectedTile;

        /// <summary>
        ///     Tiles that can be stroked. At the very least this is the SelectedTile, but can contain all tiles as well
        /// </summary>
        public IEnumerable<TileShape> Tiles
        {
            get => _tiles;
            private set
            {
                // Equals compares sequence references here, so each new list assigned by SetTiles
                // counts as a change and raises all the notifications below.
                if (Equals(_tiles, value)) return;
                _tiles = value;

                // All of these simply to be able to have the menu items update when tiles are changed. The menu
                //items operate on properties of the Collage itself, and the menu we're in right how is ONLY in a 
                //collage tile selected mode beacuse we are stroking only tiles, so to get the menu items to refresh
                //we oh so hacky raise property changed on things that see Collage in their getters!!! FYI: menu items
                //in the stroke menu are the type "tag" selection menu items.... this is hack #2 :O

                RaisePropertyChanged(nameof(HasTiles));
                RaisePropertyChanged(nameof(CanSetCornerRoundness));
                RaisePropertyChanged(nameof(StrokeBrush));
                RaisePropertyChanged(nameof(StrokeOrFrameBrush));
                RaisePropertyChanged(nameof(StrokeWidthRatio));
                RaisePropertyChanged(nameof(TileStrokeBrush));
                RaisePropertyChanged(nameof(PhotoStrokeWidthRatio));
                RaisePropertyChanged(nameof(CornerRoundness));

                RaisePropertyChanged(nameof(Tiles));
            }
        }

        public bool ApplyToCollage
        {
            get => _applyToCollage;
            set
            {
                if (_applyToCollage == value) return;
                _applyToCollage = value;
                // The reaction runs before the notification, so bindings are told of the new flag
                // only after the width and brush are re-applied and Tiles is rebuilt.
                OnApplyToCollageChanged();
                RaisePropertyChanged(nameof(ApplyToCollage));
            }
        }

        private bool _applyToAllTiles;
        private bool _applyToCollage;

        public bool ApplyToAllTiles
        {
            get => _applyToAllTiles;
            set
            {
                if (_applyToAllTiles == value) return;
                _applyToAllTiles = value;
                OnApplyToAllTilesChanged();
                RaisePropertyChanged(nameof(ApplyToAllTiles));
            }
        }

        public double StrokeWidthRatio
        {
            // With any target tiles the value comes from the first tile; otherwise it comes from
            // the collage's own stroke ratio.
            get => HasTiles ? PhotoStrokeWidthRatio : CollageStrokeWidthRatio;
            set
            {
                // Compared through the getter, so setting the value it already reports does
                // nothing.
                if (StrokeWidthRatio == value) return;
                SetStrokeWidth(value);
                RaisePropertyChanged(nameof(StrokeWidthRatio));
            }
        }

        public double CornerRoundness
        {
            // Reads the first tile only, and reports the converted value of 0 when there are no
            // tiles. The setter writes the same ratio to every target tile.
            get => _borderRangeConverter.ConvertBToA(Tiles?.FirstOrDefault()?.CornerRoundnessRatio ?? 0);
            set
            {
                if (CornerRoundness == value) return;
                Tiles?.ForEach(t => t.CornerRoundnessRatio = _borderRangeConverter.ConvertAToB((float) value));
                RaisePropertyChanged(nameof(CornerRoundness));
            }
        }

        public void SetIsCollageStroke()
        {
            IsCollageStrokeSettings = true;
            // When ApplyToCollage was false, setting it to true re-applies the current width and
            // brush and rebuilds Tiles through OnApplyToCollageChanged before Refresh runs.
            ApplyToCollage = IsCollageStrokeSettings;
            Refresh();
        }

        public async Task Refresh()
        {
            RaisePropertyChanged(() => StrokeWidthRatio);

            SetTiles();
        }

        public async Task SetBrush(IBrushProvider brush)
        {
            // Returns early when nothing would change. With tiles, that is when every tile already
            // has this brush; without tiles, it is when the brush equals the collage stroke brush.
            if (HasTiles && Tiles.All(t => t.StrokeBrush == brush) || !HasTiles && brush == StrokeBrush) return;

            if (HasTiles)
                Tiles.ForEach(t => t.StrokeBrush = brush);

            if(ApplyToCollage)
                await Collage.SetCollageImageFrameOrStrokeBrush(brush);

            // A null brush removes the stroke by zeroing the width. A new brush on a width below
            // 0.01 gets a width of 20 in the public range so that it shows.
            if (brush == null)
                StrokeWidthRatio = 0;
            else
                if (StrokeWidthRatio < 0.01f)
                    StrokeWidthRatio = 20;

            RaisePropertyChanged(() => PhotoStrokeWidthRatio);
            RaisePropertyChanged(() => CollageStrokeWidthRatio);
            RaisePropertyChanged(() => StrokeWidthRatio);

            CommonAppEnvironment.Current.AppState.UndoRedoChain.AddDelayedCheckPoint();
        }

        private IBrushProvider GetStrokeOrFrameBrush()
        {
            IBrushProvider brush = null;

            if (HasTiles)
            {
                var tile = Tiles.FirstOrDefault(t => t.State?.Outline != null);
                var state = tile?.State?.Outline;
                if (state != null)
                {
                    // A tile's image frame brush wins over its stroke brush.
                    brush = state.ImageFrame?.Brush ?? state.StrokeBrush;
                }
            }
            else
            {
                var collage = Collage.State;
                // For the collage a frame state wins, and its stroke brush counts only when the
                // stroke width is above zero.
                var collageStrokeBrush = collage.StrokeWidth > 0 ? collage.StrokeBrush : null;
                brush = collage.CollageFrameState != null ? collage.CollageFrameState.FrameBrush?.Brush : collageStrokeBrush;  
            }

            return brush;
        }

        private async void SetStrokeWidth(double value)
        {
            // A positive width with no brush would draw nothing, so a default colour is set first:
            // the photo frame colour for tiles, the collage frame colour otherwise.
            if (value > 0 && StrokeBrush == null && (HasTiles || ApplyToCollage))
            {
                var defaultColor = HasTiles ? Phototastic.Common.Constants.ColorConstants.DefaultPhotoFrameColor : Phototastic.Common.Constants.ColorConstants.DefaultCollageFrameColor;
                await SetBrush(new SerializableSolidColorBrush(defaultColor));
            }

            var strokeWidthRatio = _borderRangeConverter.ConvertAToB((float) value);
            // Tiles take priority. The collage ratio is written only when there are no target
            // tiles and ApplyToCollage is on.
            if (HasTiles)
            {
                Tiles.ForEach(tile => tile.StrokeWidthRatio = strokeWidthRatio);
            }
            else if (ApplyToCollage)
            {
                Collage.CollageStrokeWidthRatio = _borderRangeConverter.ConvertAToB((float) value);
            }
            CommonAppEnvironment.Current.AppState.UndoRedoChain.AddDelayedCheckPoint();
        }

        private void SetTiles()
        {
            try
            {
                // The finally block still raises HasTiles and CanSetCornerRoundness when this
                // returns early for a missing collage state.
                if (Collage?.State == null) return;
                // In collage mode only unlocked predefined tiles are targeted, and only when
                // ApplyToAllTiles is on.
                if (IsCollageStrokeSettings)
                {
                    var tiles = Collage.Tiles.Where(t => !t.IsLocked && t.IsPredefined);
                     Tiles = ApplyToAllTiles ? tiles : new TileShape[] { };
                }
                else
                {
                    Tiles = new List<TileShape>();
                    if (ApplyToAllTiles)
                    {
                        // A selected user-drawn tile pulls in all user tiles; otherwise the
                        // predefined tiles are used. Both are filtered to unlocked tiles below.
                        var defaultTiles =
                            SelectedTile?.IsPredefined == false &&
                            SelectedTile != null //user tiles (we always want to include the selected tile
                                ? Collage.Tiles.Where(t => !t.IsPredefined)
                                : Collage.PredefinedTiles;

                        Tiles = defaultTiles.Where(t => !t.IsLocked).ToList();
                    }
                    // The cast holds because Tiles was just assigned a List in this branch. The
                    // selected tile is added even if it is locked, and Distinct drops it when it
                    // was already in the list.
                    if (SelectedTile != null)
                        ((IList<TileShape>) Tiles).Add(SelectedTile);
                    Tiles = Tiles.Distinct();
                }
            }
            finally
            {
                // This exists only so the menu item knows when to refresh itself
                RaisePropertyChanged(()=>HasTiles);
                RaisePropertyChanged(() => CanSetCornerRoundness);
            }
        }

        private async void ApplyStrokeWidthAndBrush()
        {
            // Writes the current width and brush back through the normal setters so the newly
            // enabled target picks them up. The brush call still returns early when nothing would
            // change.
            SetStrokeWidth(StrokeWidthRatio);
            await SetBrush(StrokeBrush);
        }

        private void OnApplyToCollageChanged()
        {
            if (ApplyToCollage && Collage != null)
            {
                ApplyStrokeWidthAndBrush();
            }

            SetTiles();
        }

        private void OnApplyToAllTilesChanged()
        {
            if (ApplyToAllTiles && Collage != null)
            {
                ApplyStrokeWidthAndBrush();
            }

            SetTiles();
        }
    }
}
