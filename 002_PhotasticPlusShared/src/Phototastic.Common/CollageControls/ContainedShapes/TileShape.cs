/*
 * A collage tile: a shaped cell holding a photo or colour brush, with its own border, stroke,
 * image frame and corner rounding. Unlike the overlays, it keeps its bounds in State.ShapeBounds
 * and derives border, stroke and corner sizes from the collage's size factors, but its setters
 * follow the same write-state, refresh-control, raise-ShapeChanged pattern. Layout or design
 * changes arrive in two steps: SetNewState copies values into the existing state without touching
 * the control, and ApplyNewState then animates the control to them. Brush replacement, undo/redo,
 * frame-and-shape changes and the decode size for source images complete its work.
 */
using System;
using System.Threading.Tasks;
using PCLStorage;
using Galdaria.Common.Portable.Brushes;
using Galdaria.Common.Portable.Brushes.Color;
using Galdaria.Common.Portable.Brushes.Image;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.Geometry;
using Galdaria.Common.Portable.Helpers;
using Galdaria.Common.Portable.Imaging.Svg.Proto;
using Phototastic.Common.CollageModel;
using Phototastic.Common.CollageModel.CollageState;
using Phototastic.Common.CollageModel.CollageState.Collage;
using Phototastic.Common.CollageModel.CollageState.ContainedShapeStates;
using Phototastic.Common.CollageModel.CollageDescriptions;
using Phototastic.Common.Controls;
using Phototastic.Common.Extensions;

namespace Phototastic.Common.CollageControls.ContainedShapes
{
    public class TileShape : IContainedShapeWithState, IContainedShape, IHasShadow, IShapeWithState<TileState>, ISelectableShape, IHasEffectsControl
    {
        private bool _isDisposed;

        public readonly CollageShape Collage;
        /// <summary>
        /// Two different collage factors are used: SizeFactor scales corner roundness, while
        /// TileSizeFactor scales border and stroke width.
        /// </summary>
        private float SizeFactor => Collage.SizeFactor;
        private float PhotoSizeFactor => Collage.TileSizeFactor;
        
        public TileState State { get; }
        public ITileControl Control { get; }
        IControlProvider IShape.GetControlProvider() => Control;
        public ITileControlProvider GetControlProvider() => Control;
        public IShadow Shadow => Control.Shadow;
        public IShadowControl ShadowControl => Control.ShadowControl;
        public IShapeState ShapeState => State;
        public IWin2DEffectsControl EffectsControl => Control.EffectsControl;
        IContainedShapeState IContainedShapeWithState.ShapeState => State;
        public TileShapeType PathType => State.PathType;

        public ShapeType ShapeType => ShapeType.Tile;
        public event EventHandler ShapeChanged;

        public ICompositeShape ParentShape { get; }

        public SerializableSwitchableImageBrush SwitchableImageBrush => State.SwitchableImageBrush;

        public IBrushProvider TileBrush => State.TileBrush;

        public bool IsPredefined => State.IsPredefined;

        public int ZIndex
        {
            get => State.ZIndex;
            set
            {
                State.ZIndex = value;
                RaiseShapeChanged();
            }
        }

        public bool IsLocked { get => State.IsLocked; set => State.IsLocked = value; }
        public bool LockResize { get => State.LockResize; set => State.LockResize = value; }

        #region IShape

        /// <summary>
        /// Bordered bounds are inset by BorderWidth on every side: X 100, Width 300 and a border of
        /// 10 give BorderedX 110 and BorderedWidth 300 - 20 = 280.
        /// </summary>
        public float BorderedX => State.ShapeBounds.X + BorderWidth;
        public float BorderedY => State.ShapeBounds.Y + BorderWidth;
        public float BorderedWidth => Width - 2 * BorderWidth;

        public float BorderedHeight => Height - 2 * BorderWidth;

        public float X
        {
            get => State.ShapeBounds.X;
            set
            {
                State.ShapeBounds.X = value;
                Control.UpdatePosition();
                RaiseShapeChanged();
            }
        }

        public float Y
        {
            get => State.ShapeBounds.Y;
            set
            {
                State.ShapeBounds.Y = value;
                Control.UpdatePosition();
                RaiseShapeChanged();
            }
        }

        public float Width
        {
            get => State.ShapeBounds.Width;
            set
            {
                State.ShapeBounds.Width = value;
                Control.UpdateSize();
                RaiseShapeChanged();
            }
        }

        public float Height
        {
            get => State.ShapeBounds.Height;
            set
            {
                State.ShapeBounds.Height = value;
                Control.UpdateSize();
                RaiseShapeChanged();
            }
        }
        
        public float Rotation
        {
            get => State.ShapeBounds.Rotation;
            set
            {
                State.ShapeBounds.Rotation = value; 
                Control.UpdateRotation();
                RaiseShapeChanged();
            }
        }

        /// <summary>
        /// Tiles report the state's scale but ignore assignments; their size changes only through
        /// Width, Height or SetSize.
        /// </summary>
        public Vector2 Scale {
            get => State.Scale;
            set { }
        }

        public float Opacity
        {
            get => State.Opacity;
            set
            {
                State.Opacity = value;
                Control.UpdateOpacity();
            }
        }

        /// <summary>
        /// The shadow is told its source shape changed, but no ShapeChanged is raised.
        /// </summary>
        public float CornerRoundnessRatio
        {
            get => State.Outline.RadiusRatio;
            set
            {
                State.Outline.RadiusRatio = value;
                Control.UpdateCornerRoundness();
                ShadowControl?.SourceShapeChanged();
            }
        }

        /// <summary>
        /// Roundness is only offered for SVG outlines made entirely of line segments; a tile with
        /// no SVG path reports false.
        /// </summary>
        public bool CanSetCornerRoundness => State.Shape.SvgPath?.IsAllLineSegments ?? false;

        /// <summary>
        /// With a SizeFactor of 1600 and a RadiusRatio of 0.5, the radius is 1600 * 0.5 / 16 = 50.
        /// </summary>
        public float CornerRoundness => SizeFactor * State.Outline.RadiusRatio / 16f;

        public bool IsSelected
        {
            get => State.IsSelected;
            set
            {
                State.IsSelected = value;
                // The timestamp is stamped on deselect as well; LastSelectionTimestamp returns -1
                // while the tile is unselected.
                LastSelectionTimestamp = DateTime.UtcNow.ToUnixTime();
                Control.UpdateIsSelected();
                RaiseShapeChanged();
            }
        }
        public float BorderWidth
        {
            // The getter turns the stored border into a size through the tile size factor. The
            // setter stores the given value as BorderRatio, and it does nothing for tiles that are
            // not predefined.
            get => State.GetBorder(PhotoSizeFactor);
            set
            {
                if (!IsPredefined) return;
                State.Border.BorderRatio = value;
                Control.UpdateSize();
                RaiseShapeChanged();
            }
        }

        public float StrokeWidthRatio
        {
            get => (float)State.Outline.StrokeWidthRatio;
            set
            {
                // Clamped to the range 0..1: 1.5 is stored as 1 and -0.2 as 0.
                State.Outline.StrokeWidthRatio = Math.Min(1f, Math.Max(0f, value));
                Control.UpdateStrokeWidth();
                RaiseShapeChanged();
            }
        }
        
        public float StrokeWidth => State.GetStrokeWidth(Collage.TileSizeFactor);

        public IBrushProvider StrokeBrush
        {
            get => State.Outline.StrokeBrush;
            set
            {
                State.Outline.StrokeBrush = value;
                Control.UpdateStroke();
                RaiseShapeChanged();
            }
        }
        public long LastSelectionTimestamp
        {
            get => IsSelected ? State.SelectedAt : -1;
            private set => State.SelectedAt = value;
        }

        #endregion
        public bool HasImageFrame => State.Outline.ImageFrame?.Brush != null;
        public bool HasImage => State.HasImage;
        public bool HasContent => State.HasContent;

        public TileShape(TileState tileState, CollageShape collage, ICollageControlFactory collageControlFactory)
        {
            Collage = collage;
            State = tileState;
            // A tile's parent is always the collage itself. The control is requested last, so
            // state, collage and parent are set when the factory receives this.
            ParentShape = collage;
            Control = (ITileControl)collageControlFactory.GetShapeControl(this);
        }

        public PointF GetBorderedCentroid()
        {
            var bCentroid = State.GetCentroidIncludingBorder();
            // The border width is subtracted on both axes from the centroid computed with the
            // border included.
            return new PointF(bCentroid.X - BorderWidth, bCentroid.Y - BorderWidth);
        }

        public void FitAndCenterImage()
        {
            Control?.TileBrush?.FitAndCenterTexture();
        }

        public async Task SetNewBrush(IBrushProvider newBrush, bool deleteOldBrush)
        {
            if (_isDisposed) return;

            // Old image files are deleted only when this is requested, the tile has a brush, it is
            // being cleared to null and a switchable image brush exists.
            if (deleteOldBrush && State.TileBrush != null && newBrush == null && State.SwitchableImageBrush != null)
            {
                await State.SwitchableImageBrush.DeleteTileBrushFiles();
            }

            // The new brush is normalised: a switchable image brush is kept, any other image brush
            // is wrapped in one, and a solid colour brush is kept. Anything else, null included,
            // clears the tile brush.
            var imageBrush = newBrush as IImageBrushProvider;
            var switchBrush = newBrush as SerializableSwitchableImageBrush;
            var colorBrush = newBrush as SerializableSolidColorBrush;
            if (switchBrush != null)
            {
                State.TileBrush = switchBrush;
            }
            else if (imageBrush != null)
            {
                State.TileBrush = new SerializableSwitchableImageBrush(imageBrush);
            }
            else if (colorBrush != null)
            {
                State.TileBrush = colorBrush;
            }
            else
            {
                State.TileBrush = null;
            }

            if (Control != null)
            {
                // The fill is awaited before the texture is fitted and centred within the tile.
                await Control.UpdateFill();
                Control?.TileBrush?.FitAndCenterTexture();
            }
        }

        /// <summary>
        /// Copies values into the existing State object and leaves the control alone; ApplyNewState
        /// must follow to show the result.
        /// </summary>
        public void SetNewState(TileState state, bool isDesign, float scale)
        {
            if (_isDisposed) return;
            State.IsPredefined = state.IsPredefined;
            State.ZIndex = state.ZIndex;

            // A locked brush keeps the current bounds and shape and only scales the size: 200x100
            // with a scale of 1.5 becomes 300x150.
            if (!State.IsBrushLocked)
            {
                State.ShapeBounds = state.ShapeBounds;
                State.Shape = state.Shape;
            }
            else
            {
                State.Width *= scale;
                State.Height *= scale;
            }


            // Outline and border are replaced only for design changes, matching the frame brush
            // refresh in ApplyNewState.
            if (isDesign)
            {
                State.Outline.StrokeWidthRatio = state.Outline.StrokeWidthRatio;
                State.Outline.StrokeBrush = state.Outline.StrokeBrush;
                State.Outline.ImageFrame = state.Outline.ImageFrame;
                State.Border = state.Border;
            }
        }

        public async Task ApplyNewState(int animationTimeInMillis, bool isDesign)
        {
            if (_isDisposed) return;
            // Only for a positive animation time, the shadow is switched off for 1.2 times the
            // animation, e.g. 600 ms for a 500 ms animation. The task is started without waiting,
            // so the updates below run while the shadow is off.
            if (animationTimeInMillis > 0)
                DisableShadowForXMilliseconds((int)(animationTimeInMillis * 1.2));
            await Control.UpdateShape();
            Control.UpdateSize(animationTimeInMillis);
            
            // Stroke width animates over a fixed 400 ms, whatever animationTimeInMillis is.
            Control.UpdateStrokeWidth(400);
            Control.UpdatePosition(animationTimeInMillis);
            Control.UpdateRotation(animationTimeInMillis);
            Control.UpdateCornerRoundness();
            await Control.UpdateStroke();
            
            if (isDesign)
                Control.SetFrameBrushModel(State.Outline.ImageFrame);
            
            // Runs after shape, size and frame are updated, so the tile brush can adapt to the new
            // frame or image size.
            Control.TileBrush.HandleFrameOrImageSizeChange();
            RaiseShapeChanged();
        }
        /// <summary>
        /// Shape and stroke are awaited before the geometry updates, fill and overlay follow, and
        /// the shadow is invalidated last, once everything else has been applied.
        /// </summary>
        public async Task Init()
        {
            await Control.UpdateShape();
            await Control.UpdateStroke();
            Control.UpdateStrokeWidth();
            Control.UpdatePosition();
            Control.UpdateSize();
            Control.UpdateCornerRoundness();
            Control.UpdateOpacity();
            Control.UpdateRotation();
            await Control.UpdateFill();
            await Control.UpdateOverlay();
            ShadowControl?.Invalidate();
            RaiseShapeChanged();
        }

        public async Task ApplyUndoRedoState(TileState state)
        {
            this.ApplyUndoRedoValuesForContainedShapeState(state);

            // The frame brush model is set from the incoming state before State is overwritten.
            // The assignments below replace whole sub-objects such as Outline and Shape, and Init
            // then pushes them all to the control.
            Control.SetFrameBrushModel(state.Outline.ImageFrame);

            State.ShapeBounds = state.ShapeBounds;
            State.PanZoomRotate = state.PanZoomRotate;
            State.TileBrush = state.TileBrush;
            State.Outline = state.Outline;
            State.Shape = state.Shape;
            State.HasEffectApplied = state.HasEffectApplied;
            State.Border = state.Border;
            State.Name = state.Name;
            State.IsBrushLocked = state.IsBrushLocked;
            await Init();
            ShadowControl?.SourceShapeChanged();
        }
        /// <summary>
        /// Remembers whether the shadow was enabled and restores that value after the delay. A
        /// shadow missing at the start makes this a no-op, and a shadow gone by the end is left
        /// alone.
        /// </summary>
        public async Task DisableShadowForXMilliseconds(int millis)
        {
            if (_isDisposed || Shadow == null) return;
            var val = Shadow.IsEnabled;
            Shadow.IsEnabled = false;
            await Task.Delay(millis);
            if (Shadow != null)
                Shadow.IsEnabled = val;
        }

        /// <summary>
        /// Sets both dimensions before a single size update and a single ShapeChanged, whereas the
        /// Width and Height setters would each fire one.
        /// </summary>
        public void SetSize(float width, float height)
        {
            if (_isDisposed) return;
            State.ShapeBounds.Width = width;
            State.ShapeBounds.Height = height;
            Control.UpdateSize();
            RaiseShapeChanged();
        }

        public async Task SetFrameAndShape(IBrushProvider frameBrushProvider, SvgModel svg)
        {
            if (_isDisposed) return;
            // For SVG or image frame brushes the stroke width ratio is set to 0; other brushes
            // keep it.
            if (frameBrushProvider is SvgBrushProvider || frameBrushProvider is IImageBrushProvider)
            {
                State.Outline.StrokeWidthRatio = 0;
            }

            // The path and frame brush are written into the existing Shape and Outline.ImageFrame
            // objects rather than replacing them.
            State.Shape.SvgPath = svg;
            State.Outline.ImageFrame.Brush = frameBrushProvider;

            
            Control.UpdateStrokeWidth();
            await Control.UpdateShape();
            await Control.UpdateStroke();
            await Control.UpdateOverlay();

            ShadowControl?.SourceShapeChanged();

            // After the control refresh, the shape register is asked to reload the manipulation
            // container for this tile.
            Collage.ShapeRegister.RequestManipulationContainerReload(this);
        }

        public async Task<int> GetDecodePixelSizeForImageFile(IFile file)
        {
            var imageSize = await Collage.ImageSizeCache.GetSize(file.Path);

            // A cached size with a zero or negative dimension throws ArgumentException naming the
            // file path.
            if (imageSize.Height <= 0 || imageSize.Width <= 0) throw new ArgumentException("Couldnt load image " + file.Path);

            // Relative tile size: a 500x250 tile in a 1000x1000 collage gives sqrt(max(0.5, 0.25))
            // ≈ 0.71, so the square root makes the decode size shrink less than linearly for
            // smaller tiles.
            var tileSize01 = Math.Sqrt(Math.Max(Width / Collage.Width, Height / Collage.Height));
            // Scaled from the maximum image size but floored at the minimum, then multiplied by a
            // factor that depends on the tile count; the next line caps it at the image's larger
            // real dimension.
            var decodePixelSize = Math.Max(SizeConstants.MaxImageSize * tileSize01, SizeConstants.MinImageSize) *
                                  SizeConstants.GetNumTilesFactor(Collage.Tiles.Count);
            decodePixelSize = Math.Min(decodePixelSize, Math.Max(imageSize.Height, imageSize.Width));

            Dbg.Write(
                $"DECODE IMAGE SIZE {decodePixelSize} Real size {imageSize.Width}, {imageSize.Height}");

            return (int)decodePixelSize;
        }

        private void RaiseShapeChanged()
        {
            if (_isDisposed) return;
            ShapeChanged?.Invoke(this, EventArgs.Empty);
        }
        public void SetSwapAdornerShowState(float opacity)
        {
            if (_isDisposed) return;
            Control.SetSwapAdornerShowState(opacity);
        }

        public void Center()
        {
            X = (Collage.Width - Width) / 2;
            Y = (Collage.Height - Height) / 2;
        }

        public void Fade(float? targetOpacity, TimeSpan fadeTime)
        {
            Control.Fade(targetOpacity, fadeTime);
        }


        public void Dispose()
        {
            // The guard makes a second call return at once; shadow, effects and tile controls are
            // disposed in that order.
            if (_isDisposed) return;
            _isDisposed = true;
            ShadowControl?.Dispose();
            EffectsControl?.Dispose();
            Control?.Dispose();
        }

        private void ClipTooBigSize()
        {
            // Ratio of the larger side to SizeFactor; above 1, both sides shrink by it and keep
            // their aspect: a SizeFactor of 1000 and a 2000x500 tile give factor 2 and 1000x250.
            var factor = Math.Max(State.Width/Collage.SizeFactor, State.Height/Collage.SizeFactor);
            if (factor > 1)
            {
                State.Width /= factor;
                State.Height /= factor;
            }
        }
    }
}
