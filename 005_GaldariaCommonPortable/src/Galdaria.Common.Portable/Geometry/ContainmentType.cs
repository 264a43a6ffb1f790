namespace Galdaria.Common.Portable.Geometry
{
    /// <summary>
    /// The containment type between bounding volumes.
    /// </summary>
    public enum ContainmentType
    {
        /// <summary>
        /// There is no overlap between the two volumes
        /// </summary>
        Disjoint,
        /// <summary>
        /// One volume is entirely enclosed within another
        /// </summary>
        Contains,
        /// <summary>
        /// Parts of the two volumes touch or overlap
        /// </summary>
        Intersects
    }
}
