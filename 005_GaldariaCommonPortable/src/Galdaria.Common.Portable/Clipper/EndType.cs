/*
 * End styles for path offsetting: closed polygons, closed lines, or butt, square and round open
 * ends.
 */
namespace Galdaria.Common.Portable.Clipper
{
    public enum EndType {
        etClosedPolygon, 
        etClosedLine, 
        etOpenButt, 
        etOpenSquare, 
        etOpenRound 
    }
}
