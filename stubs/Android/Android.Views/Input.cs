// Stand-in for Android.Views.InputMethods (soft keyboard) and Android.Views' GestureDetector and
// ScaleGestureDetector (Mono.Android): gestures are recognised from the MotionEvents delivered.
using System;
using Android.Content;
using Android.Host;
using Android.OS;

namespace Android.Views.InputMethods
{
	/// <summary>
	/// Keyboard visibility is one static flag that the manager's calls set or flip, and the two
	/// detectors turn the MotionEvents passed to OnTouchEvent into listener callbacks, keeping
	/// per-gesture state between calls.
	/// </summary>
	[Flags] public enum ShowFlags { Implicit = 1, Forced = 2 }
	[Flags] public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }

	/// <summary>Tracks whether the soft keyboard would be showing (the device may print it).</summary>
	public class InputMethodManager : Java.Lang.Object
	{
		public static readonly InputMethodManager Instance = new InputMethodManager();
		public static bool KeyboardShown { get; private set; }
		/// <summary>
		/// IsActive mirrors the stub's keyboard flag, whereas Android's IsActive reports whether
		/// any view is active in the input method, not whether the keyboard shows.
		/// </summary>
		public bool IsActive => KeyboardShown;
		public bool ShowSoftInput(View view, ShowFlags flags) { KeyboardShown = true; return true; }
		public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags) { bool was = KeyboardShown; KeyboardShown = false; return was; }
		public void ToggleSoftInput(ShowFlags showFlags, HideSoftInputFlags hideFlags) => KeyboardShown = !KeyboardShown;
	}
}

namespace Android.Views
{
	public class GestureDetector : Java.Lang.Object
	{
		public interface IOnGestureListener : Android.Runtime.IJavaObject
		{
			bool OnDown(MotionEvent e);
			bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
			void OnLongPress(MotionEvent e);
			bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY);
			void OnShowPress(MotionEvent e);
			bool OnSingleTapUp(MotionEvent e);
		}

		public interface IOnDoubleTapListener : Android.Runtime.IJavaObject
		{
			bool OnDoubleTap(MotionEvent e);
			bool OnDoubleTapEvent(MotionEvent e);
			bool OnSingleTapConfirmed(MotionEvent e);
		}

		public class SimpleOnGestureListener : Java.Lang.Object, IOnGestureListener, IOnDoubleTapListener
		{
			public virtual bool OnDown(MotionEvent e) => false;
			public virtual bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY) => false;
			public virtual void OnLongPress(MotionEvent e) { }
			public virtual bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY) => false;
			public virtual void OnShowPress(MotionEvent e) { }
			public virtual bool OnSingleTapUp(MotionEvent e) => false;
			public virtual bool OnDoubleTap(MotionEvent e) => false;
			public virtual bool OnDoubleTapEvent(MotionEvent e) => false;
			public virtual bool OnSingleTapConfirmed(MotionEvent e) => false;
		}

		const int DoubleTapTimeout = 300;
		readonly IOnGestureListener _listener;
		IOnDoubleTapListener _doubleTap;
		readonly float _touchSlop, _minFling;
		MotionEvent _down, _previousUp;
		float _lastX, _lastY, _vx, _vy;
		long _lastTime;
		bool _scrolling, _multi, _inDoubleTap;
		int _tapGeneration;

		public GestureDetector(IOnGestureListener listener) : this(Android.App.Application.Context, listener) { }

		public GestureDetector(Context context, IOnGestureListener listener)
		{
			_listener = listener;
			_doubleTap = listener as IOnDoubleTapListener;
			float d = context.Resources.DisplayMetrics.Density;
			_touchSlop = 8 * d;
			_minFling = 50 * d;
		}

		public void SetOnDoubleTapListener(IOnDoubleTapListener listener) => _doubleTap = listener;
		/// <summary>
		/// Stored but never read: this stub never calls OnLongPress or OnShowPress, which Android's
		/// detector fires after its press timeouts.
		/// </summary>
		public bool IsLongpressEnabled { get; set; } = true;

		public bool OnTouchEvent(MotionEvent ev)
		{
			bool handled = false;
			switch (ev.ActionMasked)
			{
				case MotionEventActions.Down:
					_tapGeneration++;
					_inDoubleTap = _doubleTap != null && _previousUp != null && ev.EventTime - _previousUp.EventTime <= DoubleTapTimeout
						&& Math.Abs(ev.GetX() - _previousUp.GetX()) < _touchSlop * 4 && Math.Abs(ev.GetY() - _previousUp.GetY()) < _touchSlop * 4;
					if (_inDoubleTap) handled |= _doubleTap.OnDoubleTap(ev) | _doubleTap.OnDoubleTapEvent(ev);
					_down = MotionEvent.Obtain(ev);
					_lastX = ev.GetX(); _lastY = ev.GetY(); _lastTime = ev.EventTime;
					_vx = _vy = 0;
					_scrolling = false;
					_multi = false;
					handled |= _listener.OnDown(ev);
					break;
				case MotionEventActions.PointerDown:
					// A second pointer stops scroll and fling reporting here, while Android keeps
					// scrolling by the pointers' focal point.
					_multi = true;
					_inDoubleTap = false;
					break;
				case MotionEventActions.Move:
					if (_down == null || _multi) break;
					if (_inDoubleTap) { handled |= _doubleTap.OnDoubleTapEvent(ev); break; }
					float dx = _lastX - ev.GetX(), dy = _lastY - ev.GetY();
					if (!_scrolling && Math.Sqrt(Math.Pow(ev.GetX() - _down.GetX(), 2) + Math.Pow(ev.GetY() - _down.GetY(), 2)) > _touchSlop) _scrolling = true;
					if (_scrolling && (dx != 0 || dy != 0))
					{
						long dt = Math.Max(1, ev.EventTime - _lastTime);
						// Velocity comes from the last move alone, in pixels per second, not from
						// a velocity tracker over recent samples as in Android.
						_vx = -dx * 1000f / dt; _vy = -dy * 1000f / dt;
						handled |= _listener.OnScroll(_down, ev, dx, dy);
						_lastX = ev.GetX(); _lastY = ev.GetY(); _lastTime = ev.EventTime;
					}
					break;
				case MotionEventActions.Up:
					if (_down == null) break;
					if (_inDoubleTap) handled |= _doubleTap.OnDoubleTapEvent(ev);
					else if (!_scrolling && !_multi)
					{
						handled |= _listener.OnSingleTapUp(ev);
						if (_doubleTap != null)
						{
							int gen = _tapGeneration;
							var tap = MotionEvent.Obtain(ev);
							UiThread.PostDelayed(() => { if (gen == _tapGeneration) _doubleTap.OnSingleTapConfirmed(tap); }, DoubleTapTimeout);
						}
					}
					else if (_scrolling && !_multi && (Math.Abs(_vx) > _minFling || Math.Abs(_vy) > _minFling))
						handled |= _listener.OnFling(_down, ev, _vx, _vy);
					_previousUp = _inDoubleTap ? null : MotionEvent.Obtain(ev);
					_inDoubleTap = false;
					break;
				case MotionEventActions.Cancel:
					_down = null;
					_inDoubleTap = false;
					break;
			}
			return handled;
		}
	}

	public class ScaleGestureDetector : Java.Lang.Object
	{
		public interface IOnScaleGestureListener : Android.Runtime.IJavaObject
		{
			bool OnScale(ScaleGestureDetector detector);
			bool OnScaleBegin(ScaleGestureDetector detector);
			void OnScaleEnd(ScaleGestureDetector detector);
		}

		public class SimpleOnScaleGestureListener : Java.Lang.Object, IOnScaleGestureListener
		{
			public virtual bool OnScale(ScaleGestureDetector detector) => false;
			public virtual bool OnScaleBegin(ScaleGestureDetector detector) => true;
			public virtual void OnScaleEnd(ScaleGestureDetector detector) { }
		}

		readonly IOnScaleGestureListener _listener;
		long _prevTime, _time;

		public ScaleGestureDetector(Context context, IOnScaleGestureListener listener) { _listener = listener; }

		public bool IsInProgress { get; private set; }
		public float FocusX { get; private set; }
		public float FocusY { get; private set; }
		public float CurrentSpan { get; private set; }
		public float PreviousSpan { get; private set; }
		public float ScaleFactor => PreviousSpan > 0 ? CurrentSpan / PreviousSpan : 1;
		public long TimeDelta => _time - _prevTime;
		public long EventTime => _time;

		/// <summary>Measures focus and span of the pointers still down (ignoring one going up).</summary>
		void Measure(MotionEvent ev)
		{
			int skip = ev.ActionMasked == MotionEventActions.PointerUp ? ev.ActionIndex : -1;
			float sx = 0, sy = 0;
			int n = 0;
			for (int i = 0; i < ev.PointerCount; i++) { if (i == skip) continue; sx += ev.GetX(i); sy += ev.GetY(i); n++; }
			if (n == 0) return;
			FocusX = sx / n; FocusY = sy / n;
			float dev = 0;
			for (int i = 0; i < ev.PointerCount; i++) { if (i == skip) continue; dev += (float)Math.Sqrt(Math.Pow(ev.GetX(i) - FocusX, 2) + Math.Pow(ev.GetY(i) - FocusY, 2)); }
			CurrentSpan = n > 1 ? dev / n * 2 : 0;
		}

		public bool OnTouchEvent(MotionEvent ev)
		{
			var action = ev.ActionMasked;
			_time = ev.EventTime;
			int remaining = ev.PointerCount - (action == MotionEventActions.PointerUp || action == MotionEventActions.Up ? 1 : 0);
			if (action == MotionEventActions.Up || action == MotionEventActions.Cancel || (IsInProgress && remaining < 2))
			{
				if (IsInProgress) { Measure(ev); _listener.OnScaleEnd(this); IsInProgress = false; }
				return true;
			}
			Measure(ev);
			// Scaling begins as soon as two pointers are down, with no minimum span or span slop
			// as Android requires.
			if (!IsInProgress && remaining >= 2 && (action == MotionEventActions.PointerDown || action == MotionEventActions.Move))
			{
				PreviousSpan = CurrentSpan;
				_prevTime = _time;
				IsInProgress = _listener.OnScaleBegin(this);
				return true;
			}
			if (IsInProgress && action == MotionEventActions.Move)
			{
				if (_listener.OnScale(this)) { PreviousSpan = CurrentSpan; _prevTime = _time; }
			}
			else if (IsInProgress && action == MotionEventActions.PointerDown) PreviousSpan = CurrentSpan;
			return true;
		}
	}
}

// Namespaces the app imports without using a type from them.
namespace Android.Transitions { internal static class NamespaceMarker { } }
namespace Android.Text.Method { internal static class NamespaceMarker { } }
namespace Android.Preferences { internal static class NamespaceMarker { } }
namespace Android.Gestures { internal static class NamespaceMarker { } }
