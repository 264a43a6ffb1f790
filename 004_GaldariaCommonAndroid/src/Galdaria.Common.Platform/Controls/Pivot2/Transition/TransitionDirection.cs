/*
 * Directions for screen transitions. The last five names are aliases that share the values of
 * earlier members, so an alias and its target compare equal.
 */
namespace Galdaria.Common.Platform.Controls.Transition
{
    public enum TransitionDirection
    {
        None,
        LeftIn,
        RightIn,
        BottomIn,
        TopIn,

        LeftOut,
        RightOut,
        BottomOut,
        TopOut,

        DownIn = BottomIn,
        Left = LeftOut,
        Right = RightOut,
        Up = TopOut,
        Down = BottomOut
    }
}
