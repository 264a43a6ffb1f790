/*
 * Shows a menu button icon from a drawable resource; the id given at construction is set on the
 * image view each time SetImage is called.
 */
using Android.Widget;

namespace PhototasticAndroid.Screens.CollageCreation.Menu.MenuButton
{
    /// <summary>
    /// A menu button icon from a drawable resource.
    /// </summary>
    public class MenuButtonFromDrawableResourcePresenter : MenuButtonPresenter
    {
        private readonly int _drawableResourceId;

        public MenuButtonFromDrawableResourcePresenter(int drawableResourceId)
        {
            _drawableResourceId = drawableResourceId;
        }

        public override void SetImage(ImageView imageView)
        {
            imageView.SetImageResource(_drawableResourceId);
        }
    }
}
