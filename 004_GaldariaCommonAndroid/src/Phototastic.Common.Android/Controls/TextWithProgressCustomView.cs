/*
 * Builds one horizontal row of a caption TextView and a 0..100 SeekBar. Both constructors run
 * Init, which reads the caption from the layout attributes. Progress reads and writes the seek bar
 * directly, and SeekBar_ProgressChanged passes only changes flagged as made by the user to the
 * OnProgressChanged callback.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Phototastic.Common.Android.Controls
{
    /// <summary>
    /// A caption and a seek bar (0..100) in one row. Only changes made by the user are reported through
    /// <see cref="OnProgressChanged"/>; setting <see cref="Progress"/> from code reports nothing.
    /// In a layout the caption is taken from android:text.
    /// </summary>
    public class TextWithProgressCustomView : LinearLayout
    {
        /// <summary>
        /// The namespace under which the android:text attribute is looked up in the layout
        /// attributes.
        /// </summary>
        private const string AndroidXmlNamespace = "http://schemas.android.com/apk/res/android";

        private SeekBar _seekBar;

        public TextView TextView { get; private set; }

        public Action<int> OnProgressChanged { get; set; }

        public int Progress
        {
            get => _seekBar.Progress;
            set => _seekBar.Progress = value;
        }

        public TextWithProgressCustomView(Context context) : base(context)
        {
            Init(context, null);
        }

        public TextWithProgressCustomView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(context, attrs);
        }

        private void Init(Context context, IAttributeSet attrs)
        {
            Orientation = Orientation.Horizontal;
            SetGravity(GravityFlags.CenterVertical);

            TextView = new TextView(context) { Text = GetCaption(context, attrs) };
            AddView(TextView, new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent));

            _seekBar = new SeekBar(context) { Max = 100 };
            _seekBar.ProgressChanged += SeekBar_ProgressChanged;
            // A width of 0 with weight 1 makes the seek bar take all the row's width left over
            // after the caption.
            AddView(_seekBar, new LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 1f));
        }

        private static string GetCaption(Context context, IAttributeSet attrs)
        {
            if (attrs == null)
                return null;

            // A resource reference such as @string/name yields its id, while a literal string
            // yields 0 and the raw attribute value is used instead; with no text attribute at all
            // the caption is null.
            var captionId = attrs.GetAttributeResourceValue(AndroidXmlNamespace, "text", 0);
            return captionId != 0 ? context.GetString(captionId) : attrs.GetAttributeValue(AndroidXmlNamespace, "text");
        }

        private void SeekBar_ProgressChanged(object sender, SeekBar.ProgressChangedEventArgs e)
        {
            // FromUser is false when Progress is set from code, so such changes call nothing.
            if (e.FromUser)
                OnProgressChanged?.Invoke(e.Progress);
        }

        public void SetEnableState(bool isEnabled)
        {
            Enabled = isEnabled;
            _seekBar.Enabled = isEnabled;
            // A disabled row is drawn at half opacity.
            Alpha = isEnabled ? 1f : 0.5f;
        }
    }
}
