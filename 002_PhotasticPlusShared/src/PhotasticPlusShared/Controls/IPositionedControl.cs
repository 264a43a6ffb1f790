using Galdaria.Common.Portable.Animations;

namespace Phototastic.Common.Controls
{
    public interface IPositionedControl
    {
        void UpdatePosition(int animationTimeInMillis);
    }
}
