/*
 * Exposes a Java easing animator to managed code through JNI bindings. The EasingManager
 * constructor builds the Java instance around an IEasingCallback. Start passes the ease type,
 * value range, duration and optional delay to the Java start method, and Stop forwards to Java
 * stop. Progress comes back through the callback: EasingCallback routes start, value-change and
 * finish notifications to optional managed actions, while IEasingCallbackInvoker wraps callback
 * objects that live on the Java side. EaseType mirrors a Java enum, and Ticker and TickerStart
 * wrap Java Runnable classes nested in the manager.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Norlarix.EasingLib
{
	/// <summary>Utility that allows to execute an easing animation on a given value</summary>
	[global::Android.Runtime.Register ("it/norlarix/android/library/easing/EasingManager", DoNotGenerateAcw=true)]
	public sealed class EasingManager : global::Java.Lang.Object {

		/// <summary>
		/// JNI class handle of the Java EasingManager class. It is read from the shared static
		/// _members table, not stored per instance.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// JniPeerMembers, ThresholdClass and ThresholdType all resolve through _members, so member
		/// lookups and dispatch for this peer use the bound Java class and this managed type.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Static descriptor that ties the Java class name to this managed type. Every constructor
		/// and instance call below finds its Java method through it by name and JNI signature.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("it/norlarix/android/library/easing/EasingManager", typeof (EasingManager));

		/// <summary>
		/// Wraps an existing Java reference. The transfer value decides whether this peer takes
		/// ownership of that reference or leaves it with the caller.
		/// </summary>
		internal EasingManager (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>A callback triggered between the easing animation steps</summary>
		public sealed class EasingCallback : global::Java.Lang.Object, global::Norlarix.EasingLib.EasingManager.IEasingCallback {
			/// <summary>
			/// Any of the three actions may be null. A notification whose action is null is
			/// ignored, because each callback method below invokes its action through ?. and does
			/// nothing else.
			/// </summary>
			private readonly Action<double, double> _actionOnEasingValueChanged;
			private readonly Action<double> _actionOnEasingStarted;
			private readonly Action<double> _actionOnEasingFinished;

			public EasingCallback (Action<double, double> actionOnEasingValueChanged, Action<double> actionOnEasingStarted, Action<double> actionOnEasingFinished)
			{
				_actionOnEasingValueChanged = actionOnEasingValueChanged;
				_actionOnEasingStarted = actionOnEasingStarted;
				_actionOnEasingFinished = actionOnEasingFinished;
			}

			/// <summary>Called between the easing animation steps</summary>
			/// <param name="value">the current value</param>
			/// <param name="oldValue">the previous value</param>
			public void OnEasingValueChanged (double value, double oldValue)
			{
				// Arguments keep the Java order: the new value comes first, then the previous one.
				_actionOnEasingValueChanged?.Invoke (value, oldValue);
			}

			/// <summary>Called when the easing animation starts</summary>
			/// <param name="value">the starting value of the animation</param>
			public void OnEasingStarted (double value)
			{
				_actionOnEasingStarted?.Invoke (value);
			}

			/// <summary>Called when the easing animation completes</summary>
			/// <param name="value">the end value</param>
			public void OnEasingFinished (double value)
			{
				_actionOnEasingFinished?.Invoke (value);
			}
		}

		/// <summary>
		/// Managed view of a Java object that implements the Java callback interface. Calls made on
		/// it from managed code travel back to that Java object through JNI.
		/// </summary>
		[global::Android.Runtime.Register ("it/norlarix/android/library/easing/EasingManager$EasingCallback", DoNotGenerateAcw=true)]
		internal class IEasingCallbackInvoker : global::Java.Lang.Object, IEasingCallback {

			/// <summary>
			/// Class of the callback interface itself, shared by all instances. Only Validate uses
			/// it, to check objects before wrapping them.
			/// </summary>
			static IntPtr java_class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// Unlike the outer classes, this returns the per-instance class_ref, which is the
			/// runtime class of the wrapped object rather than the interface class.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			internal static readonly JniPeerMembers _members = new JniPeerMembers ("it/norlarix/android/library/easing/EasingManager$EasingCallback", typeof (IEasingCallbackInvoker));

			/// <summary>
			/// Global reference to the wrapped object's runtime class. The constructor creates it,
			/// Dispose deletes it and sets it back to zero.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// Resolves a handle to an existing or new managed peer typed as IEasingCallback. The
			/// new modifier hides the base GetObject.
			/// </summary>
			public static new global::Norlarix.EasingLib.EasingManager.IEasingCallback GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<global::Norlarix.EasingLib.EasingManager.IEasingCallback> (handle, transfer);
			}

			/// <summary>
			/// Runs inside the base-constructor call, before any peer state exists. It throws
			/// InvalidCastException with both class names when the object does not implement the
			/// Java callback interface, so no invoker is built around the wrong type.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "it.norlarix.android.library.easing.EasingManager.EasingCallback"));
				return handle;
			}

			/// <summary>
			/// Checking for zero and then clearing the field means a second Dispose does not delete
			/// the global reference twice. The base class then releases the object handle itself.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			public IEasingCallbackInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// GetObjectClass returns a local reference, which is valid only in the current JNI
				// frame. It is promoted to a global reference so class_ref outlives the frame, and
				// the local reference is freed at once so it does not occupy the local reference
				// table.
				IntPtr jclass = JNIEnv.GetObjectClass (Handle);
				class_ref = JNIEnv.NewGlobalRef (jclass);
				JNIEnv.DeleteLocalRef (jclass);
			}

			/// <summary>
			/// Cached marshalling delegate. The Register attribute on
			/// IEasingCallback.OnEasingFinished names GetOnEasingFinished_DHandler, which supplies
			/// this delegate when the Java method is bound to a managed implementation.
			/// </summary>
			static Delegate cb_onEasingFinished_D;
#pragma warning disable 0169
			static Delegate GetOnEasingFinished_DHandler ()
			{
				// Built on the first request and reused afterwards, so the native wrapper is
				// created at most once per type unless two threads race on the first call.
				if (cb_onEasingFinished_D == null)
					cb_onEasingFinished_D = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, double>) n_OnEasingFinished_D);
				return cb_onEasingFinished_D;
			}

			/// <summary>
			/// Entry point when Java calls onEasingFinished on a managed implementation. It finds
			/// the managed peer for native__this with DoNotTransfer, so the caller's reference is
			/// neither taken over nor freed, then forwards the value.
			/// </summary>
			static void n_OnEasingFinished_D (IntPtr jnienv, IntPtr native__this, double value)
			{
				global::Norlarix.EasingLib.EasingManager.IEasingCallback __this = global::Java.Lang.Object.GetObject<global::Norlarix.EasingLib.EasingManager.IEasingCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.OnEasingFinished (value);
			}
#pragma warning restore 0169

			/// <summary>
			/// Method ID is looked up once per invoker against class_ref with signature (D)V,
			/// meaning one double and no result, and is reused on every later call.
			/// </summary>
			IntPtr id_onEasingFinished_D;
			public unsafe void OnEasingFinished (double value)
			{
				if (id_onEasingFinished_D == IntPtr.Zero)
					id_onEasingFinished_D = JNIEnv.GetMethodID (class_ref, "onEasingFinished", "(D)V");
				// The argument array lives on the stack and has exactly as many slots as the
				// signature has parameters, here one.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				JNIEnv.CallVoidMethod  (Handle, id_onEasingFinished_D, __args);
			}

			/// <summary>
			/// Same caching pattern as the finish handler, for the onEasingStarted binding.
			/// </summary>
			static Delegate cb_onEasingStarted_D;
#pragma warning disable 0169
			static Delegate GetOnEasingStarted_DHandler ()
			{
				if (cb_onEasingStarted_D == null)
					cb_onEasingStarted_D = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, double>) n_OnEasingStarted_D);
				return cb_onEasingStarted_D;
			}

			/// <summary>
			/// Forwards a Java onEasingStarted call to the managed peer's OnEasingStarted with the
			/// starting value.
			/// </summary>
			static void n_OnEasingStarted_D (IntPtr jnienv, IntPtr native__this, double value)
			{
				global::Norlarix.EasingLib.EasingManager.IEasingCallback __this = global::Java.Lang.Object.GetObject<global::Norlarix.EasingLib.EasingManager.IEasingCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.OnEasingStarted (value);
			}
#pragma warning restore 0169

			/// <summary>
			/// Cached lazily per instance, as for onEasingFinished.
			/// </summary>
			IntPtr id_onEasingStarted_D;
			public unsafe void OnEasingStarted (double value)
			{
				if (id_onEasingStarted_D == IntPtr.Zero)
					id_onEasingStarted_D = JNIEnv.GetMethodID (class_ref, "onEasingStarted", "(D)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				JNIEnv.CallVoidMethod  (Handle, id_onEasingStarted_D, __args);
			}

			/// <summary>
			/// Delegate for the two-argument notification. Its Action type has two double
			/// parameters after the JNI environment and object pointers, matching the (DD)V
			/// signature.
			/// </summary>
			static Delegate cb_onEasingValueChanged_DD;
#pragma warning disable 0169
			static Delegate GetOnEasingValueChanged_DDHandler ()
			{
				if (cb_onEasingValueChanged_DD == null)
					cb_onEasingValueChanged_DD = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, double, double>) n_OnEasingValueChanged_DD);
				return cb_onEasingValueChanged_DD;
			}

			/// <summary>
			/// Both doubles arrive in Java parameter order and are passed on unchanged as value and
			/// oldValue.
			/// </summary>
			static void n_OnEasingValueChanged_DD (IntPtr jnienv, IntPtr native__this, double value, double oldValue)
			{
				global::Norlarix.EasingLib.EasingManager.IEasingCallback __this = global::Java.Lang.Object.GetObject<global::Norlarix.EasingLib.EasingManager.IEasingCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.OnEasingValueChanged (value, oldValue);
			}
#pragma warning restore 0169

			IntPtr id_onEasingValueChanged_DD;
			public unsafe void OnEasingValueChanged (double value, double oldValue)
			{
				if (id_onEasingValueChanged_DD == IntPtr.Zero)
					id_onEasingValueChanged_DD = JNIEnv.GetMethodID (class_ref, "onEasingValueChanged", "(DD)V");
				// Two slots for (DD)V. The order matters: value goes in slot 0 and oldValue in
				// slot 1, matching the Java parameter order.
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (value);
				__args [1] = new JValue (oldValue);
				JNIEnv.CallVoidMethod  (Handle, id_onEasingValueChanged_DD, __args);
			}
		}

		/// <summary>
		/// Links the Java callback interface to IEasingCallbackInvoker, which wraps Java objects of
		/// that interface. Each method's Register names the invoker handler used for calls coming
		/// from Java.
		/// </summary>
		[Register ("it/norlarix/android/library/easing/EasingManager$EasingCallback", "", "Norlarix.EasingLib.EasingManager/IEasingCallbackInvoker")]
		public interface IEasingCallback : IJavaObject, IDisposable
		{

			[Register ("onEasingFinished", "(D)V", "GetOnEasingFinished_DHandler:Norlarix.EasingLib.EasingManager/IEasingCallbackInvoker, AndroidEasing")]
			void OnEasingFinished (double value);

			[Register ("onEasingStarted", "(D)V", "GetOnEasingStarted_DHandler:Norlarix.EasingLib.EasingManager/IEasingCallbackInvoker, AndroidEasing")]
			void OnEasingStarted (double value);

			[Register ("onEasingValueChanged", "(DD)V", "GetOnEasingValueChanged_DDHandler:Norlarix.EasingLib.EasingManager/IEasingCallbackInvoker, AndroidEasing")]
			void OnEasingValueChanged (double value, double oldValue);
			
		}

		/// <summary>Easing animation types</summary>
		[global::Android.Runtime.Register ("it/norlarix/android/library/easing/EasingManager$EaseType", DoNotGenerateAcw=true)]
		public sealed class EaseType : global::Java.Lang.Enum {

            /// <summary>Easein type</summary>
			[global::Android.Runtime.Register ("EaseIn")]
			public static global::Norlarix.EasingLib.EasingManager.EaseType EaseIn {
				get {
					// Every read fetches the Java enum constant from its static field and wraps
					// it. TransferLocalRef lets the wrapper take over and free the local reference
					// returned by the field read. The other constants below follow the same steps.
					return global::Java.Lang.Object.GetObject<global::Norlarix.EasingLib.EasingManager.EaseType> (_members.StaticFields.GetObjectValue ("EaseIn.Lit/norlarix/android/library/easing/EasingManager$EaseType;").Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

            /// <summary>EaseInOut type</summary>
			[global::Android.Runtime.Register ("EaseInOut")]
			public static global::Norlarix.EasingLib.EasingManager.EaseType EaseInOut {
				get {
					return global::Java.Lang.Object.GetObject<global::Norlarix.EasingLib.EasingManager.EaseType> (_members.StaticFields.GetObjectValue ("EaseInOut.Lit/norlarix/android/library/easing/EasingManager$EaseType;").Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

            /// <summary>Linear type: no easing</summary>
			[global::Android.Runtime.Register ("EaseNone")]
			public static global::Norlarix.EasingLib.EasingManager.EaseType EaseNone {
				get {
					return global::Java.Lang.Object.GetObject<global::Norlarix.EasingLib.EasingManager.EaseType> (_members.StaticFields.GetObjectValue ("EaseNone.Lit/norlarix/android/library/easing/EasingManager$EaseType;").Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

            /// <summary>Easeout type</summary>
			[global::Android.Runtime.Register ("EaseOut")]
			public static global::Norlarix.EasingLib.EasingManager.EaseType EaseOut {
				get {
					return global::Java.Lang.Object.GetObject<global::Norlarix.EasingLib.EasingManager.EaseType> (_members.StaticFields.GetObjectValue ("EaseOut.Lit/norlarix/android/library/easing/EasingManager$EaseType;").Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Static lookups for the enum class, resolved through the _members descriptor below,
			/// as in the outer class.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Descriptor used by the constant getters, ValueOf and Values to reach the Java enum
			/// class.
			/// </summary>
			internal static readonly JniPeerMembers _members = new XAPeerMembers ("it/norlarix/android/library/easing/EasingManager$EaseType", typeof (EaseType));

			internal EaseType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lit/norlarix/android/library/easing/EasingManager$EaseType;", "")]
			public static unsafe global::Norlarix.EasingLib.EasingManager.EaseType ValueOf (string name)
			{
				// The name is copied into a new Java string whose local reference the finally
				// block deletes, whether valueOf returns a constant or throws, as a Java enum
				// valueOf does for a name with no matching constant.
				IntPtr native_name = JNIEnv.NewString (name);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_name);
					var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lit/norlarix/android/library/easing/EasingManager$EaseType;", __args);
					return global::Java.Lang.Object.GetObject<global::Norlarix.EasingLib.EasingManager.EaseType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_name);
				}
			}

			[global::Android.Runtime.Register ("values", "()[Lit/norlarix/android/library/easing/EasingManager$EaseType;", "")]
			public static unsafe global::Norlarix.EasingLib.EasingManager.EaseType[] Values ()
			{
				// Calls Java values() with no arguments and converts the returned Java array into
				// a managed EaseType array. TransferLocalRef hands the array reference over so the
				// conversion releases it.
				return (global::Norlarix.EasingLib.EasingManager.EaseType[]) JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Lit/norlarix/android/library/easing/EasingManager$EaseType;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Norlarix.EasingLib.EasingManager.EaseType));
			}
		}

		/// <summary>Ticker implementation</summary>
		[global::Android.Runtime.Register ("it/norlarix/android/library/easing/EasingManager$Ticker", DoNotGenerateAcw=true)]
		public class Ticker : global::Java.Lang.Object, global::Java.Lang.IRunnable {
			/// <summary>
			/// Delegate used when Java calls run() on a managed subclass of Ticker. It is built
			/// once from n_Run and returned by GetRunHandler, which the Register attribute on Run
			/// names.
			/// </summary>
			static Delegate cb_run;
#pragma warning disable 0169
			static Delegate GetRunHandler ()
			{
				if (cb_run == null)
					cb_run = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Run);
				return cb_run;
			}

			static void n_Run (IntPtr jnienv, IntPtr native__this)
			{
				// Looks up the managed peer without taking ownership of native__this, then calls
				// the possibly overridden Run.
				global::Norlarix.EasingLib.EasingManager.Ticker __this = global::Java.Lang.Object.GetObject<global::Norlarix.EasingLib.EasingManager.Ticker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.Run ();
			}
#pragma warning restore 0169

			internal static new IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			internal static readonly JniPeerMembers _members = new XAPeerMembers ("it/norlarix/android/library/easing/EasingManager$Ticker", typeof (Ticker));

			/// <summary>
			/// Ticker's only constructor is protected and takes a raw reference, so managed code
			/// obtains a Ticker by wrapping a Java object or by subclassing.
			/// </summary>
			protected Ticker (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			[global::Android.Runtime.Register ("run", "()V", "GetRunHandler")]
			public virtual unsafe void Run ()
			{
				// Forwards to the Java run() implementation by name and signature, with no
				// arguments.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("run.()V", this, null);
			}
		}

		/// <summary>
		/// Java Runnable that takes the outer manager and a double when constructed. Its run path
		/// mirrors Ticker's.
		/// </summary>
		[global::Android.Runtime.Register ("it/norlarix/android/library/easing/EasingManager$TickerStart", DoNotGenerateAcw=true)]
		public class TickerStart : global::Java.Lang.Object, global::Java.Lang.IRunnable {
			static Delegate cb_run;
#pragma warning disable 0169
			static Delegate GetRunHandler ()
			{
				if (cb_run == null)
					cb_run = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Run);
				return cb_run;
			}

			static void n_Run (IntPtr jnienv, IntPtr native__this)
			{
				global::Norlarix.EasingLib.EasingManager.TickerStart __this = global::Java.Lang.Object.GetObject<global::Norlarix.EasingLib.EasingManager.TickerStart> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.Run ();
			}
#pragma warning restore 0169

			internal static new IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			internal static readonly JniPeerMembers _members = new XAPeerMembers ("it/norlarix/android/library/easing/EasingManager$TickerStart", typeof (TickerStart));

			protected TickerStart (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			[global::Android.Runtime.Register (".ctor", "(Lit/norlarix/android/library/easing/EasingManager;D)V", "")]
			public unsafe TickerStart (global::Norlarix.EasingLib.EasingManager __self, double value)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// The JNI constructor signature is built from the declaring type, because a Java
				// inner class receives its enclosing instance as the first constructor argument.
				// For TickerStart the declaring type is EasingManager, which gives (L, then
				// EasingManager's JNI name, then ;D)V. The string is built before the Handle check
				// below.
				string __id = "(L" + global::Android.Runtime.JNIEnv.GetJniName (GetType ().DeclaringType) + ";D)V";
				// A nonzero Handle means a Java object is already bound to this peer, so no second
				// Java instance is created.
				if (Handle != IntPtr.Zero)
					return;

				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null manager is passed as a null JNI reference, not as a managed null.
				__args [0] = new JniArgumentValue ((__self == null) ? IntPtr.Zero : ((global::Java.Lang.Object) __self).Handle);
				__args [1] = new JniArgumentValue (value);
				// Creation is split in two steps. StartCreateInstance yields the Java object and
				// SetHandle binds it to this peer, then FinishCreateInstance completes
				// construction with the same arguments.
				SetHandle (_members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args).Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
				// Keeps __self reachable until the JNI calls above have used its handle, so a
				// collection cannot release the outer manager in the middle of construction.
				GC.KeepAlive (__self);
			}

			[global::Android.Runtime.Register ("run", "()V", "GetRunHandler")]
			public virtual unsafe void Run ()
			{
				// Forwards to the Java run() implementation, as Ticker.Run does.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("run.()V", this, null);
			}
		}

		[global::Android.Runtime.Register (".ctor", "(Lit/norlarix/android/library/easing/EasingManager$EasingCallback;)V", "")]
		public unsafe EasingManager (global::Norlarix.EasingLib.EasingManager.IEasingCallback callback)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero Handle means a Java object is already bound to this peer, so the
			// constructor returns without creating another one.
			if (Handle != IntPtr.Zero)
				return;

			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// The callback's own Java handle is passed, so a managed EasingCallback crosses the
			// bridge through its Java peer. A null callback becomes a null reference.
			__args [0] = new JniArgumentValue ((callback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
			var __r = _members.InstanceMethods.StartCreateInstance ("(Lit/norlarix/android/library/easing/EasingManager$EasingCallback;)V", this.GetType (), __args);
			// The Java object is bound to this peer before FinishCreateInstance runs, so the peer
			// is registered while construction completes.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("(Lit/norlarix/android/library/easing/EasingManager$EasingCallback;)V", this, __args);
			// Keeps the callback reachable until its handle has been used by the JNI calls above.
			GC.KeepAlive (callback);
		}

		/// <summary>Starts an ease animation</summary>
		/// <param name="clazz">a class argument passed on to the native method</param>
		/// <param name="type">the ease type</param>
		/// <param name="fromValue">the starting value</param>
		/// <param name="endValue">The end value</param>
		/// <param name="durationMillis">The animation duration</param>
		[global::Android.Runtime.Register ("start", "(Ljava/lang/Class;Lit/norlarix/android/library/easing/EasingManager$EaseType;DDI)V", "")]
		public unsafe void Start (global::Java.Lang.Class clazz, global::Norlarix.EasingLib.EasingManager.EaseType type, double fromValue, double endValue, int durationMillis)
		{
			// Pairs the Java method name with its JNI signature: a Class, an EaseType, two doubles
			// and an int duration, returning void.
			const string __id = "start.(Ljava/lang/Class;Lit/norlarix/android/library/easing/EasingManager$EaseType;DDI)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [5];
			__args [0] = new JniArgumentValue ((clazz == null) ? IntPtr.Zero : ((global::Java.Lang.Object) clazz).Handle);
			__args [1] = new JniArgumentValue ((type == null) ? IntPtr.Zero : ((global::Java.Lang.Object) type).Handle);
			__args [2] = new JniArgumentValue (fromValue);
			__args [3] = new JniArgumentValue (endValue);
			__args [4] = new JniArgumentValue (durationMillis);
			// fromValue, endValue and durationMillis are copied into the argument slots by value.
			// Only the two object arguments need GC.KeepAlive afterwards, so their handles stay
			// valid during the call.
			_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			GC.KeepAlive (clazz);
			GC.KeepAlive (type);
		}

		/// <summary>Starts an ease animation</summary>
		/// <param name="clazz">a class argument passed on to the native method</param>
		/// <param name="type">the ease type</param>
		/// <param name="fromValue">the starting value</param>
		/// <param name="endValue">The end value</param>
		/// <param name="durationMillis">The animation duration</param>
		/// <param name="delayMillis">The animation initial delay</param>
		[global::Android.Runtime.Register ("start", "(Ljava/lang/Class;Lit/norlarix/android/library/easing/EasingManager$EaseType;DDIJ)V", "")]
		public unsafe void Start (global::Java.Lang.Class clazz, global::Norlarix.EasingLib.EasingManager.EaseType type, double fromValue, double endValue, int durationMillis, long delayMillis)
		{
			// Same call with a sixth argument. delayMillis is a Java long (J) and is packed as a
			// 64-bit value, while the duration stays a 32-bit int.
			const string __id = "start.(Ljava/lang/Class;Lit/norlarix/android/library/easing/EasingManager$EaseType;DDIJ)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [6];
			__args [0] = new JniArgumentValue ((clazz == null) ? IntPtr.Zero : ((global::Java.Lang.Object) clazz).Handle);
			__args [1] = new JniArgumentValue ((type == null) ? IntPtr.Zero : ((global::Java.Lang.Object) type).Handle);
			__args [2] = new JniArgumentValue (fromValue);
			__args [3] = new JniArgumentValue (endValue);
			__args [4] = new JniArgumentValue (durationMillis);
			__args [5] = new JniArgumentValue (delayMillis);
			_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			GC.KeepAlive (clazz);
			GC.KeepAlive (type);
		}

		/// <summary>Stops any running animation</summary>
		[global::Android.Runtime.Register ("stop", "()V", "")]
		public unsafe void Stop ()
		{
			const string __id = "stop.()V";
			// stop takes no arguments, so null is passed instead of an argument array.
			_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, null);
		}

	}
}
