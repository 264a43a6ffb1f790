// Stand-in for Android.Views.MotionEvent and MotionEventActions (Mono.Android): a touch event with
// one or more pointers. The device builds these with Obtain and hands them to Activity.DispatchTouchEvent.
using System;
using System.Linq;
using Android.Graphics;

namespace Android.Views
{
	/// <summary>
	/// Events are plain objects holding copied coordinate arrays, so Obtain allocates a fresh one
	/// each time and Recycle does nothing, unlike Android's pooled events.
	/// </summary>
	[Flags]
	public enum MotionEventActions
	{
		Down = 0, Up = 1, Move = 2, Cancel = 3, Outside = 4, PointerDown = 5, PointerUp = 6, HoverMove = 7,
		Mask = 255, PointerIndexMask = 65280, PointerIndexShift = 8,
		Pointer1Down = 5, Pointer2Down = 261, Pointer1Up = 6, Pointer2Up = 262,
	}

	public sealed class MotionEvent : Java.Lang.Object
	{
		float[] _xs, _ys;
		int[] _ids;

		MotionEvent() { }

		public long DownTime { get; private set; }
		public long EventTime { get; private set; }
		public MotionEventActions Action { get; set; }
		public MotionEventActions ActionMasked => Action & MotionEventActions.Mask;
		public int ActionIndex => ((int)Action & (int)MotionEventActions.PointerIndexMask) >> 8;
		public int PointerCount => _xs.Length;
		public int MetaState { get; private set; }
		public float RawX { get; private set; }
		public float RawY { get; private set; }

		public float GetX() => _xs[0];
		public float GetY() => _ys[0];
		public float GetX(int pointerIndex) => _xs[pointerIndex];
		public float GetY(int pointerIndex) => _ys[pointerIndex];
		public int GetPointerId(int pointerIndex) => _ids[pointerIndex];
		public int FindPointerIndex(int pointerId) => Array.IndexOf(_ids, pointerId);
		/// <summary>
		/// Always 1 here; Android reports the pointer's sensed pressure.
		/// </summary>
		public float Pressure => 1f;

		/// <summary>
		/// The metaState argument is dropped, so MetaState stays 0, whereas Android's Obtain
		/// records it.
		/// </summary>
		public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState) =>
			Obtain(downTime, eventTime, action, new[] { x }, new[] { y });

		/// <summary>A multi-pointer event (pointer ids 0..n-1) in window coordinates.</summary>
		public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float[] xs, float[] ys) =>
			new MotionEvent
			{
				DownTime = downTime, EventTime = eventTime, Action = action,
				_xs = (float[])xs.Clone(), _ys = (float[])ys.Clone(), _ids = Enumerable.Range(0, xs.Length).ToArray(),
				RawX = xs[0], RawY = ys[0],
			};

		public static MotionEvent Obtain(MotionEvent other) =>
			new MotionEvent
			{
				DownTime = other.DownTime, EventTime = other.EventTime, Action = other.Action, MetaState = other.MetaState,
				_xs = (float[])other._xs.Clone(), _ys = (float[])other._ys.Clone(), _ids = (int[])other._ids.Clone(),
				RawX = other.RawX, RawY = other.RawY,
			};

		public void SetLocation(float x, float y) => OffsetLocation(x - _xs[0], y - _ys[0]);

		public void OffsetLocation(float deltaX, float deltaY)
		{
			for (int i = 0; i < _xs.Length; i++) { _xs[i] += deltaX; _ys[i] += deltaY; }
		}

		/// <summary>Maps every pointer through the matrix (in place).</summary>
		public void Transform(Matrix matrix)
		{
			for (int i = 0; i < _xs.Length; i++)
			{
				var p = matrix.SKMatrix.MapPoint(_xs[i], _ys[i]);
				_xs[i] = p.X;
				_ys[i] = p.Y;
			}
		}

		public void Recycle() { }

		public override string ToString() =>
			$"MotionEvent {{ action={ActionMasked}, pointers={string.Join(" ", Enumerable.Range(0, PointerCount).Select(i => $"({_xs[i]:0.#},{_ys[i]:0.#})"))} }}";
	}
}
