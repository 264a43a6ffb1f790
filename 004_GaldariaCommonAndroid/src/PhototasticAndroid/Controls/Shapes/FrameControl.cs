/*
 * Draws the collage's frame overlay. The control is its own Skia effects view, sized to cover the
 * whole collage. The constructor caps the decode size of an image brush and hands the brush model
 * to the base view. It also subscribes to layout changes and disables the view. Afterwards,
 * callers refresh the size from the collage's total dimensions, the opacity from the frame state,
 * and the brush through UpdateFill.
 */
#nullable enable

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Phototastic.Common;
using Phototastic.Common.CollageControls;
using Phototastic.Common.CollageControls.ContainedShapes;
using Phototastic.Common.CollageModel.CollageState;
using Phototastic.Common.CollageModel.CollageState.Overlay;
using Phototastic.Common.Controls;
using System;
using System.Threading.Tasks;
using Galdaria.Common.Portable.Brushes.Image;
using Galdaria.Common.Portable.Geometry;

namespace PhototasticAndroid.Controls.Shapes
{
    public class FrameControl :
        Skia.SkEffectsControl,
        IFrameControl
    {
        /// <summary>
        /// Set once in the constructor; it supplies both the collage dimensions used for sizing and
        /// the frame state used for opacity.
        /// </summary>
        private readonly FrameShape _frameShape;
        private bool _isDisposed;

        private Skia.SkEffectsControl View => this;
        public object Control => View;
        public object ManipulationContainer => View;
        private CollageShape CollageShape => _frameShape.Collage;
        private FrameOverlayState State => _frameShape.State;
        /// <summary>
        /// A frame has no shadow, so both shadow members are always null.
        /// </summary>
        public IShadow? Shadow => null;
        public IShadowControl? ShadowControl => null;
        public IWin2DEffectsControl? EffectsControl => View;
        
        public FrameControl(FrameShape frame)
        {
            // Both decode dimensions are capped at the same maximum before SetBrushModel runs.
            // This only applies when the frame brush provides an image.
            if (frame.State.FrameBrush?.Brush is IImageBrushProvider imageBrush)
            {
                imageBrush.DecodePixelHeight = imageBrush.DecodePixelWidth = SizeConstants.MaxImageSize;
            }

            // Uses the constructor argument rather than the field, so this call does not depend on
            // _frameShape already being assigned.
            SetBrushModel(frame.State.FrameBrush);
            _frameShape = frame;
            LayoutChange += Control_LayoutChange;
            this.Enabled = false;
        }

        private void Control_LayoutChange(object? sender, LayoutChangeEventArgs e)
        {
        }

        public void UpdatePosition(int animationTimeInMillis)
        {
        }

        public void UpdateSize(int animationTimeInMillis)
        {
            UpdatePosition(animationTimeInMillis);

            var width = CollageShape.TotalWidth;
            var height = CollageShape.TotalHeight;
            
            // The casts truncate fractions, so a 800.7 by 600.2 collage yields 800 by 600 pixels.
            // RequestLayout then asks Android to measure again with the new parameters.
            LayoutParameters = new FrameLayout.LayoutParams((int)width, (int)height);
            RequestLayout();
        }

        public async Task UpdateFill()
        {
            View.UpdateBrush();
        }

        public async Task UpdateFillTransform()
        {
        }

        public async Task UpdateFillAdjustment()
        {
        }

        public void UpdateRotation(int animationTimeInMillis)
        {
        }

        public void UpdateOpacity()
        {
            View.Alpha = State.Opacity;
        }

        public void Fade(float? targetOpacity, TimeSpan fadeTime) 
        {
        }

        /// <summary>
        /// Hides the base Dispose; the flag lets repeated calls skip base.Dispose after the first
        /// one.
        /// </summary>
        public new void Dispose()
        {
            if (_isDisposed) return;
            base.Dispose();
            _isDisposed = true;
        }

        public void UpdateIsSelected()
        {
        }
    }
}
