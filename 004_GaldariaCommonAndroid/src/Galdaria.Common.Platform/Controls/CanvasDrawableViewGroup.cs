using Android.Content;

namespace Galdaria.Common.Platform.Controls
{
    /// <summary>
    /// A view group whose background an <see cref="ICanvasDrawer"/> paints (see <see cref="CanvasDrawableLinearViewGroup"/>);
    /// its children are stacked as in a vertical linear layout.
    /// </summary>
    public abstract class CanvasDrawableViewGroup : CanvasDrawableLinearViewGroup
    {
        protected CanvasDrawableViewGroup(Context context) : base(context)
        {
        }
    }
}
