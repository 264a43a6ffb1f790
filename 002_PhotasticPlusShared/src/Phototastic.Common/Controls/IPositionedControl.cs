/*
 * Refreshes position; the animation time in milliseconds defaults to zero.
 */
namespace Phototastic.Common.Controls
{
    public interface IPositionedControl
    {
        void UpdatePosition(int animationTimeInMillis = 0);
    }
}
