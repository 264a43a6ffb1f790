// Stand-in for Android.Views.Animations and Android.Animation (Mono.Android). There is no screen
// clock on this device: animations complete at once — a view animation reports its start now and
// its end on the next UI-loop turn; an ObjectAnimator sets its final value when started.
using System;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Host;

namespace Android.Views.Animations
{
	public interface IInterpolator : Android.Runtime.IJavaObject
	{
		float GetInterpolation(float input);
	}

	public class LinearInterpolator : Java.Lang.Object, IInterpolator { public float GetInterpolation(float input) => input; }
	public class AccelerateDecelerateInterpolator : Java.Lang.Object, IInterpolator { public float GetInterpolation(float input) => (float)(Math.Cos((input + 1) * Math.PI) / 2 + 0.5); }
	public class DecelerateInterpolator : Java.Lang.Object, IInterpolator { public float GetInterpolation(float input) => 1 - (1 - input) * (1 - input); }
	public class AccelerateInterpolator : Java.Lang.Object, IInterpolator { public float GetInterpolation(float input) => input * input; }

	public enum Dimension { Absolute = 0, RelativeToSelf = 1, RelativeToParent = 2 }

	public enum RepeatMode { Restart = 1, Reverse = 2 }

	public abstract class Animation : Java.Lang.Object
	{
		public const int Infinite = -1;
		public RepeatMode RepeatMode { get; set; } = RepeatMode.Restart;
		public long Duration { get; set; }
		public long StartOffset { get; set; }
		public bool FillAfter { get; set; }
		public bool FillBefore { get; set; } = true;
		public int RepeatCount { get; set; }
		public IInterpolator Interpolator { get; set; }
		public bool HasStarted { get; private set; }
		public bool HasEnded { get; private set; }

		public class AnimationStartEventArgs : EventArgs { public AnimationStartEventArgs(Animation a) { Animation = a; } public Animation Animation { get; } }
		public class AnimationEndEventArgs : EventArgs { public AnimationEndEventArgs(Animation a) { Animation = a; } public Animation Animation { get; } }
		public class AnimationRepeatEventArgs : EventArgs { public AnimationRepeatEventArgs(Animation a) { Animation = a; } public Animation Animation { get; } }

		public event EventHandler<AnimationStartEventArgs> AnimationStart;
		public event EventHandler<AnimationEndEventArgs> AnimationEnd;
		public event EventHandler<AnimationRepeatEventArgs> AnimationRepeat;

		public void SetInterpolator(IInterpolator i) => Interpolator = i;
		public void SetDuration(long durationMillis) => Duration = durationMillis;

		internal void Start(View view)
		{
			HasStarted = true;
			HasEnded = false;
			AnimationStart?.Invoke(this, new AnimationStartEventArgs(this));
			if (RepeatCount == Infinite) return;
			UiThread.Post(() =>
			{
				if (HasEnded) return;
				HasEnded = true;
				if (view.Animation == this) view.ClearAnimationSilently();
				AnimationEnd?.Invoke(this, new AnimationEndEventArgs(this));
			});
		}

		/// <summary>
		/// This only marks the animation as ended, so the posted end step returns early and
		/// AnimationEnd never fires. Android's Cancel fires the end callback when the animation had
		/// started and not yet ended.
		/// </summary>
		public void Cancel() => HasEnded = true;
		public virtual void Reset() { HasStarted = false; HasEnded = false; }
	}

	public class TranslateAnimation : Animation
	{
		public TranslateAnimation(float fromXDelta, float toXDelta, float fromYDelta, float toYDelta) { FromX = fromXDelta; ToX = toXDelta; FromY = fromYDelta; ToY = toYDelta; }
		public float FromX { get; }
		public float ToX { get; }
		public float FromY { get; }
		public float ToY { get; }
	}

	public class AlphaAnimation : Animation
	{
		public AlphaAnimation(float fromAlpha, float toAlpha) { From = fromAlpha; To = toAlpha; }
		public float From { get; }
		public float To { get; }
	}

	public class ScaleAnimation : Animation
	{
		/// <summary>
		/// These constructors, and those of RotateAnimation below, drop every argument, so no
		/// scale, rotation or pivot is kept. In Android these values define the transform the
		/// animation applies.
		/// </summary>
		public ScaleAnimation(float fromX, float toX, float fromY, float toY) { }
		public ScaleAnimation(float fromX, float toX, float fromY, float toY, Dimension pivotXType, float pivotXValue, Dimension pivotYType, float pivotYValue) { }
	}

	public class RotateAnimation : Animation
	{
		public RotateAnimation(float fromDegrees, float toDegrees) { }
		public RotateAnimation(float fromDegrees, float toDegrees, float pivotX, float pivotY) { }
		public RotateAnimation(float fromDegrees, float toDegrees, Dimension pivotXType, float pivotXValue, Dimension pivotYType, float pivotYValue) { }
	}

	public class AnimationSet : Animation
	{
		public AnimationSet(bool shareInterpolator) { }
		/// <summary>
		/// The child is not kept. Only Duration grows to cover the child's offset plus its length,
		/// whereas Android stores the child and runs it as part of the set.
		/// </summary>
		public void AddAnimation(Animation a) => Duration = Math.Max(Duration, a.StartOffset + a.Duration);
	}

	public static class AnimationUtils
	{
		/// <summary>Reads res/anim/&lt;name&gt;.xml (a set or a single animation) for its duration.</summary>
		public static Animation LoadAnimation(Context context, int id)
		{
			var file = Resources.App.FileOf("anim", id);
			var root = XDocument.Load(file).Root;
			XName Dur = XName.Get("duration", Resources.AndroidNs), Off = XName.Get("startOffset", Resources.AndroidNs);
			long Ms(XElement e, XName n) => long.TryParse(Resources.ResolveValue((string)e.Attribute(n)), out var v) ? v : 0;
			var set = new AnimationSet(true) { Duration = 0 };
			foreach (var e in root.DescendantsAndSelf().Where(x => x.Name.LocalName != "set"))
				set.Duration = Math.Max(set.Duration, Ms(e, Off) + Ms(e, Dur));
			if (root.Attribute(Dur) != null) set.Duration = Ms(root, Dur);
			set.FillAfter = (string)root.Attribute(XName.Get("fillAfter", Resources.AndroidNs)) == "true";
			return set;
		}
	}
}

namespace Android.Views
{
	public partial class View
	{
		internal void ClearAnimationSilently() => _animationField = null;
	}
}

namespace Android.Animation
{
	public interface ITypeEvaluator : Android.Runtime.IJavaObject
	{
		Java.Lang.Object Evaluate(float fraction, Java.Lang.Object startValue, Java.Lang.Object endValue);
	}

	public abstract class Animator : Java.Lang.Object
	{
		public class AnimationEndEventArgs : EventArgs { public AnimationEndEventArgs(Animator a) { Animation = a; } public Animator Animation { get; } }
		public event EventHandler<AnimationEndEventArgs> AnimationEnd;
		public long Duration { get; protected set; } = 300;
		public bool IsRunning { get; protected set; }
		protected bool Cancelled;
		public abstract void Start();
		public virtual void Cancel() { Cancelled = true; IsRunning = false; }
		public virtual void End() { }
		protected void RaiseEnd() => AnimationEnd?.Invoke(this, new AnimationEndEventArgs(this));
	}

	public class ValueAnimator : Animator
	{
		public virtual ValueAnimator SetDuration(long duration) { Duration = duration; return this; }
		/// <summary>
		/// An empty body. A plain ValueAnimator never updates a value or raises AnimationEnd,
		/// unlike Android's, which animates and notifies its listeners.
		/// </summary>
		public override void Start() { }
	}

	/// <summary>Sets a property of the target (through its [Export("setName")] method or a property)
	/// to the evaluator's value at fraction 1 on the next loop turn.</summary>
	public sealed class ObjectAnimator : ValueAnimator
	{
		object _target;
		string _property;
		ITypeEvaluator _evaluator;
		Java.Lang.Object[] _values;

		public static ObjectAnimator OfObject(Java.Lang.Object target, string propertyName, ITypeEvaluator evaluator, params Java.Lang.Object[] values) =>
			new ObjectAnimator { _target = target, _property = propertyName, _evaluator = evaluator, _values = values };

		public new ObjectAnimator SetDuration(long duration) { Duration = duration; return this; }

		public override void Start()
		{
			Cancelled = false;
			IsRunning = true;
			UiThread.Post(() =>
			{
				if (Cancelled) return;
				End();
			});
		}

		public override void End()
		{
			if (!IsRunning) return;
			IsRunning = false;
			var end = _values.Length == 1 ? _values[0] : _evaluator != null ? _evaluator.Evaluate(1f, _values[0], _values[_values.Length - 1]) : _values[_values.Length - 1];
			Set(end);
			RaiseEnd();
		}

		void Set(object value)
		{
			var name = "set" + char.ToUpperInvariant(_property[0]) + _property.Substring(1);
			var t = _target.GetType();
			var method = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
				.FirstOrDefault(m => m.GetCustomAttribute<Java.Interop.ExportAttribute>()?.Name == name && m.GetParameters().Length == 1);
			if (method != null) { method.Invoke(_target, new[] { value }); return; }
			var prop = t.GetProperty(_property, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.IgnoreCase);
			// A missing setter or property throws here, whereas Android's PropertyValuesHolder
			// only logs this message and leaves the target unchanged.
			if (prop == null) throw new Java.Lang.RuntimeException($"Method {name}() with type {value?.GetType().Name} not found on target class {t.Name}");
			prop.SetValue(_target, value);
		}
	}
}
