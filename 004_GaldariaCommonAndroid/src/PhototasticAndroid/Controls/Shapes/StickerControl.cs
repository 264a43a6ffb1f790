/*
 * Shows one sticker shape through a separately created Skia effects view. It maps the sticker
 * state onto Android view properties: a top-left translation, rotation, uniform scale, layout size
 * and alpha. The constructor caps the image decode size and sets the brush model. It then
 * registers a before-draw callback that works out the selection highlight and its corner radius
 * from the current shape. The first layout change positions the view once and then unsubscribes.
 * Dispose releases the effects view and clears it, so Control is null afterwards.
 */
using System;
using System.Threading.Tasks;
using Android.Views;
using Phototastic.Common;
using Phototastic.Common.CollageControls;
using Phototastic.Common.CollageControls.ContainedShapes;
using Phototastic.Common.CollageModel.CollageState.Overlay;
using Phototastic.Common.Controls;
using Galdaria.Common.Portable.Brushes.Image;
using Galdaria.Common.Portable.Geometry;
using Galdaria.Common.Platform.DebugLog;
using Galdaria.Common.Platform.Extensions;
using System.Linq;
using Phototastic.Common.CollageModel.CollageState;
using Android.Content;
using Android.Util;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using Android.Transitions;

#nullable enable

namespace PhototasticAndroid.Controls.Shapes
{
    public class StickerControl : 
        IStickerControl,
        INotLoggable
    {
        private readonly IContainedShapeWithState _shape;

        public IShadow Shadow { get; }
        public IShadowControl ShadowControl { get; }
        public double MinScale { get; protected set; }

        /// <summary>
        /// A cast of EffectsControl; it is null once Dispose has cleared that property.
        /// </summary>
        Skia.SkEffectsControl? SkEffectsControl => EffectsControl as Skia.SkEffectsControl;
        /// <summary>
        /// An as-cast, so it is null if the shape's state is not a StickerState.
        /// </summary>
        public StickerState State => _shape.ShapeState as StickerState;
        public View Control => EffectsControl as View;
        public object ManipulationContainer => EffectsControl;
        public IWin2DEffectsControl? EffectsControl { get; private set; }
        public IShapeState ShapeState => State;
        object IControlProvider.Control => Control;

        protected bool IsSelected => State.IsSelected;
        
        public ShadowState DropShadow
        {
            get => State.Shadow; 
            set => State.Shadow = value; 
        }

        public StickerControl(IContainedShapeWithState shape)
        {
            _shape = shape;
            MinScale = 0.1;
            EffectsControl = new Skia.SkEffectsControl();

            // Caps both decode dimensions before SetBrushModel runs; this is skipped when the
            // effect brush is not an image provider.
            if (State.EffectBrush.Brush is IImageBrushProvider imageBrush)
            {
                imageBrush.DecodePixelHeight = imageBrush.DecodePixelWidth = SizeConstants.Android.MaxStickerSize;
            }

            EffectsControl.SetBrushModel(State.EffectBrush);
            
            // The highlight is recomputed inside the callback rather than stored once. This way
            // the selection and scale at callback time decide it, and UpdateIsSelected only has to
            // invalidate.
            SkEffectsControl.BeforeDrawCallback += (s, e) =>
            {
                SkEffectsControl.TemporaryHighlightColor =
                    _shape.IsSelected ? AndroidColorConstants.SelectedShapeBackgroundColor : (SkiaSharp.SKColor?)null;
                // Dividing by the scale offsets the view's ScaleX, keeping the on-screen radius
                // steady. For example, a 1200 by 600 sticker at scale 2 gives 600 / 60 / 2 = 5.
                SkEffectsControl.TemporaryHighlightCornerRadius = Math.Min(State.Width, State.Height) / 60 / _shape.Scale.X;
            };
            
            // One-shot: the handler removes itself, so later moves rely on explicit UpdatePosition
            // calls.
            Control.LayoutChange += Control_LayoutChange;
        }

        private void Control_LayoutChange(object? sender, View.LayoutChangeEventArgs e)
        {
            Control.LayoutChange -= Control_LayoutChange;

            UpdatePosition();
        }

        public void SetDropShadow(ShadowState state)
        {
            DropShadow = state;
        }

        public void UpdatePosition()
        {
            UpdatePosition(0);
        }

        public void UpdatePosition(int animationTimeInMillis)
        {
            var width = State.Width;
            var height = State.Height;
            var x = State.CenterX;
            var y = State.CenterY;

            this.LogInfo($"UpdateCenterPosition width: {width} height: {height} pos:{x},{y} scale: {State.Scale.X}");

            // Converts the centre to a top-left offset: centre (500,400) with size 200 by 100
            // gives (400,350). With Android's default centre pivot, later scaling and rotation
            // keep that centre in place.
            var point = new PointF(x - width / 2, y - height / 2);
            Control.TranslationX = point.X;
            Control.TranslationY = point.Y;
        }

        public void UpdateRotation(int animationTimeInMillis)
        {
            Control.Rotation = (float) State.Rotation;
        }

        public void UpdateSize(int animationTimeInMillis)
        {
            // Only the X scale is read and applied to both axes, so stickers always scale
            // uniformly.
            Control.ScaleX = Control.ScaleY = State.Scale.X;
            // The layout keeps the unscaled state size; ScaleX and ScaleY only enlarge it
            // visually.
            Control.SetViewGroupSize((int) State.Width, (int) State.Height);
        }

        public async Task UpdateFill()
        {
            EffectsControl.UpdateBrush();
        }

        public void UpdateOpacity()
        {
            Control.Alpha = (float)State.Opacity;
        }

        /// <summary>
        /// Fades UIElement to a final value
        /// </summary>
        public void Fade(float? targetOpacity, TimeSpan fadeTime) 
        {
            // The alpha is set at once rather than animated, and a null target restores full
            // opacity (1).
            Control.Alpha = targetOpacity ?? 1;
        }
        
        public void UpdateIsSelected()
        {
            Redraw();
        }

        protected void Redraw()
        {
            // PostInvalidate schedules a redraw and may be called from any thread.
            Control.PostInvalidate();
        }
        
        public void Dispose()
        {
            // After this, Control and SkEffectsControl also return null.
            EffectsControl?.Dispose();
            EffectsControl = null;
        }
    }
}
