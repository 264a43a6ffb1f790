/*
 * Draws one collage tile on a fixed-size Skia canvas. The tile's path is filled with a background
 * colour, then the image or colour from a TileBrush is blended on top so that it stays inside that
 * shape. A frame bitmap or a stroke, a selection or swap adorner and centred icons are drawn last.
 * The collage calls the Update methods to rebuild cached state from the TileState: UpdateShape
 * builds the SKPath from an SVG model, UpdateSizeAndBorderDependend maps it into the bordered
 * bounds and sizes the view, UpdateFill reloads the brush and UpdateOverlay loads the frame
 * bitmap; most of them end with Redraw. Touch manipulations are passed to the tile brush, and
 * Dispose sets a flag that the drawing and async update paths check.
 */
using System;
using System.Threading.Tasks;
using Android.Graphics;
using Nito.AsyncEx.Synchronous;
using Phototastic.Common;
using Phototastic.Common.CollageControls;
using Phototastic.Common.CollageControls.ContainedShapes;
using Phototastic.Common.CollageModel.CollageDescriptions;
using Phototastic.Common.CollageModel.CollageState.ContainedShapeStates;
using Phototastic.Common.Constants;
using Phototastic.Common.Controls;
using Phototastic.Common.Environment;
using SkiaSharp;
using Galdaria.Common.Platform.Controls;
using Galdaria.Common.Platform.Controls.ZoomControl;
using Galdaria.Common.Platform.Extensions;
using Galdaria.Common.Platform.Geometry;
using Galdaria.Common.Platform.Gestures;
using Galdaria.Common.Platform.Helpers;
using Galdaria.Common.Platform.Imaging;
using Galdaria.Common.Portable.Brushes;
using Galdaria.Common.Portable.Brushes.Color;
using Galdaria.Common.Portable.Brushes.Image;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.Geometry;
using Galdaria.Common.Portable.Helpers;
using Galdaria.Common.Portable.Imaging.Svg;
using Galdaria.Common.Portable.Imaging.Svg.PathStringParser;
using Galdaria.Common.Portable.Imaging.Svg.Proto;
using Galdaria.Common.Portable.Profiling;
using Galdaria.Common.Portable.StorageFiles;
using Galdaria.Common.Portable.StorageFolders;
using PointF = Galdaria.Common.Portable.Geometry.PointF;

namespace PhototasticAndroid.Controls.CollageControls.Tile
{
    public class TileControl : FixedSizeSkCanvas,
                               ITileControl,
                               ITileControlProvider,
                               ISelectableControl,
                               IManipulatable
    {
        #region OptimizationConstants
        /// <summary>
        /// SetDefaultFilterQuality restores this value; the static FilterQuality it sets is used by
        /// the matrix filters for both the tile image and the frame bitmap.
        /// </summary>
        private const SKFilterQuality _defaultFilterQuality = SKFilterQuality.Medium;
        #endregion

        // Wird in OnDraw verwendet, um die Blendung der Bitmap mit der Path vorzunehmen
        private SKPaint ImagePaint { get; set; } = new SKPaint();
        /// <summary>
        /// OnDraw fills the tile path with this paint first, so an empty tile shows a background;
        /// those painted pixels are also the only area where the SrcATop image blend can draw.
        /// </summary>
        private SKPaint EmptyTileBackgroundPaint { get; set; } = new SKPaint { Color = ColorConstants.EmptyTileBackgroundColor.ToSkColor() };

        /// <summary>
        /// The TileState, stroke, border and corner values are read through this model each time
        /// they are used; they are not cached.
        /// </summary>
        public TileShape Tile { get; }

        public TileState State => Tile.State;

        private float StrokeWidth => Tile.StrokeWidth;

        /// <summary>
        /// Only a solid colour brush gives a stroke colour. Any other brush type, or no brush,
        /// returns null, and DrawStrokeOrFrame then draws no stroke.
        /// </summary>
        private SKColor? StrokeColor
        {
            get
            {
                var brush = Tile.StrokeBrush as SerializableSolidColorBrush;

                if (brush == null)
                    return null;

                return brush.Color.ToSkColor();
            }
        }

        /// <summary>
        /// This paint is static and shared by all tiles, so OnDraw sets its style, colour and
        /// stroke width again before each use.
        /// </summary>
        private static SKPaint AdornerPaint { get; set; } = new SKPaint();

        private SKPaint FramePaint { get; set; } = new SKPaint();

        public float TileBorderWidth => Tile.BorderWidth;

        /// <summary>
        /// Built from the bordered position of the tile; the last two arguments are that position
        /// plus the bordered width and height.
        /// </summary>
        public RectangleF VisibleArea
        {
            get
            {
                Vector2 tileLocation = new Vector2(Tile.BorderedX, Tile.BorderedY);
                return new RectangleF(tileLocation.X, tileLocation.Y, tileLocation.X + Tile.BorderedWidth, tileLocation.Y + Tile.BorderedHeight);
            }
        }

        /// <summary>
        /// Strokes the same Path. UpdateCornerRoundness hands it the same corner effect as the
        /// background paint, so the stroke follows the rounded outline.
        /// </summary>
        private readonly PathStrokeDrawer _pathStrokeDrawer = new PathStrokeDrawer();

        /// <summary>
        /// The tile outline. UpdateShape rebuilds it in SVG units, and UpdateSizeAndBorderDependend
        /// then transforms it in place into view pixels.
        /// </summary>
        private SkiaSharp.SKPath Path { get; set; } = new SKPath();
        /// <summary>
        /// Tracks where Path's bounds currently lie: the SVG's own size after a rebuild, then the
        /// destination rect after each size update. The next transform therefore maps from the old
        /// placement to the new one.
        /// </summary>
        private RectF _currentRect = new RectF();

        public TileControl(TileShape tile) : base(Android.App.Application.Context)
        {
            Tile = tile;
            _tileBrush = new TileBrush(this, ImagePaint);
            SwapButton = new SwapButtonCalculator(this);

            // The static placeholder and swap images are loaded once by the first tile created,
            // blocking on the async load; later tiles reuse them.
            if (_addBitmap == null)
            {
                _addBitmap = new FromFolderKeyStorageFileProvider(
                    KnownLocation.Resources,"no_image_loaded.png").GetSkBitmap().WaitAndUnwrapException();
                _swapBitmap = new FromFolderKeyStorageFileProvider(
                    KnownLocation.Resources, "swap_button.png").GetSkBitmap().WaitAndUnwrapException();

                _addBitmapDestRect = new SKRect();
                // This source rect covers the whole placeholder image and is also passed when the
                // swap image is drawn.
                _addBitmapSourceRect = new SKRect { Right = _addBitmap.Width, Bottom = _addBitmap.Height };
            }

            SetWillNotDraw(false);
            // Maps any existing path and sizes the view from the current state before the first
            // layout.
            UpdateSizeAndBorderDependend();
            DelayedUpdate();
        }

        public static void SetHighFilterQuality()
        {
            FilterQuality = SKFilterQuality.High;
        }

        public static void SetDefaultFilterQuality()
        {
            FilterQuality = _defaultFilterQuality;
        }

        private async void DelayedUpdate()
        {
            // Die Position im Collage-Control wird erst im Nachhinein upgedatet, 
            // der initialer Wert im Control hat noch den Default Position-Wert!!!
            await Task.Delay(200);

            if (_isDisposed)
                return;

            UpdatePosition(0);
        }

        /// <summary>
        /// Once the view has a non-zero size while the brush matrix still has no positive X scale,
        /// meaning the texture was never placed, the texture is animated into the tile bounds.
        /// </summary>
        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);

            if (((TileBrush)TileBrush).Matrix.ScaleX.IsBiggerZero() == false && w > 0 && h > 0)
                TileBrush.AnimateTextureToBounds();
        }

        /// <summary>
        /// The order of drawing matters: the background path must be on the canvas before the
        /// SrcATop image draw, and the stroke, adorner and swap icon are painted over the fill.
        /// </summary>
        protected override void OnDraw(SKSurface surface, SKImageInfo info)
        {
            base.OnDraw(surface, info);

            if(_isDisposed)
                return;

            using (new PerformanceTester("OnDraw " + FilterQuality))
            {
                using (SKCanvas canvas = surface.Canvas)
                {
                    canvas.Clear();

                    EmptyTileBackgroundPaint.PathEffect = _cornerRoundnessPathEffect;

                    canvas.DrawPath(Path, EmptyTileBackgroundPaint);

                    // Zeichne die Tile-Fill
                    if (_tileBrush.IsInit)
                    {
                        // SrcATop keeps the image only where the background path already put
                        // pixels. This clips the fill to the tile shape, including the rounded
                        // corners.
                        ImagePaint.BlendMode = SKBlendMode.SrcATop;

                        if (_tileBrush.Bitmap != null)
                        {
                            SKMatrix matrix;

                            // Predefined tiles use the brush calculator's full matrix for pan and
                            // zoom. Other tiles only scale the bitmap by the fit-viewport factor,
                            // starting at the origin.
                            if(IsPredefined)
                                matrix = _tileBrush.TexCoordCalculator._matrix; 
                            else
                            {
                                float scale = _tileBrush.TexCoordCalculator.FitViewportScale;
                                matrix = SKMatrix.MakeScale(scale, scale);
                            }

                            // A new matrix filter is made for every draw and disposed in finally.
                            // The paint's ImageFilter is then cleared so it does not keep the
                            // disposed filter.
                            var imagefilter = ImagePaint.ImageFilter = SKImageFilter.CreateMatrix(matrix,
                                FilterQuality);

                            try
                            {
                                canvas.DrawBitmap(_tileBrush.Bitmap, 0, 0, ImagePaint);
                            }
                            catch (Exception e)
                            {
                                // A failed bitmap draw is logged with the bitmap's size and not
                                // rethrown, so the rest of the frame (stroke and adorners) is
                                // still drawn.
                                CommonAppEnvironment.Current.Analytics.LogBitmapDrawError(e, _tileBrush.Bitmap.Width, _tileBrush.Bitmap.Height);
                            }
                            finally
                            {
                                imagefilter?.Dispose();
                            }
                            
                            ImagePaint.ImageFilter = null;
                        }
                        else
                        {
                            // No bitmap, as with a colour brush: DrawPaint covers the whole canvas
                            // with ImagePaint, and SrcATop keeps the result inside the background
                            // path.
                            canvas.DrawPaint(ImagePaint);
                        }
                    }
                    else
                    {
                        // An empty tile shows the add placeholder only when the swap icon will not
                        // be drawn at the same centre.
                        if (!ShouldSwap)
                        {
                            // Paint the Image-Button bitmap
                            ImagePaint.Shader = null;
                            DrawCenterBitmap(canvas, _addBitmap);
                        }
                    }

                    DrawStrokeOrFrame(canvas);

                    //Paint the is-Selected frame?
                    if (Tile.IsSelected || ShouldSwap)
                    {
                        // In swap mode the whole State rect is filled with the swap colour, since
                        // the stroke width is 0 and the style fills. When the tile is only
                        // selected, a 5 dp outline is stroked instead.
                        AdornerPaint.Style = ShouldSwap ? SKPaintStyle.StrokeAndFill : SKPaintStyle.Stroke;
                        AdornerPaint.Color = ShouldSwap ? AndroidColorConstants.SwapAdornerColor : ColorConstants.AdornerColor.ToSkColor();
                        float lineWidth = DisplayUnitsHelper.DpToPixels(5);
                        AdornerPaint.StrokeWidth = ShouldSwap ? 0 : lineWidth;
                        canvas.DrawRect(new SKRect(0, 0, State.Width, State.Height), AdornerPaint);
                    }

                    //Paint the Swap-Button bitmap
                    if (ShouldSwap)
                    {
                        DrawCenterBitmap(canvas, _swapBitmap);
                    }
                }
            }
        }

        # region Draw

        /// <summary>
        /// A loaded frame bitmap takes priority. A stroke is drawn only when there is no frame, the
        /// brush is a solid colour and the width is positive.
        /// </summary>
        private void DrawStrokeOrFrame(SKCanvas canvas)
        {
            if(_isDisposed)
                return;

            if (_frameBitmap != null)
            {
                // FrameBitmapMatrix maps the frame bitmap's own size onto the inner rectangle set
                // in UpdateSizeAndBorderDependend.
                var imagefilter = FramePaint.ImageFilter = SKImageFilter.CreateMatrix(
                    FrameBitmapMatrix.SkMatrix, FilterQuality);

                try
                {
                    canvas.DrawBitmap(_frameBitmap, 0, 0, FramePaint);
                }
                finally
                {
                    imagefilter?.Dispose();
                }

                FramePaint.ImageFilter = null;
            }
            else if (StrokeColor.HasValue && StrokeWidth > 0)
            {
                {
                    _pathStrokeDrawer.PaintStroke(canvas, Path, StrokeWidth, StrokeColor.Value);
                }
            }
        }

        /// <summary>
        /// Draws an 80 px icon centred on the shape centroid, border included. The size is divided
        /// by the ZoomLayout scale so the icon keeps the same size on screen: at zoom 2 it is 40
        /// units wide. If no ZoomLayout ancestor is found, the scale is 1 and the lookup is tried
        /// again on the next draw.
        /// </summary>
        private void DrawCenterBitmap(SKCanvas canvas, SKBitmap bitmap)
        {
            if (_zoomLayout == null)
                _zoomLayout = this.GetParentForView<ZoomLayout>();

            int sizeInPx = 80;

            float invscale = 1.0f / (_zoomLayout?.Scale ?? 1);

            PointF size = new PointF(sizeInPx * invscale, sizeInPx * invscale);
            PointF location = State.GetCentroidIncludingBorder();
            // Example: with the centroid at (100,100) and size 80, the destination rect spans
            // 60,60 to 140,140.
            location = location.Add(new PointF(-(size.X / 2), -(size.Y / 2))); // Map from center to upperleft

            // This static destination rect is shared by all tiles and rewritten just before each
            // draw; its coordinates are cut to whole numbers.
            _addBitmapDestRect.Left = (int)location.X;
            _addBitmapDestRect.Top = (int)location.Y;
            _addBitmapDestRect.Right = (int)(location.X + size.X);
            _addBitmapDestRect.Bottom = (int)(location.Y + size.Y);

            canvas.DrawBitmap(bitmap, _addBitmapSourceRect, _addBitmapDestRect);
        }

        #endregion

        #region IControl implementation

        public object Control => this;

        public object ManipulationContainer => this;
        /// <summary>
        /// This control supplies no shadow, shadow control or Win2D effects object; callers get
        /// null.
        /// </summary>
        public IShadow Shadow => null;
        public IShadowControl ShadowControl => null;
        public IWin2DEffectsControl EffectsControl => null;

        public object CenterControl => this;

        #region Touch Events

        /// <summary>
        /// Set to true from ManipulationStarted until ManipulationCompleted; Tap also clears it.
        /// </summary>
        private bool _isManipulationInProgress;

        public bool HitTest(PointF point)
        {
            // Tests against the transformed Path, so the point must be in this view's local
            // coordinates.
            return Path.Contains(point.X, point.Y);
        }

        /// <summary>
        /// Fits the texture into the tile and centers it.
        /// </summary>
        public void FitAndCenterImage()
        {
            if(_tileBrush == null)
                return;

            _tileBrush.FitAndCenterTexture();
        }

        /// <summary>
        /// A tap ends any manipulation state and only redraws; brush state is not changed.
        /// </summary>
        public void Tap(object sender, TapEventArgs e)
        {
            _isManipulationInProgress = false;
            Redraw();
        }

        public void ManipulationStarted(ManipulationStartedEventArgs manipulationStartedEventArgs)
        {
            _isManipulationInProgress = true;
            // After Dispose the brush is null, so the null-conditional calls skip forwarding.
            _tileBrush?.ManipulationStarted(manipulationStartedEventArgs);
        }

        public void ManipulationDelta(ManipulationDeltaEventArgs manipulationDeltaEventArgs)
        {
            _tileBrush?.ManipulationDelta(manipulationDeltaEventArgs);
        }

        public void ManipulationCompleted(ManipulationCompletedEventArgs manipulationCompletedEventArgs)
        {
            _isManipulationInProgress = false;
            _tileBrush?.ManipulationCompleted(manipulationCompletedEventArgs);
        }
        #endregion

        #endregion

        #region Redraw

        /// <summary>
        /// Calling this on the tile does not invalidate the view; it only logs a message pointing
        /// to Redraw, which calls the base invalidation.
        /// </summary>
        public void PostInvalidate()
        {
            Dbg.BreakAndLog("use Redraw()");
        }

        /// <summary>
        /// Does nothing after Dispose. Otherwise it posts an invalidation, so OnDraw runs on a
        /// later frame rather than at once.
        /// </summary>
        public void Redraw()
        {
            if (_isDisposed)
            {
                return;
            }

            base.PostInvalidate();
        }

        #endregion

        #region Properties and LayoutParams

        public SwapButtonCalculator SwapButton {get; }

        public bool IsPredefined => State.IsPredefined;

        public bool ShouldSwap => SwapButton.ShouldSwap;

        /// <summary>
        /// Chooses by brush type. An image brush loads a bitmap and uses it only if its height is
        /// positive; otherwise the brush keeps what it had. A solid colour brush calls
        /// InitWithColor, and anything else removes the brush. If anything fails, the state's brush
        /// is cleared and the error is logged.
        /// </summary>
        private async Task ReloadTileBrush()
        {
            if (_isDisposed)
                return;

            using (new PerformanceTester("ReloadTileBrush"))
            {	
                try
                {
                    SKBitmap oldBitmap = _tileBrush?.Bitmap;

                    IBrushProvider tileBrush = State.TileBrush;

                    SKBitmap newBitmap = null;

                    if (tileBrush is IImageBrushProvider)
                    {
                        using (var p = new PerformanceTester("GetBitmap"))
                        {
                            newBitmap = await ((IImageBrushProvider)tileBrush).GetSKBitmap();
                        }
                      
                        if (newBitmap?.Height > 0)
                        {
                            _tileBrush?.InitWithBitmap(newBitmap);
                        }
                    }
                    else if (tileBrush is SerializableSolidColorBrush)
                    {
                        var color = tileBrush.GetSolidColor();
                        _tileBrush?.InitWithColor(color);
                    }
                    else
                    {
                        _tileBrush?.RemoveBrush();
                    }

                    // The old bitmap is disposed only if it is not the new one and the brush no
                    // longer holds it. If a cached load returns the same bitmap, or a zero-height
                    // load leaves the old one in place, it is kept.
                    if (newBitmap != oldBitmap && _tileBrush?.Bitmap != oldBitmap)
                        oldBitmap?.Dispose();
                }
                catch (Exception e)
                {
                    State.TileBrush = null;
                    Dbg.BreakAndLog(e, "ReloadTileBrush");
                }
            }
        }

        public async Task UpdateStroke()
        {
            // Stroke width changes the insets of the path and frame, so the geometry is recomputed
            // before the redraw.
            UpdateSizeAndBorderDependend();
            Redraw();
        }

    #endregion
        
        #region ChangeControls

        public async Task UpdateShape()
        {
            var state = State.Shape;

            // The shape comes from the state's explicit SVG path if there is one. Otherwise the
            // Default type uses a square and other types a polygon built from the state's points.
            SvgModel svg = State.Shape.SvgPath ?? (state.Type == TileShapeType.Default ?
                                                          SvgModel.GetSquare() :
                                                          SvgModel.GetPolygon(state.Points));

            bool isAlreadyApplied = false;

            // If the SVG equals the last applied one, Path is not rebuilt; only the swap button
            // parameters are recalculated and the tile redrawn.
            if (_appliedSvg != null)
                isAlreadyApplied = svg.Equals(_appliedSvg);

            if (!isAlreadyApplied)
            {
                // After a rebuild, Path and _currentRect are in SVG units until
                // UpdateSizeAndBorderDependend next runs, through UpdateSize, UpdateStroke or
                // UpdateStrokeWidth.
                _currentRect = new RectF(0, 0, svg.Width, svg.Height);


                SvgPathMatrix.SetSourceRect(svg.Width, svg.Height);

                _appliedSvg = svg;

                using (var pathBuilder = new SKPath.OpBuilder())
                {
                    int cnt = 0;

                    Path.Reset();

                    foreach (SvgPathModel singlepath in svg.Paths)
                    {
                        var pathDefinition = new DefaultSkPathDefinition();
                        singlepath.ApplyPath(pathDefinition);

                        // When there are several subpaths, they are joined with a union operation
                        // into one outline for fill and stroke. A single subpath is added to Path
                        // directly.
                        if (svg.Paths.Count > 1)
                        {
                            pathBuilder.Add(pathDefinition.Path, SKPathOp.Union);
                        }
                        else
                        {
                            Path.AddPath(pathDefinition.Path);
                        }

                        ++cnt;
                    }

                    // Resolve writes the union result into Path; cnt is above 1 exactly when more
                    // than one subpath was added to the builder.
                    if (cnt > 1)
                        pathBuilder.Resolve(Path);

                }
            }
            
            SwapButton.RecalcSwapButtonParams(State);

            Redraw();
        }


       

        public async Task UpdateFill()
        {
            try
            {
                // The brush has to be reloaded before the brush updates its fill and moves the
                // texture to the tile bounds. Any failure is logged to analytics and not rethrown.
                await ReloadTileBrush();
                await TileBrush?.UpdateFill();
                TileBrush?.AnimateTextureToBounds();
                Redraw();
            }
            catch (Exception e)
            {
                CommonAppEnvironment.Current.Analytics.LogHandledException(e, "UpdateFill");
            }
        }

        public async Task UpdateOverlay()
        {
            try
            {
                // This is a reference comparison. When the same frame brush is already loaded, or
                // both are null, the tile only redraws.
                if (_loadedFrameBrush == State.Outline.ImageFrame?.Brush)
                {
                    Redraw();
                    return;
                }

                var imgBrush = (IImageBrushProvider)State.Outline.ImageFrame?.Brush;
                if (imgBrush != null)
                {
                    // Frame files whose path ends in "svg" (case-sensitive check) are rejected:
                    // the frame is removed from the state and no redraw follows.
                    if ((await imgBrush.GetImageFile()).Path.EndsWith("svg"))
                    {
                        Dbg.BreakAndLog("Svg tile frame not supported");
                        State.Outline.ImageFrame = null;
                        return;
                    }

                    _loadedFrameBrush = State.Outline.ImageFrame?.Brush;
                    var bitmap = await (imgBrush?.GetSKBitmapFromImageBrush());

                    // The frame matrix source is set to the bitmap's pixel size before the bitmap
                    // is stored, so the next draw maps it correctly.
                    FrameBitmapMatrix.SetSourceRect(bitmap.Width, bitmap.Height);
                    
                    _frameBitmap = bitmap;
                }
                else
                {
                    // With no frame brush, the frame bitmap is released, and DrawStrokeOrFrame
                    // falls back to the stroke.
                    _frameBitmap?.Dispose();
                    _frameBitmap = null;
                    _loadedFrameBrush = null;
                }

                Redraw();
            }
            catch (Exception e)
            {
                Dbg.BreakAndLog(e, "UpdateOverlay");
            }
        }

        /// <summary>
        /// Example with bounds 200x100, border 5, stroke 2 and offset 1: boundWidth is 190 and
        /// boundHeight 90. The path destination is passed as 6, 6, 189, 89 and the frame
        /// destination as 7, 7, 187, 87. The view is sized 201x101.
        /// </summary>
        private void UpdateSizeAndBorderDependend()
        {
            float stroke = StrokeWidth;
            int offset = 1;
            float borderMargin = 2 * TileBorderWidth;
            float boundWidth = State.ShapeBounds.Width - borderMargin;
            float boundHeight = State.ShapeBounds.Height - borderMargin;
            float strokeOffset = 2 * stroke;
            float halfStroke = stroke / 2;
            float frameFix = TileBorderWidth + stroke;
         
            SvgPathMatrix.SetSourceRect(_currentRect.Left, _currentRect.Top, _currentRect.Width(), _currentRect.Height());
            SvgPathMatrix.SetDestRect(TileBorderWidth + halfStroke, TileBorderWidth + halfStroke,
                                      boundWidth + offset - stroke, boundHeight + offset - stroke);

            // MapRect moves _currentRect to the new placement, and Transform changes the existing
            // Path. Each call therefore moves the path from its last mapped rect to the new one
            // instead of from SVG units.
            SvgPathMatrix.Matrix.MapRect(_currentRect);

            Path.Transform(SvgPathMatrix.SkMatrix);

            FrameBitmapMatrix.SetDestRect(frameFix, frameFix, 
                                      boundWidth - strokeOffset + offset, boundHeight - strokeOffset + offset);

            // The view size is the bounds cut to whole numbers plus one pixel; a width of 200.7
            // gives 201.
            SetSize((int)State.ShapeBounds.Width + offset, (int)State.ShapeBounds.Height + offset);
        }

        public void UpdateStrokeWidth(int animationTimeInMillis)
        {
            UpdateSizeAndBorderDependend();
            Redraw();
        }

        public void UpdatePosition(int animationTimeInMillis)
        {
            if (_isDisposed)
                return;

            // The translation is the collage's shape offset plus the tile position. A time of 0
            // sets it at once; any other value animates it over that many milliseconds.
            if (animationTimeInMillis == 0)
            {
                TranslationX = Tile.Collage.HorizontalShapesOffset + State.X;
                TranslationY = Tile.Collage.VerticalShapesOffset + State.Y;
            }
            else
            {
                Animate().SetDuration(animationTimeInMillis)
                         .TranslationX(Tile.Collage.HorizontalShapesOffset + State.X)
                         .TranslationY(Tile.Collage.VerticalShapesOffset + State.Y);
            }
        }

        public void UpdateSize(int animationTimeInMillis)
        {
            UpdateSizeAndBorderDependend();
            TileBrush.HandleFrameOrImageSizeChange();
                // The brush is told about the size change after the geometry is recomputed, then
                // the swap button is placed for the new shape.
                SwapButton.RecalcSwapButtonParams(State);
            Redraw();
        }

        public void UpdateRotation(int animationTimeInMillis)
        {
            // Rotates about the view's centre, using the rotation in the shape bounds.
            PivotX = Width / 2f;
            PivotY = Height / 2f;
            Rotation = State.ShapeBounds.Rotation;
            
            Redraw();
        }

        public void UpdateOpacity()
        {
            Alpha = State.Opacity;
            Redraw();
        }

        public void Fade(float? targetOpacity, TimeSpan fadeTime)
        {
            // A null target means fully opaque; the alpha is set at once.
            Alpha = targetOpacity ?? 1.0f;
            
            Redraw();
        }

        public void UpdateCornerRoundness()
        {
            float cornerRadius = Tile.CornerRoundness;

            _cornerRoundnessPathEffect?.Dispose();

            // A radius of 0.1 or less gives no corner effect, so corners stay sharp. The previous
            // effect is disposed first, and the background paint picks up the new one on the next
            // OnDraw.
            _cornerRoundnessPathEffect = cornerRadius > 0.1
                                             ? SKPathEffect.CreateCorner(cornerRadius)
                                             : null;

            _pathStrokeDrawer.SetCornerRadius(_cornerRoundnessPathEffect);

            Redraw();
        }

        #endregion

        #region ImageBrush

        private TileBrush _tileBrush;
        /// <summary>
        /// The SVG last built into Path; UpdateShape compares against it with Equals.
        /// </summary>
        private SvgModel _appliedSvg;

        /// <summary>
        /// The brush whose bitmap is currently held in _frameBitmap; UpdateOverlay compares against
        /// it by reference.
        /// </summary>
        private IBrushProvider _loadedFrameBrush;
        private SKPathEffect _cornerRoundnessPathEffect;
        private SkiaSharp.SKBitmap _frameBitmap;

        /// <summary>
        /// Static, so SetHighFilterQuality and SetDefaultFilterQuality affect every tile's next
        /// draw.
        /// </summary>
        private static SKFilterQuality FilterQuality { get; set; } = SKFilterQuality.Medium;
        
        public SKBitmap TileBitmap => _tileBrush?.Bitmap;

        private static SKRect _addBitmapDestRect;
        private static SKRect _addBitmapSourceRect;
        /// <summary>
        /// Static placeholder and swap icons, shared by all tiles and loaded in the first
        /// constructor call.
        /// </summary>
        private static SKBitmap _addBitmap;
        private static SKBitmap _swapBitmap;

        public ITileBrush TileBrush => _tileBrush;

        public ITileShapeControl ShapeControl { get; }

        public void SetSwapAdornerShowState(float b)
        {
        }

        public void SetFrameBrushModel(SerializableBrushWithEffect imageFrame)
        {
            State.Outline.ImageFrame = imageFrame;
            // Starts the overlay update without awaiting it; the frame appears when the bitmap has
            // loaded and UpdateOverlay redraws.
            UpdateOverlay();
        }

        #endregion

        #region IDispose

        private bool _isDisposed;

        public void Dispose()
        {
            if (_isDisposed)
                return;

            // The flag is set first, so pending delayed updates, reloads and draws that check it
            // return before touching the released objects.
            _isDisposed = true;

            base.Dispose();
        
            Path.Dispose();
            Path = null;

            // Only objects owned by this tile are released here; the static icons and the adorner
            // paint are left in place for the other tiles.
            _tileBrush.Dispose();
            _tileBrush = null;

            _frameBitmap?.Dispose();
            _frameBitmap = null;

            ImagePaint?.Dispose();
            ImagePaint = null;

            EmptyTileBackgroundPaint?.Dispose();
            EmptyTileBackgroundPaint = null;

            FrameBitmapMatrix.Dispose();
            FrameBitmapMatrix = null;

            SvgPathMatrix.Dispose();
            SvgPathMatrix = null;
        }

        /// <summary>
        /// The cached ZoomLayout ancestor used to scale the centre icons.
        /// </summary>
        private ZoomLayout _zoomLayout;

        #endregion

        /// <summary>
        /// SvgPathMatrix maps Path from its current rect to the bordered area; FrameBitmapMatrix
        /// maps the frame bitmap onto the inner rect.
        /// </summary>
        private MatrixRectToRectCalculator SvgPathMatrix { get; set; } = new MatrixRectToRectCalculator();
        private MatrixRectToRectCalculator FrameBitmapMatrix { get; set; } = new MatrixRectToRectCalculator();

        /// <summary>
        /// OnDraw reads the selection from Tile.IsSelected, so a redraw is enough.
        /// </summary>
        public void UpdateIsSelected()
        {
            Redraw();
        }
    }
}
