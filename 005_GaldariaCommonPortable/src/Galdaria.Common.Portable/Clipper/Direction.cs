/*
 * Horizontal direction used internally when processing edges: right-to-left or left-to-right.
 */
namespace Galdaria.Common.Portable.Clipper
{
    internal enum Direction { dRightToLeft, dLeftToRight };
}
