namespace Galdaria.Common.Portable.Geometry
{
    /// <summary>
    /// Describes the angle type, used when constructing a quaternion.
    /// </summary>
    public enum AngleType
    {
        /// <summary>
        /// Angle is measured in revolution, ie, 1.0 is 360 degree.
        /// </summary>
        Revolution,
        /// <summary>
        /// Angle is measured in degrees, ie, 1.0 is 1/360 degree.
        /// </summary>
        Degree,
        /// <summary>
        /// Angle is measured in radians, ie, 1.0 is 1/2*pi degree.
        /// </summary>
        Radian,
        /// <summary>
        /// Angle is measured in gradians, ie, 1.0 is 1/400 degree.
        /// </summary>
        Gradian
    }
}
