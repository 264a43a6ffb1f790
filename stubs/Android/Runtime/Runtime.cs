// Stand-in for Mono.Android's binding runtime (Android.Runtime, Java.Interop): the attributes and
// handle-ownership enum that app classes name, and AndroidEnvironment's unhandled-exception hook.
// The JNI marshalling (JNIEnv, JniPeerMembers...) is in Jni.cs.
using System;

namespace Android.Runtime
{
	public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2, DoNotRegister = 16 }

	[AttributeUsage(AttributeTargets.All)]
	public sealed class PreserveAttribute : Attribute
	{
		public bool AllMembers;
		public bool Conditional;
	}

	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
	public sealed class GeneratedEnumAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Constructor | AttributeTargets.Field)]
	public sealed class RegisterAttribute : Attribute
	{
		public RegisterAttribute(string name) { Name = name; }
		public RegisterAttribute(string name, string signature, string connector) { Name = name; Signature = signature; Connector = connector; }
		public string Name { get; }
		public string Signature { get; set; }
		public string Connector { get; set; }
		public bool DoNotGenerateAcw { get; set; }
		public int ApiSince { get; set; }
	}

	public interface IJavaObject : IDisposable
	{
		IntPtr Handle { get; }
	}

	public class RaiseThrowableEventArgs : EventArgs
	{
		public RaiseThrowableEventArgs(Exception exception) { Exception = exception; }
		public Exception Exception { get; }
		public bool Handled { get; set; }
	}

	/// <summary>Unhandled exceptions on the UI thread are offered here first (as Android does).</summary>
	public static class AndroidEnvironment
	{
		public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;

		/// <summary>Returns true when a subscriber marked the exception handled.</summary>
		public static bool Raise(Exception e)
		{
			var args = new RaiseThrowableEventArgs(e);
			UnhandledExceptionRaiser?.Invoke(null, args);
			return args.Handled;
		}
	}
}

namespace Java.Interop
{
	/// <summary>Marks a method callable from Java by name (ObjectAnimator finds property setters through it).</summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor)]
	public sealed class ExportAttribute : Attribute
	{
		public ExportAttribute() { }
		public ExportAttribute(string name) { Name = name; }
		public string Name { get; }
		public string SuperArgumentsString { get; set; }
		public Type[] Throws { get; set; }
	}
}
