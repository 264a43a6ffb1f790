/*
 * Exposes the Java Sine class as a managed peer whose three easing methods each turn four doubles
 * into one double. Managed calls to EaseIn, EaseOut and EaseInOut go to Java through the static
 * _members table shared across instances. Java calls into managed overrides arrive through the n_
 * callbacks, whose delegates the Get...Handler methods build once and keep. Before any easing
 * call, the public constructor must bind a Java instance, since every call runs on this peer's
 * handle.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Norlarix.EasingLib;

[global::Android.Runtime.Register("it/norlarix/android/library/easing/Sine", DoNotGenerateAcw=true)]
public class Sine : global::Java.Lang.Object, global::Norlarix.EasingLib.IEasing {
	/// <summary>
	/// Member table shared by every Sine instance and tied to the Java class by name; used by the
	/// constructor and all invoke calls.
	/// </summary>
	internal static readonly JniPeerMembers _members = new XAPeerMembers ("it/norlarix/android/library/easing/Sine", typeof (Sine));

	/// <summary>
	/// JNI handle of the Sine Java class, from the shared table.
	/// </summary>
	internal static IntPtr class_ref {
		get {
			return _members.JniPeerType.PeerReference.Handle;
		}
	}

	public override global::Java.Interop.JniPeerMembers JniPeerMembers {
		get { return _members; }
	}

	/// <summary>
	/// ThresholdClass and ThresholdType give the Java.Lang.Object base this binding's Java class
	/// and managed type.
	/// </summary>
	protected override IntPtr ThresholdClass {
		get { return _members.JniPeerType.PeerReference.Handle; }
	}

	protected override global::System.Type ThresholdType {
		get { return _members.ManagedPeerType; }
	}

	/// <summary>
	/// Wraps an existing Java object, with the transfer value deciding ownership of the incoming
	/// reference.
	/// </summary>
	protected Sine (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

	[global::Android.Runtime.Register (".ctor", "()V", "")]
	public unsafe Sine () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		// An existing handle means a Java object is already bound, so no new one is created.
		if (Handle != IntPtr.Zero)
			return;

		try {
			// The runtime type is passed so a managed subclass starts its own Java counterpart
			// instead of a plain Sine.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
			// TransferLocalRef gives the peer ownership of the new reference, and
			// FinishCreateInstance follows so it acts on the bound object.
			SetHandle (
					__r.Handle,
					JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		} finally {
		}
	}

	/// <summary>
	/// Built on first use and cached; the Register attribute on EaseIn names GetEaseIn_DDDDHandler
	/// for Java calls into an override.
	/// </summary>
	static Delegate? cb_easeIn_DDDD;
	static Delegate GetEaseIn_DDDDHandler ()
	{
		if (cb_easeIn_DDDD == null)
			cb_easeIn_DDDD = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, double, double, double, double, double>) n_EaseIn_DDDD);
		return cb_easeIn_DDDD;
	}

	/// <summary>
	/// Java entry: resolves native__this to its managed Sine without taking ownership, then calls
	/// the virtual EaseIn so an override runs.
	/// </summary>
	static double n_EaseIn_DDDD (IntPtr jnienv, IntPtr native__this, double t, double b, double c, double d)
	{
		var __this = global::Java.Lang.Object.GetObject<global::Norlarix.EasingLib.Sine> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.EaseIn (t, b, c, d);
	}

	[global::Android.Runtime.Register ("easeIn", "(DDDD)D", "GetEaseIn_DDDDHandler")]
	public virtual unsafe double EaseIn (double t, double b, double c, double d)
	{
		const string __id = "easeIn.(DDDD)D";

		// Arguments go on the stack in the order t, b, c, d to match (DDDD)D, avoiding a heap
		// allocation on each call.
		var __args = stackalloc JniArgumentValue [4];
		__args [0] = new JniArgumentValue (t);
		__args [1] = new JniArgumentValue (b);
		__args [2] = new JniArgumentValue (c);
		__args [3] = new JniArgumentValue (d);
		try {
			// Calls the Java easeIn named by __id and returns its double untouched; the easing
			// math runs in Java.
			return _members.InstanceMethods.InvokeVirtualDoubleMethod (__id, this, __args);
		} finally {
		}
	}

	static Delegate? cb_easeInOut_DDDD;
	/// <summary>
	/// Lazy delegate cache for easeInOut, same as for EaseIn.
	/// </summary>
	static Delegate GetEaseInOut_DDDDHandler ()
	{
		if (cb_easeInOut_DDDD == null)
			cb_easeInOut_DDDD = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, double, double, double, double, double>) n_EaseInOut_DDDD);
		return cb_easeInOut_DDDD;
	}

	/// <summary>
	/// Java-to-managed path for easeInOut; the reference is not taken over.
	/// </summary>
	static double n_EaseInOut_DDDD (IntPtr jnienv, IntPtr native__this, double t, double b, double c, double d)
	{
		var __this = global::Java.Lang.Object.GetObject<global::Norlarix.EasingLib.Sine> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.EaseInOut (t, b, c, d);
	}

	[global::Android.Runtime.Register ("easeInOut", "(DDDD)D", "GetEaseInOut_DDDDHandler")]
	public virtual unsafe double EaseInOut (double t, double b, double c, double d)
	{
		const string __id = "easeInOut.(DDDD)D";

		// Keep the order t, b, c, d so it matches the signature in __id.
		var __args = stackalloc JniArgumentValue [4];
		__args [0] = new JniArgumentValue (t);
		__args [1] = new JniArgumentValue (b);
		__args [2] = new JniArgumentValue (c);
		__args [3] = new JniArgumentValue (d);
		try {
			return _members.InstanceMethods.InvokeVirtualDoubleMethod (__id, this, __args);
		} finally {
		}
	}

	static Delegate? cb_easeOut_DDDD;
	/// <summary>
	/// Lazy delegate cache for easeOut, reused after the first build.
	/// </summary>
	static Delegate GetEaseOut_DDDDHandler ()
	{
		if (cb_easeOut_DDDD == null)
			cb_easeOut_DDDD = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, double, double, double, double, double>) n_EaseOut_DDDD);
		return cb_easeOut_DDDD;
	}

	/// <summary>
	/// Java-to-managed path for easeOut, ending in the virtual managed method.
	/// </summary>
	static double n_EaseOut_DDDD (IntPtr jnienv, IntPtr native__this, double t, double b, double c, double d)
	{
		var __this = global::Java.Lang.Object.GetObject<global::Norlarix.EasingLib.Sine> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.EaseOut (t, b, c, d);
	}

	[global::Android.Runtime.Register ("easeOut", "(DDDD)D", "GetEaseOut_DDDDHandler")]
	public virtual unsafe double EaseOut (double t, double b, double c, double d)
	{
		const string __id = "easeOut.(DDDD)D";

		var __args = stackalloc JniArgumentValue [4];
		__args [0] = new JniArgumentValue (t);
		__args [1] = new JniArgumentValue (b);
		__args [2] = new JniArgumentValue (c);
		__args [3] = new JniArgumentValue (d);
		try {
			// Returns the Java easeOut result for the four arguments unchanged.
			return _members.InstanceMethods.InvokeVirtualDoubleMethod (__id, this, __args);
		} finally {
		}
	}

}
