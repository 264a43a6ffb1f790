/*
 * Acts as the root shape of a collage: it owns the CollageState, a ShapeRegister holding the
 * tiles, overlays, texts and frame, and the control built for it by the factory. Property setters
 * write into State and then ask CollageControl to recompute size, fill or stroke, and often
 * reposition every tile, which raises ShapeChanged. Callers must use SetState before Init:
 * SetState stores the state and fills the register, and Init refreshes the collage visuals and
 * then creates child shapes for the tile and overlay states. Once Dispose has run, the guarded
 * methods return early and do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Phototastic.Common.CollageModel.CollageState;
using Phototastic.Common.CollageModel.CollageState.Collage;
using Phototastic.Common.CollageModel.CollageState.ContainedShapeStates;
using Phototastic.Common.CollageModel.CollageState.Overlay;
using Phototastic.Common.CollageControls.ContainedShapes;
using Phototastic.Common.CollageControls.ModifyCollage;
using Phototastic.Common.Controls;
using Phototastic.Common.Environment;
using Phototastic.Common.Resources;
using Galdaria.Common.Portable.Brushes;
using Galdaria.Common.Portable.Brushes.Color;
using Galdaria.Common.Portable.Brushes.Image;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.Geometry;
using Galdaria.Common.Portable.Helpers;
using Galdaria.Common.Portable.Imaging;
using Galdaria.Common.Portable.Media;

namespace Phototastic.Common.CollageControls
{
    public class CollageShape : ICompositeShape, IShapeWithState<CollageState>, IHasEffectsControl, IHasStroke
    {
        #region fields and properties
        /// <summary>
        /// Used to create this shape's own control in the constructor, and passed on to every child
        /// shape that AddShape constructs.
        /// </summary>
        private readonly ICollageControlFactory _collageControlFactory;
        /// <summary>
        /// Only the two checkpoint methods touch this chain; no other member here records undo
        /// points.
        /// </summary>
        private readonly UndoRedoChain _undoRedoChain;
        public ICollageControl CollageControl { get; }

        /// <summary>
        /// Holds the live child shapes; the tile and selection properties below read from it rather
        /// than from State.
        /// </summary>
        public ShapeRegister ShapeRegister { get; }
        public IShapeState ShapeState => State;

        public CollageState State { get; private set; }

        public FrameShape CollageFrame => ShapeRegister.CollageFrameShape;

        public IReadOnlyList<TileShape> Tiles => ShapeRegister.TileShapes;
        public IReadOnlyList<TileShape> PredefinedTiles => ShapeRegister.PredefinedTileShapes;
        public IReadOnlyList<TileShape> FreeTiles => ShapeRegister.FreeTileShapes;

        public IWin2DEffectsControl EffectsControl => CollageControl.EffectsControl;


        public IImageSizeCache ImageSizeCache { get; }

        /// <summary>
        /// The scale is always stored uniformly and the getter reads only X. Setting 2 stores (2,
        /// 2), then the fill transform is refreshed so the background shows the new scale.
        /// </summary>
        public float BackgroundBrushScale
        {
            get { return State.BackgroundBrush.BrushScale.X; }
            set
            {
                State.BackgroundBrush.BrushScale = new Vector2(value, value);
                CollageControl.UpdateFillTransform();
            }
        }

        public Vector2 BackgroundBrushTranslation
        {
            get { return State.BackgroundBrush.BrushTranslation; }
            set
            {
                State.BackgroundBrush.BrushTranslation = value;
                CollageControl.UpdateFillTransform();
            }
        }

        /// <summary>
        /// Ignored while the collage size is locked. Otherwise the border changes the collage size,
        /// so the control is resized and every tile is repositioned, which also raises
        /// ShapeChanged.
        /// </summary>
        public float HorizontalCollageBorderRatio
        {
            get { return State.CollageBorder.HorizontalBorderRatio; }
            set
            {
                if (State.IsCollageSizeLocked) return;

                State.CollageBorder.HorizontalBorderRatio = value;
                CollageControl.UpdateSize();
                UpdateAllTilePositions();
            }
        }

        public float VerticalCollageBorderRatio
        {
            get { return State.CollageBorder.VerticalBorderRatio; }
            set
            {
                if (State.IsCollageSizeLocked) return;

                State.CollageBorder.VerticalBorderRatio = value;
                CollageControl.UpdateSize();
                UpdateAllTilePositions();
            }
        }

        /// <summary>
        /// The getter averages both ratios, so horizontal 0.02 and vertical 0.04 read as 0.03. The
        /// setter writes the same value to both sides, and the early return compares against that
        /// average, so setting 0.03 in that case leaves the uneven borders as they are.
        /// </summary>
        public float CollageBorderRatio
        {
            get { return (State.CollageBorder.VerticalBorderRatio + State.CollageBorder.HorizontalBorderRatio) / 2; }
            set
            {
                if (CollageBorderRatio == value) return;

                State.CollageBorder.VerticalBorderRatio = value;
                State.CollageBorder.HorizontalBorderRatio = value;
                CollageControl.UpdateSize();
                UpdateAllTilePositions();
            }
        }

        /// <summary>
        /// Recomputes the collage size before the stroke width, then notifies listeners.
        /// </summary>
        public float CollageStrokeWidthRatio
        {
            get { return State.StrokeWidthRatio; }
            set
            {
                State.StrokeWidthRatio = value;
                CollageControl.UpdateSize();
                CollageControl.UpdateStrokeWidth();
                RaiseShapeChanged();
            }
        }

        /// <summary>
        /// The getter averages the border ratio over predefined tiles and gives 0 when there are
        /// none. The setter writes BorderWidth on every predefined tile, locked ones included, and
        /// then resizes and repositions.
        /// </summary>
        public float TileBorderRatio
        {
            get { return  PredefinedTiles.Any() ? PredefinedTiles.Average(p => p.State.Border.BorderRatio) : 0; }
            set
            {
                if (TileBorderRatio == value) return;

                PredefinedTiles.ForEach(t => t.BorderWidth = value );
                CollageControl.UpdateSize();
                UpdateAllTilePositions();
                RaiseShapeChanged();
            }
        }

        /// <summary>
        /// Takes the largest group of predefined tiles sharing a CornerRoundness. Its ratio is
        /// returned only if the group holds at least ceil(n/2) tiles: with 5 tiles, 3 alike passes
        /// because ceil(2.5) = 3; with 4 tiles, 2 alike passes because ceil(2) = 2. Without a
        /// majority, or with no tiles, it returns 0.
        /// </summary>
        public float CommonCornerRoundnessRatio
        {
            get
            {
                var commonCornerRoundnessValueGroup = 
                    PredefinedTiles.
                    GroupBy(t => t.CornerRoundness).OrderByDescending(g => g.Count()).
                    FirstOrDefault();

                if (commonCornerRoundnessValueGroup == null) return 0;

                var overHalf = (double)commonCornerRoundnessValueGroup?.Count() >= Math.Ceiling((double) PredefinedTiles.Count / 2);
                var commonCornerRoundness = overHalf ? commonCornerRoundnessValueGroup.First().CornerRoundnessRatio : 0;
                return commonCornerRoundness;
            }
        }
        /// <summary>
        /// Uses the same majority rule on solid stroke colors. Tiles whose stroke is not a solid
        /// color all fall into one null-color group, and if that group wins, the first such tile's
        /// brush is returned. It returns null when there are no tiles or no group reaches
        /// ceil(n/2).
        /// </summary>
        public IBrushProvider CommonTileStrokeColor
        {
            get
            {
                var commonStrokeWidth =
                    PredefinedTiles.
                    GroupBy(t => (t?.StrokeBrush as SerializableSolidColorBrush)?.Color).OrderByDescending(g => g.Count()).
                    FirstOrDefault();

                if (commonStrokeWidth == null) return null;
                

                var overHalf = (double)commonStrokeWidth?.Count() >= Math.Ceiling((double) PredefinedTiles.Count / 2);
                var commonStrokeColor = overHalf ? commonStrokeWidth.First().StrokeBrush : null;
                return commonStrokeColor;
            }
        }
        
        /// <summary>
        /// Uses the same majority rule on stroke width ratios and gives 0 when there are no
        /// predefined tiles or no majority.
        /// </summary>
        public float CommonTileStrokeWidthRatio
        {
            get
            {
                var commonStrokeWidth =
                    PredefinedTiles.
                    GroupBy(t => t?.StrokeWidthRatio).OrderByDescending(g => g.Count()).
                    FirstOrDefault();

                if (commonStrokeWidth == null) return 0;

                var overHalf = (double)commonStrokeWidth?.Count() >= Math.Ceiling((double) PredefinedTiles.Count / 2);
                var commonStrokeWidthRatio = overHalf ? commonStrokeWidth.First().StrokeWidthRatio : 0;
                return commonStrokeWidthRatio;
            }
        }

        public float Width => State.Width;
        public float Height => State.Height;
        public IBrushProvider StrokeBrush => State.StrokeBrush;

        public bool HasImageFrame => State.IsImageFrame;
        public bool HasPredefinedTiles => State.HasPredefinedTiles;

        /// <summary>
        /// Stroke edits are meant to reach only predefined tiles that are not locked.
        /// </summary>
        public IEnumerable<TileShape> TilesForStrokeChange => NonLockedPredefinedTiles;
        private IEnumerable<TileShape> NonLockedPredefinedTiles => PredefinedTiles.Where(t => !t.IsLocked);

        /// <summary>
        /// The getter reads only the first predefined tile state's outline radius. The setter
        /// applies the value to all unlocked tiles, free tiles included. Because of the early
        /// return, if the first tile already has the value, no other tile is changed.
        /// </summary>
        public float TileCornerRoundnessFactor
        {
            get
            {
                return HasPredefinedTiles ? State.PredefinedTileStates.First().Outline.RadiusRatio : 0;
            }
            set
            {
                if (value == TileCornerRoundnessFactor) return;

                Tiles.Where(t => !t.IsLocked).ForEach(t => t.CornerRoundnessRatio = value);
                RaiseShapeChanged();
            }
        }

        /// <summary>
        /// Returns the first selected tile, or null if none is selected.
        /// </summary>
        public TileShape SelectedTile => ShapeRegister.TileShapes.FirstOrDefault(t => t.IsSelected);
        public TextShape SelectedText => ShapeRegister.TextShapes.FirstOrDefault(t => t.IsSelected); 
        public IContainedShapeWithState SelectedOverlay => ShapeRegister.OverlayShapes.FirstOrDefault(o => o.IsSelected);
        /// <summary>
        /// Prefers a selected overlay, and falls back to the selected tile.
        /// </summary>
        public IContainedShapeWithState SelectedShape => SelectedOverlay ?? SelectedTile;  
        public float HorizontalCollageBorder => State.HorizontalCollageBorder;
        public float VerticalCollageBorder => State.VerticalCollageBorder;
        public float Aspect => State.Aspect;

        public float HorizontalShapesOffset => State.HorizontalShapesOffset;
        public float VerticalShapesOffset => State.VerticalShapesOffset;

        public float TotalWidth => State.TotalWidth;
        public float TotalHeight => State.TotalHeight;
        public AspectRatio AspectRatio => State.AspectRatio;

        public float TileStrokeWidthRatio => State.TileStrokeWidthRatio;
        public float TileBorderWidth => State.TileBorderWidth;

        public float StrokeWidth => State.StrokeWidth;

        public float SizeFactor => State.SizeFactor;

        /// <summary>
        /// The size limits scale with SizeFactor, so the allowed tile and overlay sizes grow with
        /// the collage.
        /// </summary>
        public float MaxTileSize => SizeFactor * SizeConstants.MaxTileSizeFactor;
        public float MinTileSize => SizeFactor * SizeConstants.MinTileSizeFactor;
        public float MaxOverlaySize => SizeFactor * SizeConstants.MaxOverlaySizeFactor;
        public float MinOverlaySize => SizeFactor * SizeConstants.MinOverlaySizeFactor;
        /// <summary>
        /// The factor is computed lazily. When the stored factor is not above zero,
        /// RecalcTileSizeFactor rewrites it in State before it is returned.
        /// </summary>
        public float TileSizeFactor
        {
            get
            {
                if (!State.TileSizeFactor.IsBiggerZero()) State.RecalcTileSizeFactor();
                return State.TileSizeFactor;
            }
        }

        /// <summary>
        /// Only a color stroke brush counts as scalable.
        /// </summary>
        public bool IsScalableStroke => State.StrokeBrush.IsColorBrush();
        
        public ShapeAdder ShapeAdder { get; }

        #endregion

        /// <summary>
        /// Set once by Dispose. The guarded methods check it so they do not touch a disposed
        /// control or register.
        /// </summary>
        private readonly IsDisposedHelper _isDisposedHelper = new IsDisposedHelper();
        
        /// <summary>
        /// The control is created from this instance before the shape registers itself. ShapeAdder
        /// is built last, once the register and control exist. The shape has no State until
        /// SetState is called.
        /// </summary>
        public CollageShape(ShapeRegister shapeRegister, ICollageControlFactory collageControlFactory,IImageSizeCache imageSizeCache, UndoRedoChain undoRedoChain)
        {
            _collageControlFactory = collageControlFactory;
            _undoRedoChain = undoRedoChain;
            ImageSizeCache = imageSizeCache;

            ShapeRegister = shapeRegister;
            CollageControl = (ICollageControl)_collageControlFactory.GetShapeControl(this);
            shapeRegister.AddShape(this);

            ShapeAdder = new ShapeAdder(this);
        }

        public IControlProvider GetControlProvider() => CollageControl; 

        #region methods

        /// <summary>
        /// Replaces the state reference and reinitialises the register from it. No child shapes are
        /// created here; Init does that.
        /// </summary>
        public void SetState(CollageState state)
        {
            State = state;
            ShapeRegister.Init(State);
        }

        /// <summary>
        /// Refreshes the collage-level visuals first, then awaits the creation of each tile and
        /// then each overlay in list order, so every tile shape exists before any overlay shape is
        /// added.
        /// </summary>
        public async Task Init()
        {
            await UpdateAll();

            foreach (var collageImageState in State.TileStates)
            {
                await AddShape(collageImageState);
            }
            
            foreach (var overlayState in State.OverlayStates)
            {
                await AddShape(overlayState);
            }
        }

        /// <summary>
        /// Runs the control refreshes in a fixed sequence and ends by repositioning every tile,
        /// which also raises ShapeChanged.
        /// </summary>
        public async Task UpdateAll()
        {
            CollageControl.UpdateSize();
            await CollageControl.UpdateFill();
            await CollageControl.UpdateFillTransform();
            await CollageControl.UpdateStroke();
            CollageControl.UpdateStrokeWidth();
            UpdateAllTilePositions();
        }

        /// <summary>
        /// Picks the shape type from the runtime type of the state. Tiles, stickers and texts are
        /// initialised before they are added as children, while a frame is added first and
        /// initialised afterwards. Returns null when disposed or when the state matches none of the
        /// handled types, and in that case no child is added.
        /// </summary>
        public async Task<IContainedShape> AddShape(IContainedShapeState state)
        {
            if (_isDisposedHelper.IsDisposed) return null;
            IContainedShape shape = null;
            
            var tileState = state as TileState;
            if (tileState != null)
            {
                var collageImage = new TileShape(tileState, this, _collageControlFactory);
                shape = collageImage;
                await collageImage.Init();
            }

            var stickerState = state as StickerState;
            if (stickerState != null)
            {
                var sticker = new StickerShape(this, stickerState, this, _collageControlFactory);
                shape = sticker;
                await sticker.Init();
            }

            var textState = state as TextState;
            if (textState != null)
            {
                var text = new TextShape(this, textState, this, _collageControlFactory);
                shape = text;
                await text.Init();
            }

            FrameShape frame = null;
            var frameState = state as FrameOverlayState;
            if (frameState != null)
            {
                frame = new FrameShape(this, frameState, this, _collageControlFactory);
                shape = frame;
            }

            if (shape != null)
            {
                AddChild(shape);
            }

            if (frame != null) await frame.Init();
            
            return shape;
        }

        /// <summary>
        /// Finds the shape that owns the state. If there is none, it logs and returns without
        /// removing anything.
        /// </summary>
        public void RemoveShapeWithState(IContainedShapeState state)
        {
            var shape = (IContainedShape)ShapeRegister.GetShapeByState(state);
            if (shape == null)
            {
                Dbg.BreakAndLog("");
                return;
            }
            RemoveChild(shape);
        }

        public void AddChild(IContainedShape child)
        {
            if (_isDisposedHelper.IsDisposed) return;

            ShapeRegister.AddShape(child);
            CollageControl.AddChild(child);
        }

        /// <summary>
        /// Returns false when disposed or when the child is not registered. The child is taken off
        /// the control before it is dropped from the register.
        /// </summary>
        public bool RemoveChild(IContainedShape child)
        {
            if (_isDisposedHelper.IsDisposed) return false;

            if (!ShapeRegister.Shapes.Contains(child)) return false;

            CollageControl.RemoveChild(child);
            ShapeRegister.RemoveShape(child);
            return true;
        }

        /// <summary>
        /// Resizes a clone, so a failed resize leaves the live State untouched. On success the
        /// custom-resolution flag is set on the current State before the clone is applied. A
        /// failure shows a message only when showError is true.
        /// </summary>
        public async Task Resize(float w, float h, bool isCustomResolution, int animationTimeInMillis, bool showError)
        {
            if (_isDisposedHelper.IsDisposed) return;

            var newState = State.Clone();

            var resizer = new CollageStateResizer(newState);
            var success = resizer.TryResize(new Size2F(w, h));
            if (success)
            {
                State.IsCustomResolution = isCustomResolution;
                await ApplyNewState(newState, animationTimeInMillis, true);
            }
            else
            {
                if (showError)
                {
                    await CommonAppEnvironment.Current.UserMessageService.ShowMessage(AppResources.ResizingCollageErrorMessage, string.Empty);
                }
            }

        }

        /// <summary>
        /// The handler does the transition to the new state, and listeners are notified after it
        /// finishes.
        /// </summary>
        public async Task ApplyNewState(CollageState newState, int animationTimeInMillis, bool isResize)
        {
            if (_isDisposedHelper.IsDisposed) return;

            var newHandler = new NewCollageStateHandler();
            await newHandler.ApplyNewState(this, newState, animationTimeInMillis, isResize);
            RaiseShapeChanged();
        }

        /// <summary>
        /// Copies the collage-level fields onto the existing State object instead of replacing it,
        /// refreshes all visuals, and then lets the handler bring the child shapes into line with
        /// the snapshot.
        /// </summary>
        public async Task ApplyUndoRedoState(CollageState state)
        {
            if (_isDisposedHelper.IsDisposed) return;

            State.CollageBorder = state.CollageBorder;
            State.StrokeBrush = state.StrokeBrush;
            State.StrokeWidthRatio = state.StrokeWidthRatio;
            State.Width = state.Width;
            State.Height = state.Height;

            State.BackgroundBrush = state.BackgroundBrush;
            State.BackgroundBrushOrigin = state.BackgroundBrushOrigin;
            State.IsNormalCollage = state.IsNormalCollage;
            State.CollageFileNamePrefix = state.CollageFileNamePrefix;
            State.IsCollageSizeLocked = state.IsCollageSizeLocked;
            State.SizeFactor = state.SizeFactor;
            State.TileSizeFactor = state.TileSizeFactor;


            await UpdateAll();

            var newHandler = new ContainedShapesUndoRedoHandler(this, state);
            await newHandler.ApplyState();
            RaiseShapeChanged();
        }

        /// <summary>
        /// A null brush becomes solid white. A brush with effects replaces the whole background
        /// wrapper, while any other brush is placed inside the existing wrapper, which keeps its
        /// scale and translation.
        /// </summary>
        public async Task SetCollageBackgroundBrush(IBrushProvider brush, AssetOrigin origin)
        {
            if (_isDisposedHelper.IsDisposed) return;

            State.BackgroundBrushOrigin = origin;
            brush = brush ?? new SerializableSolidColorBrush(Color.White);
            var effectBrush = brush as SerializableBrushWithEffect;
            if (effectBrush != null)
            {
                State.BackgroundBrush = effectBrush;
            }
            else
            {
                State.BackgroundBrush.Brush = brush;
            }

            await CollageControl.UpdateFill();
            await CollageControl.UpdateFillAdjustment();
            RaiseShapeChanged();
        }

        public async Task UpdateFillAdjustment()
        {
            if (_isDisposedHelper.IsDisposed) return;

            await CollageControl.UpdateFillAdjustment();
        }

        /// <summary>
        /// Passes the animation time to each tile control; the default of 0 moves tiles at once.
        /// </summary>
        private void UpdateAllTilePositions(int animationTimeInMillis = 0)
        {
            foreach (var tile in Tiles)
            {
                tile.Control.UpdatePosition(animationTimeInMillis);
            }
            RaiseShapeChanged();
        }

        /// <summary>
        /// A brush from a folder key or an SVG brush becomes a frame overlay; any other brush,
        /// including null, becomes the collage stroke.
        /// </summary>
        public async Task SetCollageImageFrameOrStrokeBrush(IBrushProvider brush)
        {
            if (_isDisposedHelper.IsDisposed) return;

            var svgBrush = brush as SvgBrushProvider;
            var serializableImageBrush = brush as SerializableImageBrushFromFolderKey;
            var svgOrImageBrush = serializableImageBrush ?? (IBrushProvider)svgBrush;

            //if we got color or transparent we have a border
            if (svgOrImageBrush == null)
            {
                // For the stroke case any frame is removed, and the width ratio is raised to at
                // least 0.3 (0.1 becomes 0.3, 0.5 stays), or set to 0 when the brush is null.
                State.StrokeBrush = brush;
                if (HasImageFrame) RemoveChild(CollageFrame);
                State.StrokeWidthRatio = State.StrokeBrush != null ? Math.Max(0.3f, State.StrokeWidthRatio) : 0;
            }
            // we got an svg frame(or brush?), we set the collage stroke to be none
            // and instead set the collage overlay frame to be this
            else
            {
                // The stroke is turned off and the existing frame is reused, or a new one is
                // created two z-steps above the highest tile. The brush set next replaces whatever
                // the constructor received, so SVG brushes also end up on the frame.
                State.StrokeWidthRatio = 0;
                var frameState = new FrameOverlayState(serializableImageBrush, ShapeRegister.HighestTileZIndex + 2);
                var frame = CollageFrame ?? (FrameShape)await AddShape(frameState);

                frame.State.FrameBrush.Brush = svgOrImageBrush;
                await frame.UpdateFill();
                await frame.UpdateFrameAdjustment();
            }

            await CollageControl.UpdateStroke();
            CollageControl.UpdateStrokeWidth();
        }

        /// <summary>
        /// Only the first call has any effect. The control is disposed first, then every tile and
        /// overlay, and finally the register.
        /// </summary>
        public void Dispose()
        {
            if (_isDisposedHelper.CheckIsDisposedAndSet()) return;

            CollageControl.Dispose();

            var everything = Tiles.Cast<IDisposable>().Concat(ShapeRegister.OverlayShapes).ToList();
            foreach (var disposable in everything)
            {
                disposable.Dispose();
            }

            ShapeRegister.Dispose();
        }

        public void UpdateShapeOrderings()
        {
            CollageControl.UpdateShapeOrderings();
        }

        public void FadeOverlayShapes(float? opacity, TimeSpan fadeTime)
        {
           FadeShapes(ShapeRegister.OverlayShapes, opacity, fadeTime);
        }

        public void FadeShapes(IEnumerable<IContainedShapeWithState> shapes, float? opacity, TimeSpan fadeTime)
        {
            foreach (var overlayShape in shapes)
            {
                overlayShape.Fade(opacity, fadeTime);
            }
        }

        /// <summary>
        /// The sequence is materialised so that indexing is stable. Position i gets 10000 + (i + 1)
        /// * 4, so three shapes receive 10004, 10008 and 10012, which leaves gaps between
        /// neighbours.
        /// </summary>
        public void AssignZIndices(IEnumerable<IContainedShapeWithState> shapes)
        {
            shapes = shapes.ToList();
            for (var i = 0; i < shapes.Count(); i++)
            {
                shapes.ElementAt(i).ZIndex = 10000 + (i + 1) * 4;
            }
            UpdateShapeOrderings();
        }
        /// <summary>
        /// Places the tile two above the current highest tile z index, the same offset used for a
        /// new frame.
        /// </summary>
        public void BringToFront(TileShape selectedTile)
        {
            selectedTile.ZIndex = ShapeRegister.HighestTileZIndex + 2;
            UpdateShapeOrderings();
        }

        /// <summary>
        /// Removes the current frame if one exists. A null state just leaves the collage without a
        /// frame.
        /// </summary>
        public async Task SetNewFrame(FrameOverlayState collageFrameState)
        {
            if (CollageFrame != null) RemoveShapeWithState(CollageFrame.State);
            if (collageFrameState != null) await AddShape(collageFrameState);
        }

        /// <summary>
        /// Clears the brush of every tile that currently shows an image.
        /// </summary>
        public async Task RemoveAllImageTileBrushes()
        {
            foreach (var tileShape in Tiles.Where(t => t.HasImage))
            {
                await tileShape.SetNewBrush(null, false);

            }
        }

        #endregion
        #region undo redo stuff
        public event EventHandler ShapeChanged;

        /// <summary>
        /// Raised by most edits so undo/redo and other listeners can react.
        /// </summary>
        private void RaiseShapeChanged()
        {
            ShapeChanged?.Invoke(this, EventArgs.Empty);
        }

        public void AddDelayedCheckPoint()
        {
            _undoRedoChain.AddDelayedCheckPoint();
        }

        public void AddCheckPoint()
        {
            _undoRedoChain.AddCheckPoint("AddCheckPoint");
        }

        public void LayerUp()
        {
            MoveSelectedShapeInLayers(1);
        }

        public void LayerDown()
        {
            MoveSelectedShapeInLayers(-1);
        }

        /// <summary>
        /// A direction of +1 moves the selection up a layer and -1 moves it down. Orderings are
        /// refreshed even when nothing is selected.
        /// </summary>
        private void MoveSelectedShapeInLayers(int direction)
        {
            if (SelectedShape != null)
            {
                ShapeRegister.MoveSelectedShapeInLayers(SelectedShape, direction);
            }

            UpdateShapeOrderings();
        }
        #endregion
    }

}
