/*
 * Internal marker telling whether an edge lies on the left or the right side.
 */
namespace Galdaria.Common.Portable.Clipper
{
    internal enum EdgeSide { esLeft, esRight };
}
