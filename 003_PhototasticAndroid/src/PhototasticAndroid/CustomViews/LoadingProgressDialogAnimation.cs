/*
 * Builds a title-less, non-cancelable Dialog on the activity from a spinner image and optional
 * text, starts the spinner's animation after showing it, and removes it on Dismiss. One instance
 * holds at most one dialog at a time. LoadingText is static, so its value applies to the next Show
 * of every instance.
 */
using Android.App;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;

namespace PhototasticAndroid.CustomViews
{
    /// <summary>
    /// A modal loading dialog over an activity: an animated spinner drawable and, while set, the LoadingText.
    /// </summary>
    public class LoadingProgressDialogAnimation
    {
        private readonly Activity _activity;
        private readonly int _spinnerDrawableId;
        private Dialog _dialog;

        /// <summary>Text shown under the spinner by the dialogs shown while it is set (e.g. "Saving...").</summary>
        public static string LoadingText { get; set; }

        public LoadingProgressDialogAnimation(Activity activity) : this(activity, Resource.Drawable.anim_loading_spinner)
        {
        }

        public LoadingProgressDialogAnimation(Activity activity, int spinnerDrawableId)
        {
            _activity = activity;
            _spinnerDrawableId = spinnerDrawableId;
        }

        public void Show()
        {
            // A second Show while a dialog is up does nothing, and nothing is shown over an
            // activity that is finishing.
            if (_dialog != null || _activity.IsFinishing)
                return;

            var spinner = new ImageView(_activity);
            spinner.SetImageResource(_spinnerDrawableId);

            var content = new LinearLayout(_activity) { Orientation = Orientation.Vertical };
            content.SetGravity(GravityFlags.Center);
            content.AddView(spinner);
            // Null or empty text shows the spinner alone.
            if (!string.IsNullOrEmpty(LoadingText))
            {
                content.AddView(new TextView(_activity) { Text = LoadingText, Gravity = GravityFlags.Center });
            }

            _dialog = new Dialog(_activity);
            _dialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
            _dialog.SetContentView(content);
            // The back key and outside taps do not close it; only Dismiss does.
            _dialog.SetCancelable(false);
            _dialog.Show();

            // An animation-list drawable runs its own frames; any other drawable is spun instead.
            if (spinner.Drawable is AnimationDrawable frames)
            {
                frames.Start();
            }
            else
            {
                // One full turn per second around the image's centre (pivot at half its width and
                // height), repeated until the dialog goes away.
                spinner.StartAnimation(new RotateAnimation(0, 360, Dimension.RelativeToSelf, 0.5f, Dimension.RelativeToSelf, 0.5f)
                {
                    Duration = 1000,
                    RepeatCount = Animation.Infinite
                });
            }
        }

        public void Dismiss()
        {
            _dialog?.Dismiss();
            // Cleared so that a later Show builds a fresh dialog; Dismiss with no dialog up does
            // nothing.
            _dialog = null;
        }
    }
}
