// Stand-in for Android.App.Dialog and AlertDialog(+Builder) (Mono.Android). A shown dialog is a
// window listed in Android.Host.Screen.Windows; an AlertDialog's
// title, message, custom view and buttons are real views the device can read and tap.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Host;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
	public class Dialog : Java.Lang.Object, IDialogInterface, IWindowHost
	{
		bool _created;
		View _content;
		string _title;

		public Dialog(Context context) : this(context, 0) { }

		public Dialog(Context context, int themeResId)
		{
			Context = context ?? Application.Context;
			// The theme id is only stored and styles nothing in this stub, unlike Android, where
			// it picks the dialog's theme.
			ThemeResId = themeResId;
			Window = new Window(Context, new WindowManagerLayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent) { Gravity = GravityFlags.Center });
			Window.DecorView.SetBackgroundColor(Color.White);
		}

		public Context Context { get; }
		public int ThemeResId { get; }
		public Window Window { get; }
		public bool Cancelable { get; private set; } = true;
		public bool IsShowing => Screen.IsShowing(this);
		public string Title => _title;

		public event EventHandler CancelEvent;
		public event EventHandler DismissEvent;
		public event EventHandler ShowEvent;

		protected virtual void OnCreate(Bundle savedInstanceState) { }
		protected virtual void OnStart() { }
		protected virtual void OnStop() { }

		public virtual void SetContentView(View view) { _content = view; Rebuild(); }
		public void SetContentView(int layoutResID) => SetContentView(LayoutInflater.From(Context).Inflate(layoutResID, null));
		public virtual void SetTitle(string title) { _title = title; Rebuild(); }
		public void SetTitle(int titleId) => SetTitle(Context.Resources.GetString(titleId));
		public void SetCancelable(bool flag) => Cancelable = flag;
		/// <summary>Window features (no title bar...): this stand-in's dialogs show a title only when one is set.</summary>
		public bool RequestWindowFeature(int featureId) => true;
		/// <summary>
		/// An empty body in this stub: a touch outside never cancels the dialog, unlike Android,
		/// where passing true makes such a touch cancel it.
		/// </summary>
		public void SetCanceledOnTouchOutside(bool cancel) { }
		/// <summary>As on Android, the content view's views are found as soon as it is set, before the dialog shows.</summary>
		public View FindViewById(int id) => Window.DecorView.FindViewById(id) ?? _content?.FindViewById(id);
		public T FindViewById<T>(int id) where T : View => FindViewById(id) as T;

		/// <summary>The dialog's own views, built from its parts (title, content).</summary>
		protected virtual View BuildContent()
		{
			if (string.IsNullOrEmpty(_title)) return _content;
			var column = new LinearLayout(Context) { Orientation = Orientation.Vertical };
			column.AddView(TitleView(_title));
			if (_content != null) Adopt(column, _content);
			return column;
		}

		internal TextView TitleView(string title)
		{
			var tv = new TextView(Context) { Id = Android.Resource.Id.Title, Text = title };
			tv.SetTextSize(Android.Util.ComplexUnitType.Sp, 20);
			tv.SetTypeface(null, TypefaceStyle.Bold);
			int pad = (int)(24 * Context.Resources.DisplayMetrics.Density);
			tv.SetPadding(pad, pad, pad, pad / 3);
			return tv;
		}

		internal static void Adopt(ViewGroup parent, View child)
		{
			(child.Parent as ViewGroup)?.RemoveView(child);
			parent.AddView(child, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));
		}

		protected void Rebuild()
		{
			if (!_created) return;
			var decor = (ViewGroup)Window.DecorView;
			decor.RemoveAllViews();
			var content = BuildContent();
			if (content != null)
			{
				(content.Parent as ViewGroup)?.RemoveView(content);
				decor.AddView(content, new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));
			}
		}

		public virtual void Show()
		{
			if (!_created)
			{
				_created = true;
				OnCreate(null);
				Rebuild();
			}
			if (IsShowing) return;
			OnStart();
			Screen.Show(this, Window.DecorView, GetType().Name);
			ShowEvent?.Invoke(this, EventArgs.Empty);
		}

		public void Hide() => Screen.Dismiss(this);

		public virtual void Dismiss()
		{
			if (!IsShowing) return;
			Screen.Dismiss(this);
			OnStop();
			DismissEvent?.Invoke(this, EventArgs.Empty);
		}

		public virtual void Cancel()
		{
			CancelEvent?.Invoke(this, EventArgs.Empty);
			Dismiss();
		}

		/// <summary>The back key while the dialog shows.</summary>
		public virtual void OnBackPressed()
		{
			if (Cancelable) Cancel();
		}

		(int widthSpec, int heightSpec) IWindowHost.MeasureSpecs()
		{
			var a = Window.Attributes;
			int margin = (int)(16 * Context.Resources.DisplayMetrics.Density);
			int Spec(int size, int screen) => size >= 0 ? View.MeasureSpec.MakeMeasureSpec(size, MeasureSpecMode.Exactly)
				: size == ViewGroup.LayoutParams.MatchParent ? View.MeasureSpec.MakeMeasureSpec(screen, MeasureSpecMode.Exactly)
				: View.MeasureSpec.MakeMeasureSpec(screen - 2 * margin, MeasureSpecMode.AtMost);
			return (Spec(a.Width, Screen.WidthPixels), Spec(a.Height, Screen.HeightPixels));
		}

		(int x, int y) IWindowHost.Position(int w, int h)
		{
			var a = Window.Attributes;
			var r = new Rect();
			Gravity.Apply(a.Gravity == GravityFlags.NoGravity ? GravityFlags.Center : a.Gravity, w, h, new Rect(0, 0, Screen.WidthPixels, Screen.HeightPixels), a.X, a.Y, r);
			return (r.Left, r.Top);
		}
	}

	public class AlertDialog : Dialog
	{
		string _message;
		View _view;
		readonly SortedDictionary<int, (string text, EventHandler<DialogClickEventArgs> handler)> _buttons = new SortedDictionary<int, (string, EventHandler<DialogClickEventArgs>)>();
		readonly Dictionary<int, Button> _buttonViews = new Dictionary<int, Button>();

		protected AlertDialog(Context context) : base(context) { Window.Attributes.Width = ViewGroup.LayoutParams.MatchParent; }
		protected AlertDialog(Context context, int themeResId) : base(context, themeResId) { Window.Attributes.Width = ViewGroup.LayoutParams.MatchParent; }

		public void SetMessage(string message) { _message = message; Rebuild(); }
		public void SetView(View view) { _view = view; Rebuild(); }
		public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler) { _buttons[whichButton] = (text, handler); Rebuild(); }
		public Button GetButton(int whichButton) => _buttonViews.TryGetValue(whichButton, out var b) ? b : null;
		public string Message => _message;

		protected override View BuildContent()
		{
			var ctx = Context;
			float d = ctx.Resources.DisplayMetrics.Density;
			int pad = (int)(24 * d);
			var column = new LinearLayout(ctx) { Orientation = Orientation.Vertical };
			if (!string.IsNullOrEmpty(Title)) column.AddView(TitleView(Title));
			if (!string.IsNullOrEmpty(_message))
			{
				var msg = new TextView(ctx) { Id = Android.Resource.Id.Message, Text = _message };
				msg.SetTextSize(Android.Util.ComplexUnitType.Sp, 16);
				msg.SetPadding(pad, pad / 2, pad, pad / 2);
				column.AddView(msg);
			}
			if (_view != null)
			{
				var custom = new FrameLayout(ctx) { Id = Android.Resource.Id.Custom };
				(_view.Parent as ViewGroup)?.RemoveView(_view);
				custom.AddView(_view, _view.LayoutParameters ?? new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));
				Adopt(column, custom);
			}
			_buttonViews.Clear();
			if (_buttons.Count > 0)
			{
				var bar = new LinearLayout(ctx) { Orientation = Orientation.Horizontal };
				bar.SetGravity(GravityFlags.Right);
				bar.SetPadding(pad / 2, 0, pad / 2, pad / 3);
				// neutral (-3) left of negative (-2) left of positive (-1), as Android orders them
				foreach (var which in new[] { DialogInterface.ButtonNeutral, DialogInterface.ButtonNegative, DialogInterface.ButtonPositive })
				{
					if (!_buttons.TryGetValue(which, out var b)) continue;
					var button = new Button(ctx)
					{
						Id = which == DialogInterface.ButtonPositive ? Android.Resource.Id.Button1 : which == DialogInterface.ButtonNegative ? Android.Resource.Id.Button2 : Android.Resource.Id.Button3,
						Text = b.text,
					};
					int w = which;
					button.Click += (s, e) =>
					{
						_buttons[w].handler?.Invoke(this, new DialogClickEventArgs(w));
						Dismiss();
					};
					_buttonViews[which] = button;
					bar.AddView(button);
				}
				Adopt(column, bar);
			}
			return column;
		}

		public class Builder : Java.Lang.Object
		{
			readonly Context _context;
			readonly int _theme;
			string _title, _message;
			View _view;
			bool _cancelable = true;
			readonly Dictionary<int, (string, EventHandler<DialogClickEventArgs>)> _buttons = new Dictionary<int, (string, EventHandler<DialogClickEventArgs>)>();
			IDialogInterfaceOnCancelListener _cancel;

			public Builder(Context context) : this(context, 0) { }
			public Builder(Context context, int themeResId) { _context = context; _theme = themeResId; }

			public Context Context => _context;
			public Builder SetTitle(string title) { _title = title; return this; }
			public Builder SetTitle(int titleId) => SetTitle(_context.Resources.GetString(titleId));
			public Builder SetMessage(string message) { _message = message; return this; }
			public Builder SetMessage(int messageId) => SetMessage(_context.Resources.GetString(messageId));
			public Builder SetView(View view) { _view = view; return this; }
			public Builder SetView(int layoutResId) => SetView(LayoutInflater.From(_context).Inflate(layoutResId, null));
			public Builder SetCancelable(bool cancelable) { _cancelable = cancelable; return this; }
			/// <summary>
			/// The icon id is ignored in this stub, unlike Android, where the icon appears beside
			/// the title.
			/// </summary>
			public Builder SetIcon(int iconId) => this;
			public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { _buttons[DialogInterface.ButtonPositive] = (text, handler); return this; }
			public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { _buttons[DialogInterface.ButtonNegative] = (text, handler); return this; }
			public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { _buttons[DialogInterface.ButtonNeutral] = (text, handler); return this; }
			public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetPositiveButton(_context.Resources.GetString(textId), handler);
			public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetNegativeButton(_context.Resources.GetString(textId), handler);
			public Builder SetOnCancelListener(IDialogInterfaceOnCancelListener listener) { _cancel = listener; return this; }

			public AlertDialog Create()
			{
				var d = new AlertDialog(_context, _theme);
				d.SetTitle(_title);
				d._message = _message;
				d._view = _view;
				foreach (var b in _buttons) d._buttons[b.Key] = b.Value;
				d.SetCancelable(_cancelable);
				if (_cancel != null) d.CancelEvent += (s, e) => _cancel.OnCancel(d);
				return d;
			}

			public AlertDialog Show()
			{
				var d = Create();
				d.Show();
				return d;
			}
		}
	}
}
