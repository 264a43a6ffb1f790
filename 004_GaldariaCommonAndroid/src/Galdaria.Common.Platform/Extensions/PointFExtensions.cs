/*
 * Conversions between the portable PointF and the Android and SkiaSharp point types, copying X and
 * Y unchanged. The sequence overload converts lazily through Select, so the points are read only
 * when the result is enumerated.
 */
using System.Linq;
using Galdaria.Common.Portable.Geometry;
using mdPointF=Android.Graphics.PointF;
using PointF=Galdaria.Common.Portable.Geometry.PointF;
using SkPointF=SkiaSharp.SKPoint;

namespace Galdaria.Common.Platform.Extensions
{
    public static class PointFExtensions
    {
        public static mdPointF ToPlatform(this PointF p)
        {
            return new mdPointF(p.X, p.Y);
        }
        public static SkPointF ToSkPoint(this PointF p)
        {
            return new SkPointF(p.X, p.Y);
        }
        public static PointF ToPortable(this mdPointF p)
        {
            return new PointF(p.X, p.Y);
        }
        public static System.Collections.Generic.IEnumerable<PointF> ToPortable(this System.Collections.Generic.IEnumerable<mdPointF> points)
        {
            return points.Select(p => new PointF(p.X, p.Y));
        }
    }
}
