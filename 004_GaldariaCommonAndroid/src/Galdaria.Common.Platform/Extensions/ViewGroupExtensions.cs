/*
 * Helpers for a ViewGroup's children: a snapshot list of them in index order, and a touch delegate
 * that sends any touch inside the parent's bounds to one child.
 */
using System.Collections.Generic;
using Android.Views;
using static System.Math;
using Android.Graphics;

namespace Galdaria.Common.Platform.Extensions
{
    public static class ViewGroupExtensions
    {
        public static List<View> GetChildren(this ViewGroup f)
        {
            var children = new List<View>();
            for (int i = 0; i < f.ChildCount; i++)
            {
                children.Add(f.GetChildAt(i));
            }
            return children;
        }

        public static void ExpandChildViewTouchArea(this ViewGroup parentView, View childView)
        {
            
            // The work is posted to the parent's queue so the hit rects are read after layout; the
            // child's rect is then replaced by the parent's full size at origin 0,0.
            parentView?.Post(delegate {
                Rect parentRect = new Rect();
                Rect childRect = new Rect();
                parentView.GetHitRect(parentRect);
                childView.GetHitRect(childRect);
                childRect.Left = 0;
                childRect.Top = 0;
                childRect.Right = parentRect.Width();
                childRect.Bottom = parentRect.Height();
                parentView.TouchDelegate = new TouchDelegate(childRect, childView);
            });
        }
    }
}
