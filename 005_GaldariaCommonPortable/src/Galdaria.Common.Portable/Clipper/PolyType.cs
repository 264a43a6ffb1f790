/*
 * Marks whether a polygon is added as a subject operand or as a clip operand.
 */
namespace Galdaria.Common.Portable.Clipper
{
    public enum PolyType { ptSubject, ptClip };
}
