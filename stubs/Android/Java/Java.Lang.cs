// Stand-in for Java.Lang (Mono.Android): the peer base class Java.Lang.Object, and the few java.lang
// helpers the app calls (JavaSystem, Math, Exception, IllegalArgumentException, IRunnable).
using System;
using System.Threading;
using Android.Runtime;

namespace Java.Lang
{
	/// <summary>Base of every Java peer. Here a plain managed object with a unique non-zero Handle that
	/// turns to zero when disposed.</summary>
	public class Object : IJavaObject, IDisposable
	{
		static long _nextHandle = 0x1000;
		IntPtr _handle;

		public Object() { SetHandle(new IntPtr(Interlocked.Increment(ref _nextHandle)), JniHandleOwnership.TransferLocalRef); }

		/// <summary>Peer of a Java object of the JNI stand-in (Runtime/Jni.cs); a zero handle is set later (SetHandle).</summary>
		public Object(IntPtr handle, JniHandleOwnership transfer) { SetHandle(handle, transfer); }

		public IntPtr Handle => _handle;

		protected void SetHandle(IntPtr value, JniHandleOwnership transfer) { _handle = value; Java.Interop.JavaVM.AddPeer(this, value, transfer); }

		static readonly Java.Interop.JniPeerMembers _members = new Java.Interop.JniPeerMembers("java/lang/Object", typeof(Object));
		public virtual Java.Interop.JniPeerMembers JniPeerMembers => _members;
		protected virtual IntPtr ThresholdClass => JniPeerMembers.JniPeerType.PeerReference.Handle;
		protected virtual Type ThresholdType => JniPeerMembers.ManagedPeerType;

		public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class => (T)Java.Interop.JavaVM.GetObject(handle, transfer, typeof(T));
		public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class => GetObject<T>(handle, transfer);

		public virtual void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing) { Java.Interop.JavaVM.RemovePeer(this, _handle); _handle = IntPtr.Zero; }

		/// <summary>Java's toString.</summary>
		public override string ToString() => GetType().FullName;
	}

	public interface ICharSequence : IJavaObject
	{
		int Length();
		char CharAt(int index);
	}

	public sealed class String : Object, ICharSequence
	{
		readonly string _value;
		public String(string value) { _value = value ?? ""; }
		public int Length() => _value.Length;
		public char CharAt(int index) => _value[index];
		public override string ToString() => _value;
		public override bool Equals(object obj) => obj is String s && s._value == _value;
		public override int GetHashCode() => _value.GetHashCode();
	}

	public interface IRunnable : IJavaObject
	{
		void Run();
	}

	public sealed class Runnable : Object, IRunnable
	{
		readonly Action _action;
		public Runnable(Action action) { _action = action; }
		public void Run() => _action?.Invoke();
	}

	public static class JavaSystem
	{
		public static long CurrentTimeMillis() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		public static long NanoTime() => System.Diagnostics.Stopwatch.GetTimestamp() * (1_000_000_000L / System.Diagnostics.Stopwatch.Frequency);
	}

	public static class Math
	{
		public static double ToRadians(double angdeg) => angdeg / 180.0 * System.Math.PI;
		public static double ToDegrees(double angrad) => angrad * 180.0 / System.Math.PI;
	}

	public class Throwable : System.Exception
	{
		public Throwable() { }
		public Throwable(string message) : base(message) { }
		public Throwable(string message, System.Exception inner) : base(message, inner) { }
	}

	public class Exception : Throwable
	{
		public Exception() { }
		public Exception(string message) : base(message) { }
	}

	public class RuntimeException : Exception
	{
		public RuntimeException() { }
		public RuntimeException(string message) : base(message) { }
	}

	public class IllegalArgumentException : RuntimeException
	{
		public IllegalArgumentException() { }
		public IllegalArgumentException(string message) : base(message) { }
	}

	public class IllegalStateException : RuntimeException
	{
		public IllegalStateException() { }
		public IllegalStateException(string message) : base(message) { }
	}
}
