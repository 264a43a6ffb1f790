/*
 * Corner styles used when offsetting paths: square, round or mitered joins.
 */
namespace Galdaria.Common.Portable.Clipper
{
    public enum JoinType { jtSquare, jtRound, jtMiter };
}
