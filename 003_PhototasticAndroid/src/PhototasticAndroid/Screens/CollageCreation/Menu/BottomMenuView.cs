/*
 * Builds the list-style bottom menu for a menu model. It inflates the submenu layout, fills a
 * horizontal RecyclerView from the model's buttons and wires the layout's menu icon to the close
 * callback given to the constructor. The instance works as a view factory, and its fields refer to
 * the last view GetView produced.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Phototastic.Common.Android.Animation;
using PhototasticAndroid.Environment;
using PhototasticAndroid.Screens.CollageCreation.Menu.Adapter;
using PhototasticAndroid.Screens.CollageCreation.Menu.MenuButton;
using Galdaria.Common.Platform.Extensions;
using View = Android.Views.View;

namespace PhototasticAndroid.Screens.CollageCreation.Menu
{
    public class BottomMenuView : global::Android.Views.View {
        private RecyclerView _recyclerView;
        
        private readonly Action _action;

        private bool _isMenuExpanded=false;

        private RelativeLayout _backgroundView;

        private bool _defaultOpenFirstItem;

        protected BottomMenuView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            
        }

        public BottomMenuView(Context context) : base(context) { }

        public BottomMenuView(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }


        public BottomMenuView(Context context, IAttributeSet attrs, int defStyleAttr) : base(
            context, attrs, defStyleAttr, 0) { }

        /// <summary>
        /// Takes the close callback that CloseMenu_Click runs; the base view is created with the
        /// application context.
        /// </summary>
        public BottomMenuView(Action action) : this(Android.App.Application.Context) {

            _action = action;
        }

        public View GetView(MenuButtonsModel vm) {
            LayoutInflater mInflater = (LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService);
            var view = mInflater.Inflate(Resource.Layout.SubmenuLayout, null, attachToRoot: true);

            view.SetViewGroup_MatchParent_WrapContent_Size();

            _recyclerView = view.FindViewById<RecyclerView>(Resource.Id.submenu_recycler_view);
            // The text-selected menu does not open its first item by default, while every other
            // model does.
            _defaultOpenFirstItem = !(vm is BottomView.TextSelectedMenu);
            var adapter = new MenuItemAdapter(vm.MenuButtons, _recyclerView, OnClick,_defaultOpenFirstItem);

            var layoutManager = new SmoothScrollToPositionLinearLayoutManager(Context, (int)Android.Widget.Orientation.Horizontal, false);

            _recyclerView.SetLayoutManager(layoutManager);
            _recyclerView.SetAdapter(adapter);

            var menuIcon = view.FindViewById<LinearLayout>(Resource.Id.menu_icon_layout);
            // Removing the handler before adding it keeps a single subscription even if GetView
            // runs twice on this instance.
            menuIcon.Click-= CloseMenu_Click;
            menuIcon.Click += CloseMenu_Click;

            _backgroundView = view.FindViewById<RelativeLayout>(Resource.Id.bottom_menu_background);
            return view;
        }

        /// <summary>
        /// Runs from the adapter's item click. Only the first click darkens the menu background and
        /// marks the menu expanded, so later clicks change nothing.
        /// </summary>
        private void OnClick() {
            if (!_isMenuExpanded) {
                _backgroundView.SetBackgroundColor(AndroidHelper.GetColor(Resource.Color.primaryDarkColor));

                _isMenuExpanded = !_isMenuExpanded;
            }
        }

        private void CloseMenu_Click(object sender, EventArgs e) {
            _action();
        }
    }
}
