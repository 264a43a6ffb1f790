/*
 * Refreshes size, animated over optional milliseconds; the default is zero.
 */
namespace Phototastic.Common.Controls
{
    public interface ISizedControl
    {
        void UpdateSize(int animationTimeInMillis = 0);
    }

}
