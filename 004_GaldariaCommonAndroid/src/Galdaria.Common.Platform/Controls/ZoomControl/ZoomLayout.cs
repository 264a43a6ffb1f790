using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Galdaria.Common.Platform.Controls.ZoomControl
{
    /// <summary>
    /// Shows its first child (the collage) zoomed: fitted into the part of the layout that the menus at the
    /// bottom of the window leave free, or zoomed to one of the child's views. The child keeps its own size
    /// in pixels at the top left; it is scaled and moved by its ScaleX/Y and TranslationX/Y around pivot 0, 0,
    /// so that its <see cref="View.Matrix"/> maps its coordinates into those of this layout.
    /// </summary>
    public class ZoomLayout : FrameLayout
    {
        /// <summary>Free space around what is zoomed to, relative to the free part of the layout.</summary>
        private const float MarginRatio = 0.04f;

        /// <summary>How much closer than the whole child a zoom to one of its views may get.</summary>
        private const float MaxZoomOverFit = 2.5f;

        private View _zoomTarget;
        private int _bottomSpace;
        private int _contentWidth;
        private int _contentHeight;

        public ZoomLayout(Context context) : base(context)
        {
        }

        public ZoomLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ZoomLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        /// <summary>
        /// The zoom of the child: one of its pixels covers <see cref="Scale"/> pixels of this layout.
        /// </summary>
        public float Scale { get; private set; } = 1f;

        private View Content => ChildCount > 0 ? GetChildAt(0) : null;

        /// <summary>
        /// Zooms again to what was zoomed to last (at first the whole child), e.g. after a size changed.
        /// </summary>
        public void AdjustZoom(int animationTimeInMillis)
        {
            ZoomToView(_zoomTarget, _bottomSpace, animationTimeInMillis);
        }

        /// <summary>
        /// Zooms so that the view (the child or a view inside it; null: the whole child) fills the part of
        /// this layout above <paramref name="bottomSpace"/>, centered.
        /// </summary>
        /// <param name="bottomSpace">The height in pixels that menus cover, from the bottom of the window.</param>
        public void ZoomToView(View view, int bottomSpace, int animationTimeInMillis)
        {
            _zoomTarget = view;
            _bottomSpace = bottomSpace;

            var content = Content;
            if (content == null || Width <= 0 || Height <= 0 || content.Width <= 0 || content.Height <= 0)
                return;

            var visibleHeight = GetVisibleHeight(bottomSpace);
            var wholeContent = new RectF(0, 0, content.Width, content.Height);
            var bounds = view == null || view == content ? wholeContent : GetBoundsInContent(view, content) ?? wholeContent;
            if (bounds.Width() <= 0 || bounds.Height() <= 0)
                bounds = wholeContent;

            var fitScale = GetFitScale(wholeContent, visibleHeight);
            var scale = Math.Min(GetFitScale(bounds, visibleHeight), fitScale * MaxZoomOverFit);
            var translationX = (Width - bounds.Width() * scale) / 2 - bounds.Left * scale;
            var translationY = (visibleHeight - bounds.Height() * scale) / 2 - bounds.Top * scale;

            Scale = scale;
            content.PivotX = 0;
            content.PivotY = 0;
            if (animationTimeInMillis > 0)
            {
                content.Animate().SetDuration(animationTimeInMillis)
                       .ScaleX(scale).ScaleY(scale)
                       .TranslationX(translationX).TranslationY(translationY);
            }
            else
            {
                content.ScaleX = scale;
                content.ScaleY = scale;
                content.TranslationX = translationX;
                content.TranslationY = translationY;
            }
        }

        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            base.OnLayout(changed, left, top, right, bottom);

            // a new size of this layout or of the child: fit it again
            var content = Content;
            if (content == null || (!changed && content.Width == _contentWidth && content.Height == _contentHeight))
                return;

            _contentWidth = content.Width;
            _contentHeight = content.Height;
            AdjustZoom(0);
        }

        private float GetFitScale(RectF bounds, float visibleHeight)
        {
            var margin = Math.Min(Width, visibleHeight) * MarginRatio;
            return Math.Min((Width - 2 * margin) / bounds.Width(), (visibleHeight - 2 * margin) / bounds.Height());
        }

        /// <summary>
        /// The height of the part of this layout that is above the menus at the bottom of the window.
        /// </summary>
        private float GetVisibleHeight(int bottomSpace)
        {
            var windowHeight = RootView?.Height ?? 0;
            float visibleHeight;
            if (windowHeight > 0)
            {
                var location = new int[2];
                GetLocationInWindow(location);
                visibleHeight = Math.Min(Height, windowHeight - bottomSpace - location[1]);
            }
            else
            {
                visibleHeight = Height - bottomSpace;
            }

            return Math.Max(visibleHeight, Height / 3f);
        }

        /// <summary>
        /// The bounds of the view, with its own and its parents' transformations, in the coordinates of the child.
        /// </summary>
        private static RectF GetBoundsInContent(View view, View content)
        {
            var bounds = new RectF(0, 0, view.Width, view.Height);
            for (var current = view; current != null; current = current.Parent as View)
            {
                if (current == content)
                    return bounds;

                current.Matrix.MapRect(bounds);
                bounds.Offset(current.Left, current.Top);
            }

            return null;
        }
    }
}
