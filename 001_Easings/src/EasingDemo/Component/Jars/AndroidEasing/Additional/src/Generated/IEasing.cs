/*
 * Declares the managed face of a Java interface with three four-double easing methods. It also
 * declares an internal invoker that implements the interface for Java objects that have no
 * dedicated managed class. At construction, the invoker checks that the handle is an instance of
 * the Java interface and keeps a global reference to the object's concrete Java class. It resolves
 * each method ID from that class on first use. Static handler and n_ callbacks let a managed class
 * that implements IEasing be called from Java, and disposing the invoker releases the class
 * reference.
 */
using System;
using Android.Runtime;
using Java.Interop;
using Android.Views;

namespace Norlarix.EasingLib {
	// Metadata.xml XPath interface reference: path="/api/package[@name='it.norlarix.android.library.easing']/interface[@name='Easing']"
	[Register ("it/norlarix/android/library/easing/Easing", "", "Norlarix.EasingLib.IEasingInvoker")]
	public interface IEasing : IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.easing']/interface[@name='Easing']/method[@name='easeIn' and count(parameter)=4 and parameter[1][@type='double'] and parameter[2][@type='double'] and parameter[3][@type='double'] and parameter[4][@type='double']]"
		[Register ("easeIn", "(DDDD)D", "GetEaseIn_DDDDHandler:Norlarix.EasingLib.IEasingInvoker, AndroidEasing")]
		double EaseIn (double time, double start, double end, double duration);

		// Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.easing']/interface[@name='Easing']/method[@name='easeInOut' and count(parameter)=4 and parameter[1][@type='double'] and parameter[2][@type='double'] and parameter[3][@type='double'] and parameter[4][@type='double']]"
		[Register ("easeInOut", "(DDDD)D", "GetEaseInOut_DDDDHandler:Norlarix.EasingLib.IEasingInvoker, AndroidEasing")]
		double EaseInOut (double time, double start, double end, double duration);

		// Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.easing']/interface[@name='Easing']/method[@name='easeOut' and count(parameter)=4 and parameter[1][@type='double'] and parameter[2][@type='double'] and parameter[3][@type='double'] and parameter[4][@type='double']]"
		[Register ("easeOut", "(DDDD)D", "GetEaseOut_DDDDHandler:Norlarix.EasingLib.IEasingInvoker, AndroidEasing")]
		double EaseOut (double time, double start, double end, double duration);

	}

	/// <summary>
	/// IEasingInvoker wraps a Java object that implements the interface. The Register attribute on
	/// IEasing names this type, so the runtime can build one when it has no closer managed type for
	/// the object.
	/// </summary>
	[global:: Android.Runtime.Register ("it/norlarix/android/library/easing/Easing", DoNotGenerateAcw=true)]
	internal class IEasingInvoker : global::Java.Lang.Object, IEasing {

		/// <summary>
		/// Unlike the concrete classes, this uses a plain JniPeerMembers keyed on the interface
		/// name. Its method IDs come instead from the per-instance class_ref.
		/// </summary>
		internal static readonly JniPeerMembers _members = new JniPeerMembers ("it/norlarix/android/library/easing/Easing", typeof (IEasingInvoker));

		/// <summary>
		/// JNI handle of the Java interface itself, used by Validate for the instance-of test.
		/// </summary>
		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get {
				return _members;
			}
		}

		/// <summary>
		/// Returns the concrete Java class of the wrapped object rather than the interface, so
		/// class-level lookups target the real implementation.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get {
				return class_ref;
			}
		}

		protected override global::System.Type ThresholdType {
			get {
				return _members.ManagedPeerType;
			}
		}

		/// <summary>
		/// Global reference to the wrapped object's runtime class. It is set in the constructor,
		/// released in Dispose, and zero after disposal.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Turns a raw handle into an IEasing, and the transfer value decides who owns the
		/// reference.
		/// </summary>
		public static IEasing GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Norlarix.EasingLib.IEasing> (handle, transfer);
		}

		/// <summary>
		/// Runs before the base constructor stores the handle. A handle whose object is not an
		/// instance of the Java interface is rejected with an InvalidCastException that names both
		/// classes, and no wrapper is built.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref)) {
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "it.norlarix.android.library.easing.Easing"));
			}
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Deletes the global class reference and then zeroes the field, so a repeated Dispose
			// does not delete the same reference twice. base.Dispose then releases the object
			// handle.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IEasingInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference that lapses when the current JNI frame
			// ends. It is promoted to a global reference for the wrapper's lifetime, and the local
			// reference is freed at once.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}
		static Delegate cb_easeIn_DDDD;
#pragma warning disable 0169
		/// <summary>
		/// The Register attributes of IEasing name this method together with its type and assembly.
		/// It serves managed classes that implement the interface and must be called from Java.
		/// </summary>
		static Delegate GetEaseIn_DDDDHandler ()
		{
			if (cb_easeIn_DDDD == null)
				cb_easeIn_DDDD = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, double, double, double, double, double>) n_EaseIn_DDDD);
			return cb_easeIn_DDDD;
		}

		static double n_EaseIn_DDDD (IntPtr jnienv, IntPtr native__this, double time, double start, double end, double duration)
		{
			// Resolves the managed IEasing for the Java reference and calls the interface method,
			// so whichever managed implementation is bound answers the call.
			global::Norlarix.EasingLib.IEasing __this = global::Java.Lang.Object.GetObject<global::Norlarix.EasingLib.IEasing> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.EaseIn (time, start, end, duration);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID cache for easeIn, kept per instance because it is looked up from this
		/// instance's class_ref.
		/// </summary>
		IntPtr id_easeIn_DDDD;
		public unsafe double EaseIn (double time, double start, double end, double duration)
		{
			// The first call looks up the ID by name and descriptor on the concrete class, and
			// later calls on this instance reuse it.
			if (id_easeIn_DDDD == IntPtr.Zero)
				id_easeIn_DDDD = JNIEnv.GetMethodID (class_ref, "easeIn", "(DDDD)D");
			JValue* __args = stackalloc JValue [4];
			__args [0] = new JValue (time);
			__args [1] = new JValue (start);
			__args [2] = new JValue (end);
			__args [3] = new JValue (duration);
			// A virtual JNI call on the wrapped object, so Java chooses the implementation of the
			// object's own class.
			double __ret = JNIEnv.CallDoubleMethod  (Handle, id_easeIn_DDDD, __args);
			return __ret;
		}

		static Delegate cb_easeInOut_DDDD;
#pragma warning disable 0169
		static Delegate GetEaseInOut_DDDDHandler ()
		{
			if (cb_easeInOut_DDDD == null)
				cb_easeInOut_DDDD = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, double, double, double, double, double>) n_EaseInOut_DDDD);
			return cb_easeInOut_DDDD;
		}

		static double n_EaseInOut_DDDD (IntPtr jnienv, IntPtr native__this, double time, double start, double end, double duration)
		{
			global::Norlarix.EasingLib.IEasing __this = global::Java.Lang.Object.GetObject<global::Norlarix.EasingLib.IEasing> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.EaseInOut (time, start, end, duration);
		}
#pragma warning restore 0169

		/// <summary>
		/// Same lazy lookup as for easeIn, stored in its own field because each method has a
		/// separate ID.
		/// </summary>
		IntPtr id_easeInOut_DDDD;
		public unsafe double EaseInOut (double time, double start, double end, double duration)
		{
			if (id_easeInOut_DDDD == IntPtr.Zero)
				id_easeInOut_DDDD = JNIEnv.GetMethodID (class_ref, "easeInOut", "(DDDD)D");
			JValue* __args = stackalloc JValue [4];
			__args [0] = new JValue (time);
			__args [1] = new JValue (start);
			__args [2] = new JValue (end);
			__args [3] = new JValue (duration);
			double __ret = JNIEnv.CallDoubleMethod  (Handle, id_easeInOut_DDDD, __args);
			return __ret;
		}

		static Delegate cb_easeOut_DDDD;
#pragma warning disable 0169
		static Delegate GetEaseOut_DDDDHandler ()
		{
			if (cb_easeOut_DDDD == null)
				cb_easeOut_DDDD = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, double, double, double, double, double>) n_EaseOut_DDDD);
			return cb_easeOut_DDDD;
		}

		static double n_EaseOut_DDDD (IntPtr jnienv, IntPtr native__this, double time, double start, double end, double duration)
		{
			global::Norlarix.EasingLib.IEasing __this = global::Java.Lang.Object.GetObject<global::Norlarix.EasingLib.IEasing> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.EaseOut (time, start, end, duration);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached ID for easeOut, filled on the first EaseOut call on this instance.
		/// </summary>
		IntPtr id_easeOut_DDDD;
		public unsafe double EaseOut (double time, double start, double end, double duration)
		{
			if (id_easeOut_DDDD == IntPtr.Zero)
				id_easeOut_DDDD = JNIEnv.GetMethodID (class_ref, "easeOut", "(DDDD)D");
			JValue* __args = stackalloc JValue [4];
			__args [0] = new JValue (time);
			__args [1] = new JValue (start);
			__args [2] = new JValue (end);
			__args [3] = new JValue (duration);
			double __ret = JNIEnv.CallDoubleMethod  (Handle, id_easeOut_DDDD, __args);
			return __ret;
		}
	}
}
