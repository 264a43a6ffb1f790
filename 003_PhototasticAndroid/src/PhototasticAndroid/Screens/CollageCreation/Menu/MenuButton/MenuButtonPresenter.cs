using Android.Widget;

namespace PhototasticAndroid.Screens.CollageCreation.Menu.MenuButton
{
    /// <summary>
    /// Puts a menu button's icon into the button's image view.
    /// </summary>
    public abstract class MenuButtonPresenter
    {
        public abstract void SetImage(ImageView imageView);
    }
}
