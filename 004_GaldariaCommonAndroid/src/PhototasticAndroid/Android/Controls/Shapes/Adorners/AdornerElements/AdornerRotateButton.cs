/*
 * Corner handle that rotates and resizes the adorned shape in one drag. Manipulation start records
 * the drag point, its distance from the shape center, the shape's size, position and scale, and an
 * angle offset. Each delta moves the drag point, resizes from the ratio of current to initial
 * distance, then sets rotation from the point's angle around the center. Tiles change width and
 * height and stay centered, other shapes change scale, and an undo checkpoint is added when the
 * drag ends.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Galdaria.Common.Portable.Geometry;
using Phototastic.Common.CollageControls;
using Phototastic.Common.CollageControls.ContainedShapes;
using Galdaria.Common.Portable.Extensions;
using GlobalConstants = Phototastic.Common.GlobalConstants;
using PointF = Galdaria.Common.Portable.Geometry.PointF;
using Phototastic.Common.Environment;
using PhototasticAndroid.Extensions;
using Galdaria.Common.Platform.Controls.ZoomControl;
using Galdaria.Common.Platform.DebugLog;
using Galdaria.Common.Platform.Extensions;
using Galdaria.Common.Platform.Gestures;
using Java.Lang;
using Phototastic.Common.Extensions;
using PhototasticAndroid.Controls.CollageControls.Manipulation;
using SizeConstants = Phototastic.Common.SizeConstants;
using Math = System.Math;

namespace PhototasticAndroid.Controls.Shapes.Adorners.AdornerElements
{
    public class AdornerRotateButton : AdornerButtonView, ILoggable, IManipulationHandler
    {
        protected TileShape Tile => AdornedShape as TileShape;
        /// <summary>
        /// The border counts on both sides of a tile when size limits are checked; shapes other
        /// than tiles have none.
        /// </summary>
        protected float Border => Tile?.BorderWidth ?? 0;
        public CollageShape Collage => (CollageShape)ParentShape;

        public IContainedShape ManipulatedShape => this;
        
        protected float CollageSize => Collage.SizeFactor;
        /// <summary>
        /// Size limits scale with the collage's SizeFactor, with separate factors for tiles and for
        /// other shapes.
        /// </summary>
        protected float MaxSize => Tile == null
            ? CollageSize * SizeConstants.MaxOverlaySizeFactor
            : CollageSize * SizeConstants.MaxTileSizeFactor;
        protected float MinSize => Tile == null ? CollageSize * SizeConstants.MinOverlaySizeFactor : CollageSize * SizeConstants.MinTileSizeFactor;

        private PointF _currentDragPoint;
        private PointF _startDragPoint;
        private float _initialDist;
        private double _adornedControlInitialAngle;
        private Vector2 _initialScale;
        private Vector2 _intialSize;
        private Vector2 _initialPos;

        public AdornerRotateButton(ICompositeShape parent, IContainedShapeWithState adornedShape, AdornerButtonAligner aligner)
            : base(parent, adornedShape, aligner)
        {
            var context = Application.Context;
            SetImageResource(context.GetDrawableByName("overlay_expand"));
        }

        public bool Control_ManipulationStarted(object sender, ManipulationStartedEventArgs e)
        {
            var adornedShape = AdornedShape;

            if (adornedShape == null)
                return false;

            // The drag point starts at the button center shifted by the tap coordinate.
            _startDragPoint = new PointF(Center.X + e.TapCoordinate.X, Center.Y + e.TapCoordinate.Y);
            _currentDragPoint = _startDragPoint;
            _initialDist = new Vector2(adornedShape.GetCenter().X - _startDragPoint.X, adornedShape.GetCenter().Y - _startDragPoint.Y).Length();
            _intialSize = new Vector2(AdornedShape.Width, AdornedShape.Height);
            _initialPos = new Vector2(adornedShape.X, adornedShape.Y);
            _initialScale = adornedShape.Scale;

            var touchAngle = Trigonometry.GetAngleInDegrees(new PointF(adornedShape.GetCenter().X, adornedShape.GetCenter().Y), _currentDragPoint);
            // Storing rotation minus the touch angle lets the first delta reproduce the current
            // rotation, so the shape does not jump when the drag starts.
            _adornedControlInitialAngle = adornedShape.Rotation - touchAngle;

            return true;
        }
        
        public void Control_ManipulationDelta(object sender, ManipulationDeltaEventArgs e)
        {
            var adornedShape = AdornedShape;

            if (adornedShape == null) return;

            _currentDragPoint.X += e.DeltaManipulation.Translation.X;
            _currentDragPoint.Y += e.DeltaManipulation.Translation.Y;

            var center = adornedShape.GetCenter();
            SetSize(center);

            var xDist = _currentDragPoint.X - center.X;
            // Atan2 returns radians from -π to π, which are converted to degrees before the start
            // offset is added.
            var angleOfTouch = Math.Atan2(_currentDragPoint.Y - center.Y, xDist) * 180 / Math.PI + _adornedControlInitialAngle;

            // The C# remainder keeps the sign, so both 362 and -362 give a magnitude of 2 and snap
            // to 0 when that is below StickyRotationAngle.
            if (System.Math.Abs(angleOfTouch % 360) < GlobalConstants.StickyRotationAngle)
                angleOfTouch = 0;
            
            adornedShape.Rotation = (float)angleOfTouch;
        }

        public bool Control_Tap(View sender)
        {
            return false;
        }
        
        public void Control_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
            // The checkpoint is added once, when the drag ends, not on each delta.
            CommonAppEnvironment.Current.AppState.UndoRedoChain.AddCheckPoint(nameof(Control_ManipulationCompleted));
        }
        
        private void SetSize(PointF center)
        {
            // The factor is the ratio of current to initial distance times the initial scale:
            // distances of 100 and then 150 with scale (1, 1) give (1.5, 1.5).
            var newVector = center.MakeVector2(_currentDragPoint).Length() / _initialDist * _initialScale;
            
            var width = _intialSize.X * newVector.X;
            var height = _intialSize.Y * newVector.Y;

            // Limits are exclusive and checked per axis; an axis outside them keeps its previous
            // value while the other axis may still change.
            var shapeWidth = width - Border * 2;
            var isTileShape = Tile != null;

            if (shapeWidth > MinSize && shapeWidth < MaxSize)
            {
                if (isTileShape)
                {
                    AdornedShape.Width = width;
                    // X moves back by half the growth so the tile stays centered: a width change
                    // from 200 to 300 at X 50 puts X at 0.
                    AdornedShape.X = _initialPos.X - (width - _intialSize.X) / 2;
                }
                else
                {
                    AdornedShape.Scale = new Vector2(newVector.X, AdornedShape.Scale.Y);
                }
            }

            var shapeHeight = height - Border * 2;

            // Returning here skips only the height change; any width change above is already
            // applied.
            if (!(shapeHeight > MinSize) || !(shapeHeight < MaxSize))
                return;
            
            if (isTileShape)
            {
                AdornedShape.Height = height;
                AdornedShape.Y = _initialPos.Y - (height - _intialSize.Y) / 2;
            }
            else
            {
                AdornedShape.Scale = new Vector2(AdornedShape.Scale.X, newVector.Y);
            }
        }
    }
}
