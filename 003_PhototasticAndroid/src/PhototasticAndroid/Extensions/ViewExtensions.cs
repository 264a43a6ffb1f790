/*
 * Extension helpers for Android views: a click animation that defers an action until it ends,
 * removal of click handlers, and toggles that map a boolean to visibility, opacity, typeface style
 * or one of two background drawables.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using Android.Graphics;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Java.Util;
using PhototasticAndroid.CustomViews;
using PhototasticAndroid.Environment;

namespace PhototasticAndroid.Extensions
{
    public static class ViewExtensions
    {
        public static void ExcuteAfterClickAnimation(this View view, Action a)
        {
            // The action runs from the AnimationEnd event, so it waits for the whole animation to
            // finish; a null action is skipped.
            var clickAnimation = AnimationUtils.LoadAnimation(AppEnvironment.Context, Resource.Animation.anim_image_button_click);
            clickAnimation.AnimationEnd += (o, args) => { a?.Invoke(); };
            view.StartAnimation(clickAnimation);
        }

        public static void RemoveClickEvent(this View view)
        {
            // Reflection looks up a static non-public "EventClick" field and a non-public instance
            // "Events" property on the view's runtime type; when a lookup yields null, the
            // null-conditional calls skip that step, and SetOnClickListener(null) runs in every
            // case.
            var f1 = typeof(ResourceBundle.Control).GetField("EventClick", BindingFlags.Static | BindingFlags.NonPublic);
            var clickValue = f1?.GetValue(view);
            var f2 = ((object)view).GetType().GetProperty("Events", BindingFlags.NonPublic | BindingFlags.Instance);
            var propInfo = (EventHandlerList)f2?.GetValue(view, null);
            propInfo?.RemoveHandler(clickValue, propInfo[clickValue]);
            view.SetOnClickListener(null);
        }

        public static void ShowProgress(this LoadingProgressDialogAnimation progress, bool showProgress)
        {
            if (showProgress)
            {
                progress.Show();
            }
            else
            {
                progress.Dismiss();
            }
        }

        public static void SetVisibility(this View view, bool show)
        {
            // Gone rather than Invisible, so a hidden view also gives up its layout space.
            view.Visibility = show ? ViewStates.Visible : ViewStates.Gone;
        }

        /// <summary>
        /// This and the other selection helpers swap between a pair of drawables, using the first
        /// one when the flag is true.
        /// </summary>
        public static void SetSelectedRounded(this View view, bool selected)
        {
            view.SetBackgroundResource(selected ? Resource.Drawable.color_selection_rounded_stroke : Resource.Drawable.color_no_selection_rounded_stroke);
        }

        public static void SetSelectedSquare(this View view, bool selected)
        {
            view.SetBackgroundResource(selected ? Resource.Drawable.color_selection_stroke : Resource.Drawable.color_no_selection_stroke);
        }

        public static void SetSelectedForAspectRatio(this View view, bool selected) 
        {
            view.SetBackgroundResource(selected ? Resource.Drawable.radius_stroke : Resource.Drawable.radius_stroke_inactive);
        }

        public static void ToggleAlpha(this View view, bool isSelected)
        {
            // Unselected views are drawn at half opacity, 0.5 against 1.
            view.Alpha = isSelected ? 1f : 0.5f;
        }

        public static void HighlightSelectedText(this TextView view, bool highlightText)
        {
            if (highlightText)
            {
                view.Alpha = 1f;
                // A null typeface keeps the current font family and changes only the style; both
                // branches set alpha and style together so the view reflects the flag either way.
                view.SetTypeface(null, TypefaceStyle.Bold);
                return;
            }

            view.Alpha = 0.5f;
            view.SetTypeface(null, TypefaceStyle.Normal);
        }

        public static void AddRemoveColorAssetBorder(this View view, bool showBorder)
        {
            view.SetBackgroundResource(showBorder ? Resource.Drawable.color_asset_selection_border : Resource.Drawable.color_asset_no_selection_border);
        }

        public static void UpdateFontItemStyle(this View view, bool isItemSelected)
        {
            view.SetBackgroundResource(isItemSelected ? Resource.Drawable.font_selection_stroke : Resource.Drawable.font_no_selection_stroke);
        }
    }
}
