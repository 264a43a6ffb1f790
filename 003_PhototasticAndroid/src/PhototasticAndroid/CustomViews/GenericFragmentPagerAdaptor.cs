using System;
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;
using Java.Lang;

namespace PhototasticAndroid.CustomViews
{
    /// <summary>
    /// Pager adapter whose pages are plain views: each page is made by its factory (with the arguments a fragment's
    /// OnCreateView gets) when the pager first shows it, and carries a title for the tab.
    /// </summary>
    public class GenericFragmentPagerAdaptor : PagerAdapter
    {
        private readonly List<Func<LayoutInflater, ViewGroup, Bundle, View>> _viewFactories = new List<Func<LayoutInflater, ViewGroup, Bundle, View>>();
        private readonly List<string> _titles = new List<string>();

        // the pages are views, not fragments: the activity's fragment manager is taken as the caller hands it, and not needed
        public GenericFragmentPagerAdaptor(FragmentManager fragmentManager)
        {
        }

        public override int Count => _viewFactories.Count;

        public void AddFragmentView(Func<LayoutInflater, ViewGroup, Bundle, View> createView, string title)
        {
            _viewFactories.Add(createView);
            _titles.Add(title);
            NotifyDataSetChanged();
        }

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            var view = _viewFactories[position](LayoutInflater.From(container.Context), container, null);
            container.AddView(view);
            return view;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            container.RemoveView((View)@object);
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object @object)
        {
            return view == @object;
        }

        public override ICharSequence GetPageTitleFormatted(int position)
        {
            return new Java.Lang.String(_titles[position]);
        }
    }
}
