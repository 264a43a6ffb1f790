namespace Galdaria.Common.Portable.Geometry
{
    /// <summary>
    /// The intersection type of the plane and the bounding volume.
    /// </summary>
    public enum PlaneIntersectionType
    {
        /// <summary>
        /// There is no intersection, the bounding volume is in the back of the plane.
        /// </summary>
        Back,
        /// <summary>
        /// There is no intersection, the bounding volume is in the front of the plane.
        /// </summary>
        Front,
        /// <summary>
        /// The plane is intersected.
        /// </summary>
        Intersecting
    }                
}
