namespace Galdaria.Common.Platform.Gestures
{
    /// <summary>
    /// Defines the direction of a swipe.
    /// </summary>
    public enum SwipeDirection
    {
        /// <summary>
        /// Swipe to the right.
        /// </summary>
        LeftToRight = 0,

        /// <summary>
        /// Swipe to the bottom.
        /// </summary>
        TopToBottom = 1,

        /// <summary>
        /// Swipe to the left.
        /// </summary>
        RightToLeft = 2,

        /// <summary>
        /// Swipe to the top.
        /// </summary>
        BottomToTop = 3
    }
}
