/*
 * Refreshes rotation, optionally animated over the given milliseconds; the default is zero.
 */
namespace Phototastic.Common.Controls
{
    public interface IRotateableControl
    {
        void UpdateRotation(int animationTimeInMillis = 0);
    }
}
