/*
 * A shorter set of end styles: closed, butt, square or round.
 */
namespace Galdaria.Common.Portable.Clipper
{
    public enum EndType_ { etClosed, etButt, etSquare, etRound };
}
