// Stand-in for the Java easing library that 001_Easings binds (package it.norlarix.android.library.easing;
// its jar is not in the repository). Written as the Java classes, with their Java names, so that the JNI
// stand-in (Runtime/Jni.cs) finds each class by its JNI name and each method by name and signature:
// Penner's easing equations over (t = time, b = begin, c = change, d = duration), and EasingManager,
// which steps a value from fromValue to endValue on the main looper and reports each step to its callback.
using System;
using System.Threading;
using Android.OS;

namespace it.norlarix.android.library.easing
{
	public interface Easing
	{
		double easeIn(double t, double b, double c, double d);
		double easeOut(double t, double b, double c, double d);
		double easeInOut(double t, double b, double c, double d);
	}

	public class Linear : Easing
	{
		public double easeNone(double t, double b, double c, double d) => c * t / d + b;
		public double easeIn(double t, double b, double c, double d) => c * t / d + b;
		public double easeOut(double t, double b, double c, double d) => c * t / d + b;
		public double easeInOut(double t, double b, double c, double d) => c * t / d + b;
	}

	public class Quad : Easing
	{
		public double easeIn(double t, double b, double c, double d) { t /= d; return c * t * t + b; }
		public double easeOut(double t, double b, double c, double d) { t /= d; return -c * t * (t - 2) + b; }
		public double easeInOut(double t, double b, double c, double d)
		{
			t /= d / 2;
			if (t < 1) return c / 2 * t * t + b;
			t -= 1;
			return -c / 2 * (t * (t - 2) - 1) + b;
		}
	}

	public class Cubic : Easing
	{
		public double easeIn(double t, double b, double c, double d) { t /= d; return c * t * t * t + b; }
		public double easeOut(double t, double b, double c, double d) { t = t / d - 1; return c * (t * t * t + 1) + b; }
		public double easeInOut(double t, double b, double c, double d)
		{
			t /= d / 2;
			if (t < 1) return c / 2 * t * t * t + b;
			t -= 2;
			return c / 2 * (t * t * t + 2) + b;
		}
	}

	public class Quart : Easing
	{
		public double easeIn(double t, double b, double c, double d) { t /= d; return c * t * t * t * t + b; }
		public double easeOut(double t, double b, double c, double d) { t = t / d - 1; return -c * (t * t * t * t - 1) + b; }
		public double easeInOut(double t, double b, double c, double d)
		{
			t /= d / 2;
			if (t < 1) return c / 2 * t * t * t * t + b;
			t -= 2;
			return -c / 2 * (t * t * t * t - 2) + b;
		}
	}

	public class Quint : Easing
	{
		public double easeIn(double t, double b, double c, double d) { t /= d; return c * t * t * t * t * t + b; }
		public double easeOut(double t, double b, double c, double d) { t = t / d - 1; return c * (t * t * t * t * t + 1) + b; }
		public double easeInOut(double t, double b, double c, double d)
		{
			t /= d / 2;
			if (t < 1) return c / 2 * t * t * t * t * t + b;
			t -= 2;
			return c / 2 * (t * t * t * t * t + 2) + b;
		}
	}

	public class Sine : Easing
	{
		public double easeIn(double t, double b, double c, double d) => -c * Math.Cos(t / d * (Math.PI / 2)) + c + b;
		public double easeOut(double t, double b, double c, double d) => c * Math.Sin(t / d * (Math.PI / 2)) + b;
		public double easeInOut(double t, double b, double c, double d) => -c / 2 * (Math.Cos(Math.PI * t / d) - 1) + b;
	}

	public class Circ : Easing
	{
		public double easeIn(double t, double b, double c, double d) { t /= d; return -c * (Math.Sqrt(1 - t * t) - 1) + b; }
		public double easeOut(double t, double b, double c, double d) { t = t / d - 1; return c * Math.Sqrt(1 - t * t) + b; }
		public double easeInOut(double t, double b, double c, double d)
		{
			t /= d / 2;
			if (t < 1) return -c / 2 * (Math.Sqrt(1 - t * t) - 1) + b;
			t -= 2;
			return c / 2 * (Math.Sqrt(1 - t * t) + 1) + b;
		}
	}

	public class Expo : Easing
	{
		public double easeIn(double t, double b, double c, double d) => t == 0 ? b : c * Math.Pow(2, 10 * (t / d - 1)) + b;
		public double easeOut(double t, double b, double c, double d) => t == d ? b + c : c * (1 - Math.Pow(2, -10 * t / d)) + b;
		public double easeInOut(double t, double b, double c, double d)
		{
			if (t == 0) return b;
			if (t == d) return b + c;
			t /= d / 2;
			if (t < 1) return c / 2 * Math.Pow(2, 10 * (t - 1)) + b;
			return c / 2 * (2 - Math.Pow(2, -10 * (t - 1))) + b;
		}
	}

	/// <summary>Overshoots: s is the overshoot (1.70158 gives about 10 %).</summary>
	public class Back : Easing
	{
		const double DefaultOvershoot = 1.70158;

		public double easeIn(double t, double b, double c, double d) => easeIn(t, b, c, d, DefaultOvershoot);
		public double easeOut(double t, double b, double c, double d) => easeOut(t, b, c, d, DefaultOvershoot);
		public double easeInOut(double t, double b, double c, double d) => easeInOut(t, b, c, d, DefaultOvershoot);

		public double easeIn(double t, double b, double c, double d, double s) { t /= d; return c * t * t * ((s + 1) * t - s) + b; }
		public double easeOut(double t, double b, double c, double d, double s) { t = t / d - 1; return c * (t * t * ((s + 1) * t + s) + 1) + b; }
		public double easeInOut(double t, double b, double c, double d, double s)
		{
			s *= 1.525;
			t /= d / 2;
			if (t < 1) return c / 2 * (t * t * ((s + 1) * t - s)) + b;
			t -= 2;
			return c / 2 * (t * t * ((s + 1) * t + s) + 2) + b;
		}
	}

	public class Bounce : Easing
	{
		public double easeIn(double t, double b, double c, double d) => c - easeOut(d - t, 0, c, d) + b;
		public double easeOut(double t, double b, double c, double d)
		{
			t /= d;
			if (t < 1 / 2.75) return c * (7.5625 * t * t) + b;
			if (t < 2 / 2.75) { t -= 1.5 / 2.75; return c * (7.5625 * t * t + 0.75) + b; }
			if (t < 2.5 / 2.75) { t -= 2.25 / 2.75; return c * (7.5625 * t * t + 0.9375) + b; }
			t -= 2.625 / 2.75;
			return c * (7.5625 * t * t + 0.984375) + b;
		}
		public double easeInOut(double t, double b, double c, double d)
			=> t < d / 2 ? easeIn(t * 2, 0, c, d) / 2 + b : easeOut(t * 2 - d, 0, c, d) / 2 + c / 2 + b;
	}

	/// <summary>A decaying sine: a is the amplitude, p the period (0 for both: amplitude c, period 0.3 d).</summary>
	public class Elastic : Easing
	{
		public double easeIn(double t, double b, double c, double d) => easeIn(t, b, c, d, 0, 0);
		public double easeOut(double t, double b, double c, double d) => easeOut(t, b, c, d, 0, 0);
		public double easeInOut(double t, double b, double c, double d) => easeInOut(t, b, c, d, 0, 0);

		public double easeIn(double t, double b, double c, double d, double a, double p)
		{
			if (t == 0) return b;
			if ((t /= d) == 1) return b + c;
			if (p == 0) p = d * 0.3;
			double s = phase(c, ref a, p);
			t -= 1;
			return -(a * Math.Pow(2, 10 * t) * Math.Sin((t * d - s) * 2 * Math.PI / p)) + b;
		}

		public double easeOut(double t, double b, double c, double d, double a, double p)
		{
			if (t == 0) return b;
			if ((t /= d) == 1) return b + c;
			if (p == 0) p = d * 0.3;
			double s = phase(c, ref a, p);
			return a * Math.Pow(2, -10 * t) * Math.Sin((t * d - s) * 2 * Math.PI / p) + c + b;
		}

		public double easeInOut(double t, double b, double c, double d, double a, double p)
		{
			if (t == 0) return b;
			if ((t /= d / 2) == 2) return b + c;
			if (p == 0) p = d * 0.3 * 1.5;
			double s = phase(c, ref a, p);
			t -= 1;
			if (t < 0) return -0.5 * (a * Math.Pow(2, 10 * t) * Math.Sin((t * d - s) * 2 * Math.PI / p)) + b;
			return a * Math.Pow(2, -10 * t) * Math.Sin((t * d - s) * 2 * Math.PI / p) * 0.5 + c + b;
		}

		/// <summary>The sine's phase; an amplitude below |c| is raised to c, starting a quarter period in.</summary>
		static double phase(double c, ref double a, double p)
		{
			if (a == 0 || a < Math.Abs(c)) { a = c; return p / 4; }
			return p / (2 * Math.PI) * Math.Asin(c / a);
		}
	}

	/// <summary>Runs an easing from fromValue to endValue over durationMillis: one step a frame on the main
	/// looper, each reported to the callback with the value before it; stop() ends the running one.</summary>
	public sealed class EasingManager
	{
		public interface EasingCallback
		{
			void onEasingValueChanged(double value, double oldValue);
			void onEasingStarted(double value);
			void onEasingFinished(double value);
		}

		public sealed class EaseType
		{
			public static readonly EaseType EaseIn = new EaseType("EaseIn");
			public static readonly EaseType EaseOut = new EaseType("EaseOut");
			public static readonly EaseType EaseInOut = new EaseType("EaseInOut");
			public static readonly EaseType EaseNone = new EaseType("EaseNone");
			static readonly EaseType[] All = { EaseIn, EaseOut, EaseInOut, EaseNone };

			readonly string mName;
			EaseType(string name) { mName = name; }

			public static EaseType[] values() => (EaseType[])All.Clone();
			/// <summary>
			/// Unlike Java's generated valueOf, a null name throws IllegalArgumentException here
			/// rather than NullPointerException, and the message gives only "EaseType." and the
			/// name, where Java writes the class's full canonical name.
			/// </summary>
			public static EaseType valueOf(string name)
				=> Array.Find(All, e => e.mName == name) ?? throw new Java.Lang.IllegalArgumentException("No enum constant EaseType." + name);
			public override string ToString() => mName;
		}

		const int FrameMillis = 16;

		readonly EasingCallback mCallback;
		readonly Handler mHandler = new Handler(Looper.MainLooper);
		volatile int mRun;   // the current animation; tickers of a stopped or restarted one see another number and end
		Easing mEasing;
		EaseType mType;
		double mFrom, mTo, mValue;
		int mDuration;
		long mStartTime;

		public EasingManager(EasingCallback callback) { mCallback = callback; }

		public void start(Type clazz, EaseType type, double fromValue, double endValue, int durationMillis)
			=> start(clazz, type, fromValue, endValue, durationMillis, 0);

		public void start(Type clazz, EaseType type, double fromValue, double endValue, int durationMillis, long delayMillis)
		{
			Interlocked.Increment(ref mRun);
			mEasing = (Easing)Activator.CreateInstance(clazz);
			mType = type;
			mFrom = fromValue;
			mTo = endValue;
			mDuration = durationMillis;
			mHandler.PostDelayed(new TickerStart(this, fromValue).run, delayMillis);
		}

		public void stop() => Interlocked.Increment(ref mRun);

		double valueAt(double t)
		{
			double c = mTo - mFrom;
			if (mType == EaseType.EaseIn) return mEasing.easeIn(t, mFrom, c, mDuration);
			if (mType == EaseType.EaseOut) return mEasing.easeOut(t, mFrom, c, mDuration);
			if (mType == EaseType.EaseInOut) return mEasing.easeInOut(t, mFrom, c, mDuration);
			return c * t / mDuration + mFrom;
		}

		/// <summary>Starts the animation: reports the start value, then ticks.</summary>
		public class TickerStart
		{
			readonly EasingManager mManager;
			readonly double mValue;
			readonly int mRun;

			public TickerStart(EasingManager manager, double value)
			{
				mManager = manager;
				mValue = value;
				mRun = manager.mRun;
			}

			public void run()
			{
				var m = mManager;
				if (mRun != m.mRun) return;
				m.mStartTime = System.Environment.TickCount64;
				m.mValue = mValue;
				m.mCallback.onEasingStarted(mValue);
				m.mHandler.Post(new Ticker(m, mRun).run);
			}
		}

		/// <summary>One step: the eased value at the time elapsed; at the end the end value, and finished.</summary>
		public class Ticker
		{
			readonly EasingManager mManager;
			readonly int mRun;

			internal Ticker(EasingManager manager, int run)
			{
				mManager = manager;
				mRun = run;
			}

			public void run()
			{
				var m = mManager;
				if (mRun != m.mRun) return;
				long elapsed = System.Environment.TickCount64 - m.mStartTime;
				double oldValue = m.mValue;
				if (elapsed >= m.mDuration)
				{
					m.mValue = m.mTo;
					m.mCallback.onEasingValueChanged(m.mTo, oldValue);
					m.mCallback.onEasingFinished(m.mTo);
					return;
				}
				m.mValue = m.valueAt(elapsed);
				m.mCallback.onEasingValueChanged(m.mValue, oldValue);
				m.mHandler.PostDelayed(run, FrameMillis);
			}
		}
	}
}
