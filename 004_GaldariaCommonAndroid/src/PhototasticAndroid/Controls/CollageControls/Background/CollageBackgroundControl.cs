/*
 * Skia-drawn view that paints the collage background and border and hosts the shape views as
 * children. It reads the brush, size and stroke width from the CollageShape it wraps. When the
 * collage size changes, it resizes itself and then queues a zoom adjustment on the owning
 * CollageControl.
 */
using System.Threading.Tasks;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Phototastic.Common.CollageControls;
using Phototastic.Common.CollageModel.CollageState.Collage;
using SkiaSharp;
using Galdaria.Common.Platform.Gestures;
using Skia;
using Galdaria.Common.Platform.Controls;
using Galdaria.Common.Platform.Helpers;
using Galdaria.Common.Portable.Brushes.Color;

namespace PhototasticAndroid.Controls.CollageControls.Background
{
    public class CollageBackgroundControl : SkEffectsControl, IManipulatable
    {
        public CollageBackgroundControl(CollageShape collage) {
            Collage = collage;
            // The collage shape itself is the source the base control reads its stroke settings
            // from.
            StrokeState = Collage;
            // A pivot at the top-left corner makes scale and rotation on this view grow from its
            // origin rather than its center.
            PivotX = PivotY = 0;
        }

        public CollageShape Collage { get; }

        public CollageState State => Collage.State;

        public bool IsBackgroundImageScalable { get; private set; }

        private SerializableBrushWithEffect BackgroundBrush => Collage.State.BackgroundBrush;

        protected override void OnDraw(SKSurface surface, SKImageInfo info) {
            base.OnDraw(surface, info);
        }

        /// <summary>
        /// There is no await inside, so SetBrushModel runs synchronously and the returned task has
        /// already completed.
        /// </summary>
        public async Task UpdateBackgroundBrush() {
            SetBrushModel(BackgroundBrush);
        }

        /// <summary>
        /// The layout size is the collage's total size. Padding goes only on the left and top, so
        /// children are offset by the stroke width, and the zoom is adjusted afterwards on the UI
        /// thread.
        /// </summary>
        public void UpdateCollageSize() {
            LayoutParameters = new FrameLayout.LayoutParams((int)Collage.TotalWidth, (int)Collage.TotalHeight);
            SetPadding((int)Collage.StrokeWidth,(int)Collage.StrokeWidth,0,0);
            RequestLayout();
            // The cast requires the collage's control to be this platform's CollageControl; any
            // other implementation throws here.
            RunOnUiThread.Run(() => {
                ((CollageControl)Collage.CollageControl).AdjustZoom();
            });
        }
    }


    
}
