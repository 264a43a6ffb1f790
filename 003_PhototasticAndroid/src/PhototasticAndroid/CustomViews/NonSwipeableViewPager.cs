/*
 * Disables swiping by overriding both touch hooks to return false, so a drag never moves the pager
 * and touches still reach its pages' own views.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using AndroidX.ViewPager.Widget;

namespace PhototasticAndroid.CustomViews
{
    /// <summary>A ViewPager that the user can't swipe: its pages change only through CurrentItem / SetCurrentItem (the tab bar).</summary>
    public class NonSwipeableViewPager : ViewPager
    {
        public NonSwipeableViewPager(Context context) : base(context)
        {
        }

        /// <summary>
        /// Used when the pager is inflated from an XML layout.
        /// </summary>
        public NonSwipeableViewPager(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected NonSwipeableViewPager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            // Never intercepting leaves each touch with the child view under it.
            return false;
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            // Not consuming the touch passes it back up to the parent, so the pager never starts a
            // page drag.
            return false;
        }
    }
}
