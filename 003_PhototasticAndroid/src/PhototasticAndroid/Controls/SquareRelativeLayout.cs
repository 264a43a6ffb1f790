/*
 * Rewrites the measure specs through SquareLayoutBasedOnHeight.FollowHeight with the Aspect ratio
 * before the normal RelativeLayout measure runs, so the layout's size is bound to that ratio;
 * setting Aspect asks for a new layout.
 */
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Galdaria.Common.Platform.Controls;

namespace PhototasticAndroid.Controls
{
    /// <summary>A RelativeLayout whose width follows its height (width = height * Aspect; a square by default).</summary>
    public class SquareRelativeLayout : RelativeLayout
    {
        private float _aspect = 1f;

        /// <summary>Width divided by height.</summary>
        public float Aspect
        {
            get => _aspect;
            set
            {
                _aspect = value;
                // Without this request the new ratio would only show at the next layout that
                // something else triggers.
                RequestLayout();
            }
        }

        /// <summary>
        /// With no context given, the application context is used, not an activity's.
        /// </summary>
        public SquareRelativeLayout() : this(Application.Context)
        {
        }

        public SquareRelativeLayout(Context context) : base(context)
        {
        }

        public SquareRelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// Used by the Xamarin runtime when it wraps an existing Java instance.
        /// </summary>
        protected SquareRelativeLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // Both specs are passed by reference, so base.OnMeasure measures with whatever
            // FollowHeight leaves in them; calling the base first would ignore the aspect.
            SquareLayoutBasedOnHeight.FollowHeight(ref widthMeasureSpec, ref heightMeasureSpec, Aspect);
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
        }
    }
}
