using Galdaria.Common.Portable.Geometry;

namespace Galdaria.Common.Platform.Gestures
{
    /// <summary>
    /// Defines an object that is manipulatable.
    /// </summary>
    public interface IManipulatable
    {
        /// <summary>
        /// Calculates if a given point is inside of the object.
        /// </summary>
        /// <param name="point">The given point.</param>
        /// <returns>True if the point is inside of the object, false if it is outside.</returns>
        bool HitTest(PointF point);
    }
}
