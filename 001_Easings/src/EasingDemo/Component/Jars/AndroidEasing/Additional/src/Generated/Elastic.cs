/*
 * Exposes a Java easing class to managed code. Each managed method packs its double arguments into
 * a JNI argument array and has the Java runtime run the Java method of the same name and
 * signature, returning the double it yields. A shared _members table supplies the Java class
 * handle and resolves method IDs from the name.signature strings. For each method, a static
 * delegate and an n_ callback form the reverse path, so Java can reach a managed override in a
 * subclass. EaseIn, EaseInOut and EaseOut each come in a four-double form, which implements
 * IEasing, and in a six-double overload.
 */
using System;
using Android.Runtime;
using Java.Interop;
using Android.Views;

namespace Norlarix.EasingLib {
	// Metadata.xml XPath class reference: path="/api/package[@name='it.norlarix.android.library.easing']/class[@name='Elastic']"
	[global::Android.Runtime.Register ("it/norlarix/android/library/easing/Elastic", DoNotGenerateAcw=true)]
	public class Elastic : global::Java.Lang.Object, global::Norlarix.EasingLib.IEasing {

		/// <summary>
		/// _members is shared by every Elastic instance and ties the Java class name to this
		/// managed type. Every member below resolves the Java class and method IDs through it, so
		/// the string must name the Java class that declares the methods called here.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("it/norlarix/android/library/easing/Elastic", typeof (Elastic));

		/// <summary>
		/// The new modifier hides the inherited class_ref, and this one returns the JNI handle of
		/// the Java class held by _members.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returning the shared table tells the Java.Interop runtime which Java class and method
		/// cache belong to this peer type.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType are both read from _members, so the Java class and the
		/// managed type the runtime compares against stay in step.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object instead of creating one. The runtime uses it when a Java
		/// reference must be surfaced as an Elastic, and transfer says whether the wrapper takes
		/// over the JNI reference.
		/// </summary>
		protected Elastic (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		// Metadata.xml XPath constructor reference: path="/api/package[@name='it.norlarix.android.library.easing']/class[@name='Elastic']/constructor[@name='Elastic' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe Elastic () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means a Java object already exists for this managed instance, as
			// when the Java side constructs a managed subclass and activates its peer. Creating
			// another object here would pair the instance with a second Java object.
			if (Handle != IntPtr.Zero)
				return;

			global::Java.Interop.JniObjectReference o;
			// Creation is split in two. StartCreateInstance obtains the Java object for GetType(),
			// which may be a managed subclass, and SetHandle binds it before FinishCreateInstance
			// runs the no-argument constructor. A Java constructor that calls back into overridden
			// managed methods therefore finds the peer already bound.
			o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			// TransferLocalRef lets the wrapper take ownership of the local reference in o, so o
			// must not be deleted by this code afterwards.
			SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// Cached delegate for the native-to-managed path of easeIn(DDDD). It stays null until the
		/// runtime first asks for the handler.
		/// </summary>
		static Delegate cb_easeIn_DDDD;
#pragma warning disable 0169
		/// <summary>
		/// The Register attribute on EaseIn names this method. The runtime calls it when
		/// registering native methods for a managed subclass that overrides EaseIn. The delegate is
		/// built on the first request and reused for every later one.
		/// </summary>
		static Delegate GetEaseIn_DDDDHandler ()
		{
			if (cb_easeIn_DDDD == null)
				cb_easeIn_DDDD = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, double, double, double, double, double>) n_EaseIn_DDDD);
			return cb_easeIn_DDDD;
		}

		/// <summary>
		/// Entry point that Java calls for a managed override. DoNotTransfer leaves the
		/// native__this reference owned by the JNI caller, and the call goes through the virtual
		/// EaseIn so the subclass override computes the result.
		/// </summary>
		static double n_EaseIn_DDDD (IntPtr jnienv, IntPtr native__this, double time, double start, double end, double duration)
		{
			global::Norlarix.EasingLib.Elastic __this = global::Java.Lang.Object.GetObject<global::Norlarix.EasingLib.Elastic> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.EaseIn (time, start, end, duration);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.easing']/class[@name='Elastic']/method[@name='easeIn' and count(parameter)=4 and parameter[1][@type='double'] and parameter[2][@type='double'] and parameter[3][@type='double'] and parameter[4][@type='double']]"
		[Register ("easeIn", "(DDDD)D", "GetEaseIn_DDDDHandler")]
		public virtual unsafe double EaseIn (double time, double start, double end, double duration)
		{
			// The id joins the Java method name and its JNI descriptor with a dot. (DDDD)D means
			// four doubles in and one double out, and _members caches the method ID under this
			// key.
			const string __id = "easeIn.(DDDD)D";

			try {
				// Arguments are laid out on the stack in Java parameter order. All four are
				// doubles, so swapping two entries would compile and silently swap the meaning of
				// the values.
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (time);
				__args [1] = new JniArgumentValue (start);
				__args [2] = new JniArgumentValue (end);
				__args [3] = new JniArgumentValue (duration);
				// When this object is exactly an Elastic, the call is virtual and Java picks the
				// implementation. For a managed subclass, the Java method of Elastic is called
				// non-virtually, so an override that calls base.EaseIn reaches the Java code
				// instead of recursing.
				var __rm = _members.InstanceMethods.InvokeVirtualDoubleMethod (__id, this, __args);
				return __rm;
			} finally {
			}
		}

		/// <summary>
		/// Delegate cache for the six-double easeIn overload. It is kept apart from cb_easeIn_DDDD
		/// because the two signatures need different callback shapes.
		/// </summary>
		static Delegate cb_easeIn_DDDDDD;
#pragma warning disable 0169
		static Delegate GetEaseIn_DDDDDDHandler ()
		{
			if (cb_easeIn_DDDDDD == null)
				cb_easeIn_DDDDDD = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, double, double, double, double, double, double, double>) n_EaseIn_DDDDDD);
			return cb_easeIn_DDDDDD;
		}

		/// <summary>
		/// Java-to-managed bridge for the six-argument easeIn. Arguments arrive in the order t, b,
		/// c, d, a, p and are forwarded unchanged to the virtual overload.
		/// </summary>
		static double n_EaseIn_DDDDDD (IntPtr jnienv, IntPtr native__this, double t, double b, double c, double d, double a, double p)
		{
			global::Norlarix.EasingLib.Elastic __this = global::Java.Lang.Object.GetObject<global::Norlarix.EasingLib.Elastic> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.EaseIn (t, b, c, d, a, p);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.easing']/class[@name='Elastic']/method[@name='easeIn' and count(parameter)=6 and parameter[1][@type='double'] and parameter[2][@type='double'] and parameter[3][@type='double'] and parameter[4][@type='double'] and parameter[5][@type='double'] and parameter[6][@type='double']]"
		[Register ("easeIn", "(DDDDDD)D", "GetEaseIn_DDDDDDHandler")]
		public virtual unsafe double EaseIn (double t, double b, double c, double d, double a, double p)
		{
			// This key differs from the four-double one only by its descriptor, which is how
			// _members tells the two easeIn overloads apart.
			const string __id = "easeIn.(DDDDDD)D";

			try {
				// The six slots are filled in Java signature order, with a and p taking the last
				// two.
				JniArgumentValue* __args = stackalloc JniArgumentValue [6];
				__args [0] = new JniArgumentValue (t);
				__args [1] = new JniArgumentValue (b);
				__args [2] = new JniArgumentValue (c);
				__args [3] = new JniArgumentValue (d);
				__args [4] = new JniArgumentValue (a);
				__args [5] = new JniArgumentValue (p);
				var __rm = _members.InstanceMethods.InvokeVirtualDoubleMethod (__id, this, __args);
				return __rm;
			} finally {
			}
		}

		/// <summary>
		/// Callback cache for easeInOut(DDDD), built once on request in the same way as the easeIn
		/// handlers.
		/// </summary>
		static Delegate cb_easeInOut_DDDD;
#pragma warning disable 0169
		static Delegate GetEaseInOut_DDDDHandler ()
		{
			if (cb_easeInOut_DDDD == null)
				cb_easeInOut_DDDD = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, double, double, double, double, double>) n_EaseInOut_DDDD);
			return cb_easeInOut_DDDD;
		}

		/// <summary>
		/// The parameters here are named t, b, c, d, but they hold the same positions as time,
		/// start, end, duration in IEasing.EaseInOut, which this binding implements.
		/// </summary>
		static double n_EaseInOut_DDDD (IntPtr jnienv, IntPtr native__this, double t, double b, double c, double d)
		{
			global::Norlarix.EasingLib.Elastic __this = global::Java.Lang.Object.GetObject<global::Norlarix.EasingLib.Elastic> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.EaseInOut (t, b, c, d);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.easing']/class[@name='Elastic']/method[@name='easeInOut' and count(parameter)=4 and parameter[1][@type='double'] and parameter[2][@type='double'] and parameter[3][@type='double'] and parameter[4][@type='double']]"
		[Register ("easeInOut", "(DDDD)D", "GetEaseInOut_DDDDHandler")]
		public virtual unsafe double EaseInOut (double t, double b, double c, double d)
		{
			// Key for the four-double easeInOut. The Register attribute above carries the same
			// name and descriptor.
			const string __id = "easeInOut.(DDDD)D";

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (t);
				__args [1] = new JniArgumentValue (b);
				__args [2] = new JniArgumentValue (c);
				__args [3] = new JniArgumentValue (d);
				var __rm = _members.InstanceMethods.InvokeVirtualDoubleMethod (__id, this, __args);
				return __rm;
			} finally {
			}
		}

		/// <summary>
		/// Each distinct Java signature owns one delegate field, so the six-double easeInOut gets
		/// its own.
		/// </summary>
		static Delegate cb_easeInOut_DDDDDD;
#pragma warning disable 0169
		static Delegate GetEaseInOut_DDDDDDHandler ()
		{
			if (cb_easeInOut_DDDDDD == null)
				cb_easeInOut_DDDDDD = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, double, double, double, double, double, double, double>) n_EaseInOut_DDDDDD);
			return cb_easeInOut_DDDDDD;
		}

		static double n_EaseInOut_DDDDDD (IntPtr jnienv, IntPtr native__this, double t, double b, double c, double d, double a, double p)
		{
			global::Norlarix.EasingLib.Elastic __this = global::Java.Lang.Object.GetObject<global::Norlarix.EasingLib.Elastic> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.EaseInOut (t, b, c, d, a, p);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.easing']/class[@name='Elastic']/method[@name='easeInOut' and count(parameter)=6 and parameter[1][@type='double'] and parameter[2][@type='double'] and parameter[3][@type='double'] and parameter[4][@type='double'] and parameter[5][@type='double'] and parameter[6][@type='double']]"
		[Register ("easeInOut", "(DDDDDD)D", "GetEaseInOut_DDDDDDHandler")]
		public virtual unsafe double EaseInOut (double t, double b, double c, double d, double a, double p)
		{
			const string __id = "easeInOut.(DDDDDD)D";

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [6];
				__args [0] = new JniArgumentValue (t);
				__args [1] = new JniArgumentValue (b);
				__args [2] = new JniArgumentValue (c);
				__args [3] = new JniArgumentValue (d);
				__args [4] = new JniArgumentValue (a);
				__args [5] = new JniArgumentValue (p);
				// Returns the double that the Java easeInOut computes. No managed-side checks are
				// made on the inputs, so a value such as a zero d reaches Java unchanged.
				var __rm = _members.InstanceMethods.InvokeVirtualDoubleMethod (__id, this, __args);
				return __rm;
			} finally {
			}
		}

		/// <summary>
		/// Delegate cache for easeOut(DDDD), the last of the three IEasing methods this class
		/// binds.
		/// </summary>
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
			global::Norlarix.EasingLib.Elastic __this = global::Java.Lang.Object.GetObject<global::Norlarix.EasingLib.Elastic> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.EaseOut (time, start, end, duration);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.easing']/class[@name='Elastic']/method[@name='easeOut' and count(parameter)=4 and parameter[1][@type='double'] and parameter[2][@type='double'] and parameter[3][@type='double'] and parameter[4][@type='double']]"
		[Register ("easeOut", "(DDDD)D", "GetEaseOut_DDDDHandler")]
		public virtual unsafe double EaseOut (double time, double start, double end, double duration)
		{
			// Key for the four-double easeOut. Together with the four-double EaseIn and EaseInOut
			// above, this method satisfies IEasing.
			const string __id = "easeOut.(DDDD)D";

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (time);
				__args [1] = new JniArgumentValue (start);
				__args [2] = new JniArgumentValue (end);
				__args [3] = new JniArgumentValue (duration);
				var __rm = _members.InstanceMethods.InvokeVirtualDoubleMethod (__id, this, __args);
				return __rm;
			} finally {
			}
		}

		static Delegate cb_easeOut_DDDDDD;
#pragma warning disable 0169
		static Delegate GetEaseOut_DDDDDDHandler ()
		{
			if (cb_easeOut_DDDDDD == null)
				cb_easeOut_DDDDDD = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, double, double, double, double, double, double, double>) n_EaseOut_DDDDDD);
			return cb_easeOut_DDDDDD;
		}

		/// <summary>
		/// Forwards the six-double easeOut call from Java to the managed virtual overload, so a
		/// subclass override answers it.
		/// </summary>
		static double n_EaseOut_DDDDDD (IntPtr jnienv, IntPtr native__this, double t, double b, double c, double d, double a, double p)
		{
			global::Norlarix.EasingLib.Elastic __this = global::Java.Lang.Object.GetObject<global::Norlarix.EasingLib.Elastic> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.EaseOut (t, b, c, d, a, p);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.easing']/class[@name='Elastic']/method[@name='easeOut' and count(parameter)=6 and parameter[1][@type='double'] and parameter[2][@type='double'] and parameter[3][@type='double'] and parameter[4][@type='double'] and parameter[5][@type='double'] and parameter[6][@type='double']]"
		[Register ("easeOut", "(DDDDDD)D", "GetEaseOut_DDDDDDHandler")]
		public virtual unsafe double EaseOut (double t, double b, double c, double d, double a, double p)
		{
			const string __id = "easeOut.(DDDDDD)D";

			try {
				// Six arguments in Java parameter order, the same layout as the other six-double
				// overloads.
				JniArgumentValue* __args = stackalloc JniArgumentValue [6];
				__args [0] = new JniArgumentValue (t);
				__args [1] = new JniArgumentValue (b);
				__args [2] = new JniArgumentValue (c);
				__args [3] = new JniArgumentValue (d);
				__args [4] = new JniArgumentValue (a);
				__args [5] = new JniArgumentValue (p);
				var __rm = _members.InstanceMethods.InvokeVirtualDoubleMethod (__id, this, __args);
				return __rm;
			} finally {
			}
		}

	}
}
