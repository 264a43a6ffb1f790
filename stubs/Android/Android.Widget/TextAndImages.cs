// Stand-in for Android.Widget.TextView, EditText, Button, ImageView, ImageButton, CompoundButton
// (Switch, CheckBox), ProgressBar, SeekBar, RatingBar (Mono.Android) and Android.Text's input types
// and text-change events: text is measured, wrapped and drawn with SkiaSharp; images are drawn
// scaled by their ScaleType.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using SkiaSharp;

namespace Android.Text
{
	[Flags]
	public enum InputTypes
	{
		Null = 0, ClassText = 1, ClassNumber = 2, ClassPhone = 3, ClassDatetime = 4,
		TextFlagCapSentences = 16384, TextFlagMultiLine = 131072, TextFlagNoSuggestions = 524288,
		TextVariationEmailAddress = 32, TextVariationPassword = 128, TextVariationUri = 16, NumberFlagDecimal = 8192,
	}

	public class TextChangedEventArgs : EventArgs
	{
		public TextChangedEventArgs(string text, int start, int before, int after) { Text = text; Start = start; BeforeCount = before; AfterCount = after; }
		public string Text { get; }
		public int Start { get; }
		public int BeforeCount { get; }
		public int AfterCount { get; }
	}

	public class AfterTextChangedEventArgs : EventArgs
	{
		public AfterTextChangedEventArgs(string editable) { Editable = editable; }
		public string Editable { get; }
	}

	public enum TextUtilsTruncateAt { End = 3, Marquee = 4, Middle = 2, Start = 1 }
}

namespace Android.Widget
{
	public class TextView : View
	{
		string _text = "";
		readonly SKPaint _paint = new SKPaint { IsAntialias = true, Color = new SKColor(0xDE000000) };
		Typeface _typeface;
		int _maxLines = int.MaxValue;

		public TextView(Context context) : this(context, null) { }
		public TextView(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
		public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }
		public TextView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
		{
			_paint.TextSize = 14 * Resources.DisplayMetrics.ScaledDensity;
			if (!(attrs is LayoutAttributes a)) return;
			if (a.Get("text") is string t) _text = Resources.UnescapeString(Resources.ResolveValue(t) ?? t);
			if (a.Get("hint") is string h) Hint = Resources.UnescapeString(Resources.ResolveValue(h) ?? h);
			if (a.Resolved("textColor") is string c) _paint.Color = new SKColor((uint)Color.ParseColor(c).ToArgb());
			if (a.Get("textSize") is string s) _paint.TextSize = a.Dim(s);
			if (a.Get("gravity") is string g) Gravity = GravityParser.Parse(g);
			if (a.Get("textStyle") is string st) SetTypeface(null, st.Contains("bold") ? (st.Contains("italic") ? TypefaceStyle.BoldItalic : TypefaceStyle.Bold) : st.Contains("italic") ? TypefaceStyle.Italic : TypefaceStyle.Normal);
			if (a.Get("maxLines") is string ml) _maxLines = int.Parse(ml);
			if (a.Get("singleLine") == "true" || a.Get("lines") == "1") _maxLines = 1;
			if (a.Get("textAllCaps") == "true") AllCaps = true;
		}

		protected TextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { _paint.TextSize = 42; }

		public bool AllCaps { get; set; }
		public string Hint { get; set; }
		public GravityFlags Gravity { get; set; } = GravityFlags.Top | GravityFlags.Left;
		public InputTypes InputType { get; set; }
		public float TextSize => _paint.TextSize;
		public Color CurrentTextColor => new Color(unchecked((int)(uint)_paint.Color));
		public Typeface Typeface => _typeface;

		public event EventHandler<TextChangedEventArgs> TextChanged;
		public event EventHandler<TextChangedEventArgs> BeforeTextChanged;
		public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;

		/// <summary>The shown text; changing it raises the text-change events (as a TextWatcher sees them).</summary>
		public virtual string Text
		{
			get => _text;
			set
			{
				var old = _text;
				var text = value ?? "";
				// Assigning the same text returns here with no events, unlike Android, whose
				// setText notifies text watchers even when the new text equals the old.
				if (old == text) return;
				BeforeTextChanged?.Invoke(this, new TextChangedEventArgs(old, 0, old.Length, text.Length));
				_text = text;
				TextChanged?.Invoke(this, new TextChangedEventArgs(text, 0, old.Length, text.Length));
				AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(text));
				RequestLayout();
			}
		}

		public string TextFormatted => _text;
		public void SetText(string text, BufferType type) => Text = text;
		public void SetText(int resid) => Text = Resources.GetString(resid);
		/// <summary>
		/// Append replaces the whole text, so watchers see start 0 and the full old and new
		/// lengths, unlike Android, where appending to the editable text reports only the inserted
		/// range at the old end.
		/// </summary>
		public void Append(string text) => Text = _text + text;
		public int Length() => _text.Length;

		public void SetTextColor(Color color) { _paint.Color = new SKColor(unchecked((uint)color.ToArgb())); Invalidate(); }
		/// <summary>
		/// Only the default color is kept, so the text color no longer follows pressed, disabled or
		/// other states as it does with a ColorStateList in Android.
		/// </summary>
		public void SetTextColor(ColorStateList colors) { if (colors != null) SetTextColor(new Color(colors.DefaultColor)); }
		public void SetTextSize(ComplexUnitType unit, float size) { _paint.TextSize = TypedValue.ApplyDimension(unit, size, Resources.DisplayMetrics); RequestLayout(); }
		public void SetTextSize(float size) => SetTextSize(ComplexUnitType.Sp, size);
		public void SetTypeface(Typeface tf) { _typeface = tf; _paint.Typeface = tf?.SKTypeface; RequestLayout(); }
		public void SetTypeface(Typeface tf, TypefaceStyle style) => SetTypeface(tf == null && style == TypefaceStyle.Normal ? null : Typeface.Create(tf, style));
		public void SetSingleLine(bool singleLine) { _maxLines = singleLine ? 1 : int.MaxValue; RequestLayout(); }
		public void SetSingleLine() => SetSingleLine(true);
		public void SetMaxLines(int maxLines) { _maxLines = maxLines; RequestLayout(); }
		public void SetLines(int lines) { _maxLines = lines; RequestLayout(); }
		public void SetRawInputType(InputTypes type) => InputType = type;
		public void SetGravity(GravityFlags gravity) => Gravity = gravity;
		public void SetAllCaps(bool allCaps) => AllCaps = allCaps;
		public TextUtilsTruncateAt Ellipsize { get; set; }
		public int LineCount => Lines(Math.Max(1, Width - PaddingLeft - PaddingRight)).Count;

		public enum BufferType { Normal = 0, Spannable = 1, Editable = 2 }

		string Shown => string.IsNullOrEmpty(_text) ? Hint ?? "" : AllCaps ? _text.ToUpperInvariant() : _text;

		/// <summary>The text broken into lines no wider than maxWidth (words first, then characters).</summary>
		List<string> Lines(float maxWidth)
		{
			var lines = new List<string>();
			foreach (var para in Shown.Replace("\r", "").Split('\n'))
			{
				var line = "";
				foreach (var word in para.Split(' '))
				{
					var candidate = line.Length == 0 ? word : line + " " + word;
					if (_paint.MeasureText(candidate) <= maxWidth || line.Length == 0 && _paint.MeasureText(word) <= maxWidth) { line = candidate; continue; }
					if (line.Length > 0) lines.Add(line);
					line = word;
					while (line.Length > 1 && _paint.MeasureText(line) > maxWidth)
					{
						int n = line.Length - 1;
						while (n > 1 && _paint.MeasureText(line.Substring(0, n)) > maxWidth) n--;
						lines.Add(line.Substring(0, n));
						line = line.Substring(n);
					}
				}
				lines.Add(line);
			}
			// Lines past the limit are dropped without an ellipsis whatever Ellipsize holds,
			// unlike Android, which marks the cut text with an ellipsis when Ellipsize is set.
			if (lines.Count > _maxLines) lines = lines.Take(_maxLines).ToList();
			return lines;
		}

		float LineHeight => _paint.FontSpacing;

		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			int pad = PaddingLeft + PaddingRight;
			var wMode = MeasureSpec.GetMode(widthMeasureSpec);
			float maxW = wMode == MeasureSpecMode.Unspecified ? float.MaxValue : Math.Max(1, MeasureSpec.GetSize(widthMeasureSpec) - pad);
			var lines = Lines(maxW);
			int textW = (int)Math.Ceiling(lines.Select(l => _paint.MeasureText(l)).DefaultIfEmpty(0).Max());
			int w = ResolveSize(Math.Max(textW + pad, SuggestedMinimumWidth), widthMeasureSpec);
			if (wMode != MeasureSpecMode.Exactly || w - pad < maxW) lines = Lines(Math.Max(1, w - pad));
			int textH = (int)Math.Ceiling(Math.Max(1, lines.Count) * LineHeight);
			int h = ResolveSize(Math.Max(textH + PaddingTop + PaddingBottom, SuggestedMinimumHeight), heightMeasureSpec);
			SetMeasuredDimension(w, h);
		}

		protected override void OnDraw(Canvas canvas)
		{
			int innerW = Width - PaddingLeft - PaddingRight, innerH = Height - PaddingTop - PaddingBottom;
			var lines = Lines(Math.Max(1, innerW));
			float totalH = lines.Count * LineHeight;
			var vg = Gravity & GravityFlags.VerticalGravityMask;
			var hg = Gravity & GravityFlags.HorizontalGravityMask;
			float y = PaddingTop + (vg == GravityFlags.CenterVertical ? (innerH - totalH) / 2 : vg == GravityFlags.Bottom ? innerH - totalH : 0);
			using (var paint = _paint.Clone())
			{
				if (string.IsNullOrEmpty(_text)) paint.Color = paint.Color.WithAlpha((byte)(paint.Color.Alpha / 2));
				if (!Enabled) paint.Color = paint.Color.WithAlpha((byte)(paint.Color.Alpha / 2));
				foreach (var line in lines)
				{
					float lw = paint.MeasureText(line);
					float x = PaddingLeft + (hg == GravityFlags.CenterHorizontal ? (innerW - lw) / 2 : hg == GravityFlags.Right ? innerW - lw : 0);
					canvas.SKCanvas.DrawText(line, x, y - paint.FontMetrics.Ascent, paint);
					y += LineHeight;
				}
			}
		}

		public override string ToString() => base.ToString() + " \"" + _text + "\"";
	}

	public class EditText : TextView
	{
		public EditText(Context context) : this(context, null) { }
		public EditText(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
		public EditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Focusable = true; Clickable = true; }
		protected EditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
		/// <summary>
		/// The index is stored without a range check and nothing is drawn for it, unlike Android,
		/// which throws IndexOutOfBoundsException for an index outside the text.
		/// </summary>
		public void SetSelection(int index) => SelectionStart = index;
		public int SelectionStart { get; private set; }
		public override bool OnTouchEvent(MotionEvent e) { if (e.ActionMasked == MotionEventActions.Up) RequestFocus(); return base.OnTouchEvent(e); }
	}

	public class Button : TextView
	{
		public Button(Context context) : this(context, null) { }
		public Button(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
		public Button(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
		{
			Clickable = true;
			Focusable = true;
			if (!(attrs is LayoutAttributes a) || a.Get("gravity") == null) Gravity = GravityFlags.Center;
			if (!(attrs is LayoutAttributes b) || b.Get("textAllCaps") != "false") AllCaps = true;
		}
		protected Button(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { Clickable = true; }
	}

	public class ImageView : View
	{
		Drawable _drawable;
		ColorFilter _colorFilter;
		int _imageAlpha = 255;

		public sealed class ScaleType : Java.Lang.Object
		{
			public static readonly ScaleType Matrix = new ScaleType("MATRIX");
			public static readonly ScaleType FitXy = new ScaleType("FIT_XY");
			public static readonly ScaleType FitStart = new ScaleType("FIT_START");
			public static readonly ScaleType FitCenter = new ScaleType("FIT_CENTER");
			public static readonly ScaleType FitEnd = new ScaleType("FIT_END");
			public static readonly ScaleType Center = new ScaleType("CENTER");
			public static readonly ScaleType CenterCrop = new ScaleType("CENTER_CROP");
			public static readonly ScaleType CenterInside = new ScaleType("CENTER_INSIDE");
			ScaleType(string name) { Name = name; }
			public string Name { get; }
			public override string ToString() => Name;

			internal static ScaleType Parse(string xml)
			{
				switch (xml)
				{
					case "matrix": return Matrix;
					case "fitXY": return FitXy;
					case "fitStart": return FitStart;
					case "fitEnd": return FitEnd;
					case "center": return Center;
					case "centerCrop": return CenterCrop;
					case "centerInside": return CenterInside;
					default: return FitCenter;
				}
			}
		}

		public ImageView(Context context) : this(context, null) { }
		public ImageView(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
		public ImageView(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }
		public ImageView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
		{
			if (!(attrs is LayoutAttributes a)) return;
			var src = a.Get("src") ?? a.Get("srcCompat");
			if (src != null) _drawable = Resources.DrawableFromValue(src);
			if (a.Get("scaleType") is string st) Scale = ScaleType.Parse(st);
			if (a.Get("adjustViewBounds") == "true") AdjustViewBounds = true;
			if (a.Resolved("tint") is string tint) SetColorFilter(Color.ParseColor(tint));
		}
		protected ImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public Drawable Drawable => _drawable;
		public ScaleType Scale { get; private set; } = ScaleType.FitCenter;
		public void SetScaleType(ScaleType scaleType) { Scale = scaleType; Invalidate(); }
		public bool AdjustViewBounds { get; set; }
		public void SetAdjustViewBounds(bool adjust) { AdjustViewBounds = adjust; RequestLayout(); }
		public Matrix ImageMatrix { get; set; } = new Matrix();
		public int ImageAlpha { get => _imageAlpha; set { _imageAlpha = value; Invalidate(); } }
		public void SetImageAlpha(int alpha) => ImageAlpha = alpha;
		/// <summary>The resource id last given to SetImageResource (0 otherwise).</summary>
		public int ImageResourceId { get; private set; }

		public virtual void SetImageDrawable(Drawable drawable)
		{
			if (_drawable is AndroidX.SwipeRefreshLayout.Widget.CircularProgressDrawable old && old != drawable) old.Owner = null;
			_drawable = drawable;
			if (drawable is AndroidX.SwipeRefreshLayout.Widget.CircularProgressDrawable cpd) cpd.Owner = this;
			ImageResourceId = 0;
			RequestLayout();
		}

		public virtual void SetImageBitmap(Bitmap bm) => SetImageDrawable(bm == null ? null : new BitmapDrawable(Resources, bm));
		public virtual void SetImageResource(int resId) { SetImageDrawable(resId == 0 ? null : Resources.GetDrawable(resId)); ImageResourceId = resId; }
		public void SetImageURI(Android.Net.Uri uri) => SetImageBitmap(BitmapFactory.DecodeFile(Android.Content.ContentResolver.PathOf(uri)));
		public void SetColorFilter(Color color) => SetColorFilter(color, PorterDuff.Mode.SrcAtop);
		public void SetColorFilter(Color color, PorterDuff.Mode mode) { _colorFilter = new PorterDuffColorFilter(color, mode); Invalidate(); }
		public void SetColorFilter(ColorFilter cf) { _colorFilter = cf; Invalidate(); }
		public void ClearColorFilter() { _colorFilter = null; Invalidate(); }
		public ColorFilter ColorFilter => _colorFilter;

		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			int dw = Math.Max(0, _drawable?.IntrinsicWidth ?? 0), dh = Math.Max(0, _drawable?.IntrinsicHeight ?? 0);
			int pw = PaddingLeft + PaddingRight, ph = PaddingTop + PaddingBottom;
			int w = ResolveSize(Math.Max(dw + pw, SuggestedMinimumWidth), widthMeasureSpec);
			int h = ResolveSize(Math.Max(dh + ph, SuggestedMinimumHeight), heightMeasureSpec);
			if (AdjustViewBounds && dw > 0 && dh > 0)
			{
				bool wFixed = MeasureSpec.GetMode(widthMeasureSpec) == MeasureSpecMode.Exactly;
				bool hFixed = MeasureSpec.GetMode(heightMeasureSpec) == MeasureSpecMode.Exactly;
				if (wFixed && !hFixed) h = ResolveSize((int)((w - pw) * (float)dh / dw) + ph, heightMeasureSpec);
				else if (hFixed && !wFixed) w = ResolveSize((int)((h - ph) * (float)dw / dh) + pw, widthMeasureSpec);
			}
			SetMeasuredDimension(w, h);
		}

		protected override void OnDraw(Canvas canvas)
		{
			if (_drawable == null) return;
			float vw = Width - PaddingLeft - PaddingRight, vh = Height - PaddingTop - PaddingBottom;
			float dw = _drawable.IntrinsicWidth, dh = _drawable.IntrinsicHeight;
			var sk = canvas.SKCanvas;
			int save = sk.Save();
			sk.ClipRect(new SKRect(PaddingLeft, PaddingTop, PaddingLeft + vw, PaddingTop + vh));
			sk.Translate(PaddingLeft, PaddingTop);
			if (dw <= 0 || dh <= 0 || Scale == ScaleType.FitXy) _drawable.SetBounds(0, 0, (int)vw, (int)vh);
			else if (Scale == ScaleType.Matrix)
			{
				var m = ImageMatrix.SKMatrix;
				sk.Concat(ref m);
				_drawable.SetBounds(0, 0, (int)dw, (int)dh);
			}
			else
			{
				float s;
				if (Scale == ScaleType.Center) s = 1;
				else if (Scale == ScaleType.CenterCrop) s = Math.Max(vw / dw, vh / dh);
				else if (Scale == ScaleType.CenterInside) s = Math.Min(1, Math.Min(vw / dw, vh / dh));
				else s = Math.Min(vw / dw, vh / dh);
				float w = dw * s, h = dh * s;
				float x = Scale == ScaleType.FitStart ? 0 : Scale == ScaleType.FitEnd ? vw - w : (vw - w) / 2;
				float y = Scale == ScaleType.FitStart ? 0 : Scale == ScaleType.FitEnd ? vh - h : (vh - h) / 2;
				_drawable.SetBounds((int)Math.Round(x), (int)Math.Round(y), (int)Math.Round(x + w), (int)Math.Round(y + h));
			}
			var oldFilter = _drawable.ColorFilter;
			int oldAlpha = _drawable.Alpha;
			if (_colorFilter != null) _drawable.SetColorFilter(_colorFilter);
			_drawable.Alpha = _imageAlpha;
			_drawable.Draw(canvas);
			_drawable.SetColorFilter(oldFilter);
			_drawable.Alpha = oldAlpha;
			sk.RestoreToCount(save);
		}
	}

	public class ImageButton : ImageView
	{
		public ImageButton(Context context) : this(context, null) { }
		public ImageButton(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
		public ImageButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Clickable = true; Focusable = true; }
		protected ImageButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { Clickable = true; }
	}

	public class CompoundButton : Button
	{
		bool _checked;
		public CompoundButton(Context context) : this(context, null) { }
		public CompoundButton(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
		public CompoundButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
		{
			AllCaps = false;
			Gravity = GravityFlags.CenterVertical | GravityFlags.Left;
			if (attrs is LayoutAttributes a && a.Get("checked") == "true") _checked = true;
		}

		public class CheckedChangeEventArgs : EventArgs
		{
			public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
			public bool IsChecked { get; }
		}

		public event EventHandler<CheckedChangeEventArgs> CheckedChange;

		public bool Checked
		{
			get => _checked;
			set
			{
				if (_checked == value) return;
				_checked = value;
				CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
				Invalidate();
			}
		}

		public void Toggle() => Checked = !Checked;
		public override bool PerformClick() { Toggle(); base.PerformClick(); return true; }

		protected override void OnDraw(Canvas canvas)
		{
			base.OnDraw(canvas);
			using (var p = new SKPaint { IsAntialias = true, Color = _checked ? new SKColor(0xFF2196F3) : new SKColor(0xFF9E9E9E) })
			{
				float r = Math.Min(Height, 24 * Resources.DisplayMetrics.Density) / 3;
				canvas.SKCanvas.DrawCircle(Width - PaddingRight - r, Height / 2f, r, p);
			}
		}
	}

	public class Switch : CompoundButton
	{
		public Switch(Context context) : this(context, null) { }
		public Switch(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class CheckBox : CompoundButton
	{
		public CheckBox(Context context) : this(context, null) { }
		public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class ProgressBar : View
	{
		int _progress, _max = 100;
		public ProgressBar(Context context) : this(context, null) { }
		public ProgressBar(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
		public ProgressBar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
		{
			if (!(attrs is LayoutAttributes a)) return;
			if (a.Get("max") is string m) _max = int.Parse(Resources.ResolveValue(m));
			if (a.Get("progress") is string p) _progress = int.Parse(Resources.ResolveValue(p));
			if (a.Get("indeterminate") == "true") Indeterminate = true;
		}

		/// <summary>
		/// Indeterminate is only stored and OnDraw always draws a determinate track, unlike
		/// Android, whose default ProgressBar style is an animated indeterminate spinner.
		/// </summary>
		public bool Indeterminate { get; set; }
		public virtual int Max { get => _max; set { _max = Math.Max(0, value); if (_progress > _max) Progress = _max; Invalidate(); } }
		public virtual int Progress { get => _progress; set => SetProgressInternal(value, false); }
		public void SetProgress(int progress, bool animate) => Progress = progress;

		internal virtual void SetProgressInternal(int value, bool fromUser)
		{
			value = Math.Max(0, Math.Min(_max, value));
			if (value == _progress) return;
			_progress = value;
			OnProgressChanged(fromUser);
			Invalidate();
		}

		protected virtual void OnProgressChanged(bool fromUser) { }

		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			float d = Resources.DisplayMetrics.Density;
			SetMeasuredDimension(ResolveSize((int)(48 * d) + PaddingLeft + PaddingRight, widthMeasureSpec), ResolveSize((int)(32 * d) + PaddingTop + PaddingBottom, heightMeasureSpec));
		}

		protected override void OnDraw(Canvas canvas)
		{
			float y = Height / 2f, left = PaddingLeft, right = Width - PaddingRight;
			using (var track = new SKPaint { IsAntialias = true, Color = new SKColor(0x40000000), StrokeWidth = 2 * Resources.DisplayMetrics.Density })
			using (var done = new SKPaint { IsAntialias = true, Color = new SKColor(0xFF2196F3), StrokeWidth = 2 * Resources.DisplayMetrics.Density })
			{
				canvas.SKCanvas.DrawLine(left, y, right, y, track);
				float x = left + (right - left) * (_max == 0 ? 0 : (float)_progress / _max);
				canvas.SKCanvas.DrawLine(left, y, x, y, done);
				if (this is SeekBar) canvas.SKCanvas.DrawCircle(x, y, 8 * Resources.DisplayMetrics.Density, done);
			}
		}
	}

	public class SeekBar : ProgressBar
	{
		public SeekBar(Context context) : this(context, null) { }
		public SeekBar(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
		public SeekBar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Clickable = true; }

		public class ProgressChangedEventArgs : EventArgs
		{
			public ProgressChangedEventArgs(SeekBar seekBar, int progress, bool fromUser) { SeekBar = seekBar; Progress = progress; FromUser = fromUser; }
			public SeekBar SeekBar { get; }
			public int Progress { get; }
			public bool FromUser { get; }
		}

		public class StartTrackingTouchEventArgs : EventArgs
		{
			public StartTrackingTouchEventArgs(SeekBar seekBar) { SeekBar = seekBar; }
			public SeekBar SeekBar { get; }
		}

		public class StopTrackingTouchEventArgs : EventArgs
		{
			public StopTrackingTouchEventArgs(SeekBar seekBar) { SeekBar = seekBar; }
			public SeekBar SeekBar { get; }
		}

		public interface IOnSeekBarChangeListener : IJavaObject
		{
			void OnProgressChanged(SeekBar seekBar, int progress, bool fromUser);
			void OnStartTrackingTouch(SeekBar seekBar);
			void OnStopTrackingTouch(SeekBar seekBar);
		}

		IOnSeekBarChangeListener _listener;
		public void SetOnSeekBarChangeListener(IOnSeekBarChangeListener l) => _listener = l;

		public event EventHandler<ProgressChangedEventArgs> ProgressChanged;
		public event EventHandler<StartTrackingTouchEventArgs> StartTrackingTouch;
		public event EventHandler<StopTrackingTouchEventArgs> StopTrackingTouch;

		protected override void OnProgressChanged(bool fromUser)
		{
			_listener?.OnProgressChanged(this, Progress, fromUser);
			ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(this, Progress, fromUser));
		}

		/// <summary>What the user does dragging the thumb to a value: start tracking, change, stop tracking.</summary>
		public void SetProgressFromUser(int progress)
		{
			_listener?.OnStartTrackingTouch(this);
			StartTrackingTouch?.Invoke(this, new StartTrackingTouchEventArgs(this));
			SetProgressInternal(progress, true);
			_listener?.OnStopTrackingTouch(this);
			StopTrackingTouch?.Invoke(this, new StopTrackingTouchEventArgs(this));
		}

		public override bool OnTouchEvent(MotionEvent e)
		{
			if (!Enabled) return true;
			float inner = Math.Max(1, Width - PaddingLeft - PaddingRight);
			int value = (int)Math.Round((e.GetX() - PaddingLeft) / inner * Max);
			switch (e.ActionMasked)
			{
				case MotionEventActions.Down:
					_listener?.OnStartTrackingTouch(this);
					StartTrackingTouch?.Invoke(this, new StartTrackingTouchEventArgs(this));
					SetProgressInternal(value, true);
					break;
				case MotionEventActions.Move: SetProgressInternal(value, true); break;
				case MotionEventActions.Up:
				case MotionEventActions.Cancel:
					SetProgressInternal(value, true);
					_listener?.OnStopTrackingTouch(this);
					StopTrackingTouch?.Invoke(this, new StopTrackingTouchEventArgs(this));
					break;
			}
			return true;
		}
	}

	public class RatingBar : ProgressBar
	{
		float _rating;
		public RatingBar(Context context) : this(context, null) { }
		public RatingBar(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
		public RatingBar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
		{
			if (attrs is LayoutAttributes a)
			{
				if (a.Get("numStars") is string n) NumStars = int.Parse(n);
				if (a.Get("stepSize") is string s) StepSize = a.Float(s);
				if (a.Get("rating") is string r) _rating = a.Float(r);
			}
		}

		public class RatingBarChangeEventArgs : EventArgs
		{
			public RatingBarChangeEventArgs(RatingBar ratingBar, float rating, bool fromUser) { RatingBar = ratingBar; Rating = rating; FromUser = fromUser; }
			public RatingBar RatingBar { get; }
			public float Rating { get; }
			public bool FromUser { get; }
		}

		public event EventHandler<RatingBarChangeEventArgs> RatingBarChange;
		public int NumStars { get; set; } = 5;
		public float StepSize { get; set; } = 0.5f;
		public float Rating { get => _rating; set => SetRating(value, false); }

		/// <summary>What the user does tapping a star.</summary>
		public void SetRatingFromUser(float rating) => SetRating(rating, true);

		void SetRating(float value, bool fromUser)
		{
			value = Math.Max(0, Math.Min(NumStars, StepSize > 0 ? (float)Math.Round(value / StepSize) * StepSize : value));
			if (value == _rating) return;
			_rating = value;
			RatingBarChange?.Invoke(this, new RatingBarChangeEventArgs(this, value, fromUser));
			Invalidate();
		}

		public override bool OnTouchEvent(MotionEvent e)
		{
			if (!Enabled) return true;
			if (e.ActionMasked == MotionEventActions.Up)
				SetRating((float)Math.Ceiling((e.GetX() - PaddingLeft) / Math.Max(1, Width - PaddingLeft - PaddingRight) * NumStars), true);
			return true;
		}

		protected override void OnDraw(Canvas canvas)
		{
			float cell = (float)(Width - PaddingLeft - PaddingRight) / NumStars;
			using (var on = new SKPaint { IsAntialias = true, Color = new SKColor(0xFFFFC107) })
			using (var off = new SKPaint { IsAntialias = true, Color = new SKColor(0x40000000) })
				for (int i = 0; i < NumStars; i++)
					canvas.SKCanvas.DrawCircle(PaddingLeft + cell * (i + 0.5f), Height / 2f, Math.Min(cell, Height) / 3, i < _rating ? on : off);
		}
	}

	/// <summary>A bar with a title (and the views put in it).</summary>
	public class Toolbar : ViewGroup
	{
		readonly TextView _title;
		public Toolbar(Context context) : this(context, null) { }
		public Toolbar(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
		public Toolbar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
		{
			_title = new TextView(context) { Gravity = GravityFlags.CenterVertical };
			_title.SetTextSize(ComplexUnitType.Sp, 20);
			if (attrs is LayoutAttributes a && a.Get("title") is string t) _title.Text = Resources.ResolveValue(t) ?? t;
			AddView(_title, new LayoutParams(LayoutParams.WrapContent, LayoutParams.MatchParent));
		}

		public string Title { get => _title.Text; set => _title.Text = value; }
		public void SetTitleTextColor(int color) => _title.SetTextColor(new Color(color));
		public void SetTitleTextColor(Color color) => _title.SetTextColor(color);

		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			int h = MeasureSpec.GetMode(heightMeasureSpec) == MeasureSpecMode.Exactly ? MeasureSpec.GetSize(heightMeasureSpec) : (int)(56 * Resources.DisplayMetrics.Density);
			base.OnMeasure(widthMeasureSpec, MeasureSpec.MakeMeasureSpec(h, MeasureSpecMode.Exactly));
		}

		protected override void OnLayout(bool changed, int l, int t, int r, int b)
		{
			int x = PaddingLeft + (int)(16 * Resources.DisplayMetrics.Density);
			foreach (var c in Children)
			{
				if (c.Visibility == ViewStates.Gone) continue;
				int y = (b - t - c.MeasuredHeight) / 2;
				c.Layout(x, y, x + c.MeasuredWidth, y + c.MeasuredHeight);
				x += c.MeasuredWidth;
			}
		}
	}
}
