/*
 * Selects the boolean operation applied to polygons: intersection, union, difference or
 * exclusive-or.
 */
namespace Galdaria.Common.Portable.Clipper
{
    public enum ClipType { ctIntersection, ctUnion, ctDifference, ctXor };
}
