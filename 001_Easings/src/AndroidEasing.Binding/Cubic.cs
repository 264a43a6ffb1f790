/*
 * Maps a Java easing class named Cubic onto a managed peer implementing IEasing, with EaseIn,
 * EaseOut and EaseInOut each taking time, start, end and duration as doubles. Managed calls are
 * marshaled into a four-slot stack array and invoked through the static _members table, which
 * finds each Java method by name plus JNI signature and caches its ID. Java calls come back
 * through delegates built once by the handler getters that the Register attributes name. Each
 * delegate wraps a static n_ method that finds the managed peer and calls its virtual method.
 * Construction allocates the Java object, attaches the handle, then runs the Java constructor, in
 * that order.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Norlarix.EasingLib
{
    // Metadata.xml XPath class reference: path="/api/package[@name='it.norlarix.android.library.easing']/class[@name='Cubic']"
    [global::Android.Runtime.Register("it/norlarix/android/library/easing/Cubic", DoNotGenerateAcw = true)]
    public partial class Cubic : global::Java.Lang.Object, global::Norlarix.EasingLib.IEasing
    {
        /// <summary>
        /// JNI member table for the Cubic class; every wrapper below resolves its Java method
        /// through it.
        /// </summary>
        internal new static readonly JniPeerMembers _members = new XAPeerMembers("it/norlarix/android/library/easing/Cubic", typeof(Cubic));

        /// <summary>
        /// Handle to the Java class object, taken from the table rather than looked up again.
        /// </summary>
        internal static new IntPtr class_ref {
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
        /// Java class for this binding level, which the base object uses to separate generated
        /// behavior from managed subclasses.
        /// </summary>
        protected override IntPtr ThresholdClass {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        protected override global::System.Type ThresholdType {
            get {
                return _members.ManagedPeerType;
            }
        }

        /// <summary>
        /// Runtime constructor for wrapping a Java Cubic that already exists; it calls no Java
        /// code.
        /// </summary>
        protected Cubic(IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }


        // Metadata.xml XPath constructor reference: path="/api/package[@name='it.norlarix.android.library.easing']/class[@name='Cubic']/constructor[@name='Cubic' and count(parameter)=0]"
        [global::Android.Runtime.Register(".ctor", "()V", "")]
        public unsafe Cubic() : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Skips allocation when the runtime has already given this peer a Java object, which
            // avoids creating a second one.
            if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
                return;

            // Passing the runtime type allocates an instance of the subclass's own Java class when
            // Cubic is subclassed in managed code.
            JniObjectReference reference = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
            // Ownership of the new local reference passes to the peer here, before the Java
            // constructor runs.
            SetHandle (reference.Handle, JniHandleOwnership.TransferLocalRef);
            // Runs the "()V" constructor; until this returns, the Java object is allocated but not
            // initialized.
            _members.InstanceMethods.FinishCreateInstance ("()V", this, null);

        }

        static Delegate cb_easeIn_DDDD;
#pragma warning disable 0169
        static Delegate GetEaseIn_DDDDHandler ()
        {
            // Lazy creation: the first call builds the delegate and later calls return the same
            // instance.
            if (cb_easeIn_DDDD == null)
                cb_easeIn_DDDD = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, double, double, double, double, double>) n_EaseIn_DDDD);
            return cb_easeIn_DDDD;
        }

        /// <summary>
        /// Native callback target; time, start, end and duration arrive in Java's parameter order.
        /// </summary>
        static double n_EaseIn_DDDD (IntPtr jnienv, IntPtr native__this, double time, double start, double end, double duration)
        {
            // The caller's JNI frame owns native__this, so DoNotTransfer keeps this lookup from
            // releasing it.
            global::Norlarix.EasingLib.Cubic __this = global::Java.Lang.Object.GetObject<global::Norlarix.EasingLib.Cubic> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.EaseIn (time, start, end, duration);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.easing']/class[@name='Cubic']/method[@name='easeIn' and count(parameter)=4 and parameter[1][@type='double'] and parameter[2][@type='double'] and parameter[3][@type='double'] and parameter[4][@type='double']]"
        [global::Android.Runtime.Register ("easeIn", "(DDDD)D", "GetEaseIn_DDDDHandler")]
        public virtual unsafe double EaseIn (double time, double start, double end, double duration)
        {
            // "(DDDD)D": four double parameters and a double return value.
            const string __id = "easeIn.(DDDD)D";

            // Four stack slots whose order must match the Java parameters, or the values reach the
            // wrong parameter.
            JniArgumentValue* __args = stackalloc JniArgumentValue [4];
            __args [0] = new JniArgumentValue (time);
            __args [1] = new JniArgumentValue (start);
            __args [2] = new JniArgumentValue (end);
            __args [3] = new JniArgumentValue (duration);
            // Non-virtual on Cubic's Java method when the runtime type is a managed subclass,
            // virtual otherwise, so base calls from an override end in Java rather than looping.
            var __rm = _members.InstanceMethods.InvokeVirtualDoubleMethod (__id, this, __args);
            return __rm;
        }

        static Delegate cb_easeInOut_DDDD;
#pragma warning disable 0169
        static Delegate GetEaseInOut_DDDDHandler ()
        {
            // Delegate for easeInOut, created once and then reused.
            if (cb_easeInOut_DDDD == null)
                cb_easeInOut_DDDD = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, double, double, double, double, double>) n_EaseInOut_DDDD);
            return cb_easeInOut_DDDD;
        }

        static double n_EaseInOut_DDDD (IntPtr jnienv, IntPtr native__this, double time, double start, double end, double duration)
        {
            global::Norlarix.EasingLib.Cubic __this = global::Java.Lang.Object.GetObject<global::Norlarix.EasingLib.Cubic> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Forwards to the managed EaseInOut so an override handles calls that come from Java.
            return __this.EaseInOut (time, start, end, duration);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.easing']/class[@name='Cubic']/method[@name='easeInOut' and count(parameter)=4 and parameter[1][@type='double'] and parameter[2][@type='double'] and parameter[3][@type='double'] and parameter[4][@type='double']]"
        [global::Android.Runtime.Register ("easeInOut", "(DDDD)D", "GetEaseInOut_DDDDHandler")]
        public virtual unsafe double EaseInOut (double time, double start, double end, double duration)
        {
            // Separate lookup key, so easeInOut gets its own cached method ID.
            const string __id = "easeInOut.(DDDD)D";

            JniArgumentValue* __args = stackalloc JniArgumentValue [4];
            __args [0] = new JniArgumentValue (time);
            __args [1] = new JniArgumentValue (start);
            __args [2] = new JniArgumentValue (end);
            __args [3] = new JniArgumentValue (duration);
            // The double returned by Java is passed straight back.
            var __rm = _members.InstanceMethods.InvokeVirtualDoubleMethod (__id, this, __args);
            return __rm;
        }

        static Delegate cb_easeOut_DDDD;
#pragma warning disable 0169
        static Delegate GetEaseOut_DDDDHandler ()
        {
            // Delegate for easeOut, created on the first request.
            if (cb_easeOut_DDDD == null)
                cb_easeOut_DDDD = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, double, double, double, double, double>) n_EaseOut_DDDD);
            return cb_easeOut_DDDD;
        }

        static double n_EaseOut_DDDD (IntPtr jnienv, IntPtr native__this, double time, double start, double end, double duration)
        {
            global::Norlarix.EasingLib.Cubic __this = global::Java.Lang.Object.GetObject<global::Norlarix.EasingLib.Cubic> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Calls the managed EaseOut on the peer found above.
            return __this.EaseOut (time, start, end, duration);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='it.norlarix.android.library.easing']/class[@name='Cubic']/method[@name='easeOut' and count(parameter)=4 and parameter[1][@type='double'] and parameter[2][@type='double'] and parameter[3][@type='double'] and parameter[4][@type='double']]"
        [global::Android.Runtime.Register ("easeOut", "(DDDD)D", "GetEaseOut_DDDDHandler")]
        public virtual unsafe double EaseOut (double time, double start, double end, double duration)
        {
            // Key for easeOut; a typo in the name or signature breaks only this method's lookup,
            // on its first call.
            const string __id = "easeOut.(DDDD)D";

            JniArgumentValue* __args = stackalloc JniArgumentValue [4];
            __args [0] = new JniArgumentValue (time);
            __args [1] = new JniArgumentValue (start);
            __args [2] = new JniArgumentValue (end);
            __args [3] = new JniArgumentValue (duration);
            // Same dispatch rule as the other wrappers; the Java result is returned as is.
            var __rm = _members.InstanceMethods.InvokeVirtualDoubleMethod (__id, this, __args);
            return __rm;
        }

    }
}
