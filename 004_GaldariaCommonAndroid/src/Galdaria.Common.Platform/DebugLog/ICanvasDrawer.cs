/*
 * Contract for objects that paint onto a canvas on behalf of a given view.
 */
using Android.Graphics;
using Android.Views;

namespace Galdaria.Common.Platform.Controls
{
    public interface ICanvasDrawer
    {
        void OnDraw(Canvas canvas, View view);
    }
}
