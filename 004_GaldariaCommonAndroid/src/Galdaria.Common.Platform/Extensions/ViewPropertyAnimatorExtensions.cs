/*
 * Chainable shortcuts for ViewPropertyAnimator that set translation, uniform scale and rotation
 * together. They take doubles or a portable PointF and cast to float, and each returns the same
 * animator so more calls can follow.
 */
using System;
using Android.Views;
using PointF=Galdaria.Common.Portable.Geometry.PointF;

namespace Galdaria.Common.Platform.Extensions
{
    public static class ViewPropertyAnimatorExtensions
    {
        public static ViewPropertyAnimator Translate(this ViewPropertyAnimator a, Double x, Double y)
        {
            return a.TranslationX((float)x).TranslationY((float)y);
        }
        public static ViewPropertyAnimator Translate(this ViewPropertyAnimator a, PointF p)
        {
            return a.Translate(p.X, p.Y);
        }
        public static ViewPropertyAnimator Scale(this ViewPropertyAnimator a, double scale)
        {
            // The same factor is applied to both axes.
            return a.ScaleX((float)scale).ScaleY((float)scale);
        }
        public static ViewPropertyAnimator ScaleAndRotate(this ViewPropertyAnimator a, double scale, double rotation)
        {
            return a.Scale(scale).Rotation((float)rotation);
        }
    }
}
