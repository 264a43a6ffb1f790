/*
 * Android side of the collage control. It wraps a CollageBackgroundControl, which is the actual
 * view, and a ZoomLayout container used for zooming. Shape views are added to and removed from the
 * background view as children. Stacking is expressed through view Z values taken from the shape
 * register. Most update calls return early once Dispose has set the disposed flag, while redraw
 * requests for fill changes just post an invalidate. The animation-time arguments are accepted but
 * not used by any method here.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Phototastic.Common.CollageControls;
using Phototastic.Common.Controls;
using System.Collections.Generic;
using Phototastic.Common.CollageControls.ContainedShapes;
using Phototastic.Common.Extensions;
using PhototasticAndroid.Controls.CollageControls.Tile;
using PhototasticAndroid.Extensions;
using Galdaria.Common.Platform.Controls;
using Galdaria.Common.Platform.Controls.ZoomControl;
using Galdaria.Common.Platform.DebugLog;
using Galdaria.Common.Platform.Extensions;
using Galdaria.Common.Platform.Gestures;
using Galdaria.Common.Portable.Extensions;
using PointF = Galdaria.Common.Portable.Geometry.PointF;

namespace PhototasticAndroid.Controls.CollageControls.Background {
    public class CollageControl : ICollageControl {
        private readonly ZoomLayout _collageContainer;
        private readonly CollageBackgroundControl _collageBorderControl;
        /// <summary>
        /// Set once by Dispose and checked by most mutating methods, so calls after disposal become
        /// no-ops rather than touching views.
        /// </summary>
        private bool _isDisposed = false;

        private ShapeRegister ShapeRegister => Collage.ShapeRegister;
        private CollageShape Collage { get; }
        private Phototastic.Common.CollageModel.CollageState.Collage.CollageState State => Collage.State;
        public IWin2DEffectsControl EffectsControl { get; }
        public IReadOnlyList<TileShape> Tiles => ShapeRegister.TileShapes;
        public bool IsBackgroundImageScalable => _collageBorderControl.IsBackgroundImageScalable;
        public View Control => _collageBorderControl;
        object IControlProvider.Control => Control;
        public object ManipulationContainer { get; }
        public PathStrokeDrawer PathStrokeDrawer { get; } = new PathStrokeDrawer();

        public CollageControl(CollageShape collage, ZoomLayout collageContainer) {
            Collage = collage;
            _collageContainer = collageContainer;
            _collageBorderControl = new CollageBackgroundControl(collage);
        }

        /// <summary>
        /// Disposal only flips the flag; no views or containers are released here.
        /// </summary>
        public void Dispose() {
            if (_isDisposed)
                return;
            _isDisposed = true;
        }

        /// <summary>
        /// The animation time is ignored; the resize happens immediately through the background
        /// view.
        /// </summary>
        public void UpdateSize(int animationTimeInMillis) {
            _collageBorderControl.UpdateCollageSize();
        }

        public void AdjustZoom() {
            _collageContainer.AdjustZoom(0);
        }

        public async Task UpdateStroke() {
            if (_isDisposed)
                return;    
            _collageBorderControl.UpdateStrokeBrush();
        }

        public void UpdateStrokeWidth(int animationTimeInMillis) {
            if (_isDisposed)
                return;
            _collageBorderControl.UpdateStrokeWidth();
        }

        public async Task UpdateFill() {
            if (_isDisposed)
                return;
            await _collageBorderControl.UpdateBackgroundBrush();
        }

        /// <summary>
        /// After each add, every contained shape's Z is recomputed, so the new view takes its place
        /// in the stacking order at once.
        /// </summary>
        public void AddChild(IContainedShape child) {
            if (_isDisposed)
                return;

            _collageBorderControl.AddView(child.GetView());
            UpdateShapeOrderings();
        }

        /// <summary>
        /// Removing a view leaves the other shapes' Z values unchanged, since relative order is
        /// still correct.
        /// </summary>
        public void RemoveChild(IContainedShape child) {
            if (_isDisposed)
                return;
            _collageBorderControl.RemoveView(child.GetView());
        }

        /// <summary>
        /// Each shape's shadow view gets its own Z, normally just under its shape, so the shadow
        /// never covers the shape it belongs to.
        /// </summary>
        public void UpdateShapeOrderings() {
            ShapeRegister.ContainedShapes.ForEach(sh => {
                sh.GetView().SetZ(GetZIndex(sh));
                (sh.ShadowControl?.Control as View)?.SetZ(GetShadowZIndex(sh));
            });
        }
        
        /// <summary>
        /// The fill transform is read again when the background redraws, so posting an invalidate
        /// is enough and works off the UI thread.
        /// </summary>
        public async Task UpdateFillTransform() {
            _collageBorderControl.PostInvalidate();
        }

        public async Task UpdateFillAdjustment() {            
            _collageBorderControl.PostInvalidate();
        }

        public void SetAdornerVisibility(bool visible) {
        }

        /// <summary>
        /// A null shape passes a null view to the zoom container.
        /// </summary>
        public void ZoomToShape(IShape zoomToShape, double bottomSpace, int animationTimeInMillis) {
            if (_isDisposed)
                return;
            var zoomToShapeControl = zoomToShape?.GetView();
            _collageContainer.ZoomToView(zoomToShapeControl, (int)bottomSpace, animationTimeInMillis);
        }

        /// <summary>
        /// Shapes with state are lifted by 10,000 so they sit above low-Z views such as predefined
        /// tile shadows; a ZIndex of 3 gives 10003, and a shape without state gets 1.
        /// </summary>
        private int GetZIndex(IContainedShape shape) {
            var shapeWithState = shape as IContainedShapeWithState;
            return shapeWithState != null ? shapeWithState.ZIndex + 10_000 : 1;
        }

        /// <summary>
        /// A predefined tile's shadow is pinned at 10, below every lifted shape, unless the collage
        /// is a design collage; otherwise it sits one under its shape, e.g. 10002 for ZIndex 3, or
        /// 0 for a shape without state.
        /// </summary>
        private int GetShadowZIndex(IContainedShape shape) {
            var shapeWithState = shape as IContainedShapeWithState;
            return (shape is TileShape && shapeWithState != null && shapeWithState.IsPredefined && !State.IsDesignCollage) ? 10 : GetZIndex(shape) - 1;
        }
    }
}
