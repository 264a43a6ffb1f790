/*
 * View holder for one entry of the horizontal menu list; it caches the caption and icon views and
 * reports clicks as the item's position. SetImage and SetAlpha restyle the entry for its button
 * and its selection state.
 */
using System;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using PhototasticAndroid.Screens.CollageCreation.Menu.MenuButton;

namespace PhototasticAndroid.Screens.CollageCreation.Menu
{
    public class MenuItemHolder : RecyclerView.ViewHolder

    {
        public TextView Caption { get; private set; }
        public global::Android.Views.View Item { get; private set; }

        public ImageView MenuIcon { get; private set; }

        public MenuItemHolder(global::Android.Views.View itemView, Action<int> action) : base(itemView) {
            Item = itemView;
            itemView.Click -= (sender, args) => action(LayoutPosition);
            // LayoutPosition is read when the click happens, so the callback gets the item's
            // current position even after the list has shifted.
            itemView.Click += (sender, args) => action(LayoutPosition);

            Caption = itemView.FindViewById<TextView>(Resource.Id.select_template_caption);
            MenuIcon = itemView.FindViewById<ImageView>(Resource.Id.select_template_image);
        }

        public void SetImage(MenuButtonPresenter menuButtonPresenter) {
                      
            // A null presenter hides the icon entirely; otherwise the icon is made visible and the
            // presenter fills it.
            MenuIcon.Visibility = menuButtonPresenter == null ? global::Android.Views.ViewStates.Gone : global::Android.Views.ViewStates.Visible;
            if (menuButtonPresenter == null)
                return;

            menuButtonPresenter.SetImage(MenuIcon);
        }

        public void SetAlpha(bool isSelectedItem) {
            // Selected entries are fully opaque and bold, and the others are at half opacity with
            // normal weight.
            var alpha = isSelectedItem ? 1.0f : 0.5f;
            Caption.Alpha = alpha;
            MenuIcon.Alpha = alpha;

            Caption.SetTypeface(null,isSelectedItem?Android.Graphics.TypefaceStyle.Bold : Android.Graphics.TypefaceStyle.Normal);
        }
    }
}
