// Stand-in for Mono.Android's JNI binding runtime, as binding libraries call it: Java.Interop's
// JniPeerMembers (instance/static methods, static fields), JniType, JniObjectReference, JniArgumentValue;
// Android.Runtime's JNIEnv, JValue, XAPeerMembers, JNINativeWrapper, TypeManager; and the java.lang.Class
// and java.lang.Enum peers. There is no JVM: a "Java" object is an object of a Java library replacement
// in this assembly (e.g. Libraries/EasingLib.cs), whose C# namespace and class names are the Java ones
// (it/norlarix/.../EasingManager$EaseType = it.norlarix....EasingManager+EaseType) and whose methods and
// fields carry their Java names. A reference (handle) names such an object; a call by JNI name and
// signature ("easeIn.(DDDD)D") runs the method of that name whose parameters fit the signature.
// A managed peer handed to Java (a Java.Lang.Object subclass implementing a bound interface) is its own
// Java object: Java calls reach it through its [Register] names, as an Android callable wrapper does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Android.Runtime;

namespace Java.Interop
{
	public struct JniObjectReference
	{
		public JniObjectReference(IntPtr handle) { Handle = handle; }
		public IntPtr Handle { get; }
	}

	/// <summary>One argument of a JNI call (a jvalue): the method signature tells which member holds it.</summary>
	[StructLayout(LayoutKind.Explicit)]
	public struct JniArgumentValue
	{
		[FieldOffset(0)] internal int i;
		[FieldOffset(0)] internal long j;
		[FieldOffset(0)] internal double d;
		[FieldOffset(0)] internal IntPtr l;

		public JniArgumentValue(int value) { this = default; i = value; }
		public JniArgumentValue(long value) { this = default; j = value; }
		public JniArgumentValue(double value) { this = default; d = value; }
		public JniArgumentValue(IntPtr value) { this = default; l = value; }
	}

	/// <summary>A Java class; PeerReference is a reference to its class object, held for the life of the VM.</summary>
	public sealed class JniType
	{
		internal JniType(string name) { PeerReference = new JniObjectReference(JavaVM.ClassRef(name)); }
		public JniObjectReference PeerReference { get; }
	}

	/// <summary>The members of one Java class, called by their encoded name ("name.signature").</summary>
	public class JniPeerMembers
	{
		JniType _type;

		public JniPeerMembers(string jniPeerTypeName, Type managedPeerType)
		{
			JniPeerTypeName = jniPeerTypeName;
			ManagedPeerType = managedPeerType;
			InstanceMethods = new JniInstanceMethods(this);
			StaticMethods = new JniStaticMethods(this);
			StaticFields = new JniStaticFields(this);
		}

		public string JniPeerTypeName { get; }
		public Type ManagedPeerType { get; }
		/// <summary>The Java class, looked up on first use.</summary>
		public JniType JniPeerType => _type ??= new JniType(JniPeerTypeName);
		public JniInstanceMethods InstanceMethods { get; }
		public JniStaticMethods StaticMethods { get; }
		public JniStaticFields StaticFields { get; }

		public sealed unsafe class JniInstanceMethods
		{
			readonly JniPeerMembers _members;
			internal JniInstanceMethods(JniPeerMembers members) { _members = members; }

			/// <summary>Allocates the Java object, not yet constructed (JNI AllocObject); returns a local reference.</summary>
			public JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgumentValue* parameters)
				=> new JniObjectReference(JavaVM.NewRef(RuntimeHelpers.GetUninitializedObject(JavaVM.FindClass(_members.JniPeerTypeName))));

			/// <summary>Runs the Java constructor of that signature on the object that StartCreateInstance allocated.</summary>
			public void FinishCreateInstance(string constructorSignature, IJavaObject self, JniArgumentValue* parameters)
				=> JavaVM.Construct(JavaVM.Resolve(self.Handle), constructorSignature, parameters);

			public double InvokeVirtualDoubleMethod(string encodedMember, IJavaObject self, JniArgumentValue* parameters)
				=> (double)JavaVM.Invoke(self.Handle, encodedMember, parameters);

			public void InvokeVirtualVoidMethod(string encodedMember, IJavaObject self, JniArgumentValue* parameters)
				=> JavaVM.Invoke(self.Handle, encodedMember, parameters);

			/// <summary>A method that a Java base declares abstract: the object's own implementation answers.</summary>
			public void InvokeAbstractVoidMethod(string encodedMember, IJavaObject self, JniArgumentValue* parameters)
				=> JavaVM.Invoke(self.Handle, encodedMember, parameters);
		}

		public sealed unsafe class JniStaticMethods
		{
			readonly JniPeerMembers _members;
			internal JniStaticMethods(JniPeerMembers members) { _members = members; }

			/// <summary>Calls a static method that returns an object; returns a local reference to it.</summary>
			public JniObjectReference InvokeObjectMethod(string encodedMember, JniArgumentValue* parameters)
			{
				var (name, signature) = JavaVM.Split(encodedMember);
				var cls = JavaVM.FindClass(_members.JniPeerTypeName);
				return new JniObjectReference(JavaVM.NewRef(JavaVM.Call(null, cls, name, signature, JavaVM.Decode(signature, parameters))));
			}
		}

		public sealed class JniStaticFields
		{
			readonly JniPeerMembers _members;
			internal JniStaticFields(JniPeerMembers members) { _members = members; }

			/// <summary>Reads a static object field ("NAME.Ltype;"); returns a local reference to its value.</summary>
			public JniObjectReference GetObjectValue(string encodedMember)
			{
				var name = JavaVM.Split(encodedMember).Name;
				var field = JavaVM.FindClass(_members.JniPeerTypeName).GetField(name, BindingFlags.Public | BindingFlags.Static)
					?? throw new Java.Lang.Throwable("java.lang.NoSuchFieldError: " + name);
				return new JniObjectReference(JavaVM.NewRef(field.GetValue(null)));
			}
		}
	}

	/// <summary>The stand-in's Java side: the reference table (handle -> Java object, counted), the managed
	/// peers by handle, class lookup, and calls by JNI name and signature.</summary>
	internal static class JavaVM
	{
		sealed class Ref { public object Target; public int Count; }

		static readonly object Gate = new object();
		static readonly Dictionary<IntPtr, Ref> Refs = new Dictionary<IntPtr, Ref>();
		static readonly Dictionary<object, IntPtr> RefOf = new Dictionary<object, IntPtr>(ReferenceEqualityComparer.Instance);
		static readonly Dictionary<string, IntPtr> Classes = new Dictionary<string, IntPtr>();
		static readonly Dictionary<IntPtr, WeakReference<Java.Lang.Object>> Peers = new Dictionary<IntPtr, WeakReference<Java.Lang.Object>>();
		static long _nextRef = 1L << 40;   // above the handles that Java.Lang.Object hands its managed peers
		static int _purgeAt = 1024;

		/// <summary>A new reference to a Java object (one handle per object, counted). A managed peer is named by its own handle.</summary>
		public static IntPtr NewRef(object target)
		{
			if (target == null) return IntPtr.Zero;
			if (target is Acw acw) target = acw.Peer;
			if (target is Java.Lang.Object peer) return AddRef(peer.Handle);
			lock (Gate)
			{
				if (!RefOf.TryGetValue(target, out var h))
				{
					h = new IntPtr(++_nextRef);
					Refs[h] = new Ref { Target = target };
					RefOf[target] = h;
				}
				Refs[h].Count++;
				return h;
			}
		}

		public static IntPtr AddRef(IntPtr h)
		{
			lock (Gate)
				if (Refs.TryGetValue(h, out var r)) r.Count++;
			return h;
		}

		public static void DeleteRef(IntPtr h)
		{
			lock (Gate)
				if (Refs.TryGetValue(h, out var r) && --r.Count == 0)
				{
					Refs.Remove(h);
					RefOf.Remove(r.Target);
				}
		}

		/// <summary>The Java object that a handle names.</summary>
		public static object Resolve(IntPtr h)
		{
			if (h == IntPtr.Zero) return null;
			lock (Gate)
			{
				if (Refs.TryGetValue(h, out var r)) return r.Target;
				if (Peers.TryGetValue(h, out var w) && w.TryGetTarget(out var peer)) return peer;
			}
			throw new ArgumentException("JNI: invalid reference 0x" + h.ToString("x"));
		}

		/// <summary>Records the managed peer of a handle (the first live one stays: a managed peer is itself the
		/// Java object of its handle); unless ownership of a reference is handed over, the peer takes its own.</summary>
		public static void AddPeer(Java.Lang.Object peer, IntPtr h, JniHandleOwnership transfer)
		{
			if (h == IntPtr.Zero) return;
			lock (Gate)
			{
				if (transfer == JniHandleOwnership.DoNotTransfer) AddRef(h);
				if (!Peers.TryGetValue(h, out var w) || !w.TryGetTarget(out _))
					Peers[h] = new WeakReference<Java.Lang.Object>(peer);
				if (Peers.Count < _purgeAt) return;
				foreach (var dead in Peers.Where(e => !e.Value.TryGetTarget(out _)).Select(e => e.Key).ToList())
					Peers.Remove(dead);
				_purgeAt = Math.Max(1024, Peers.Count * 2);
			}
		}

		/// <summary>A disposed peer lets go of its handle and of the reference it held.</summary>
		public static void RemovePeer(Java.Lang.Object peer, IntPtr h)
		{
			if (h == IntPtr.Zero) return;
			lock (Gate)
			{
				if (Peers.TryGetValue(h, out var w) && (!w.TryGetTarget(out var p) || p == peer)) Peers.Remove(h);
				DeleteRef(h);
			}
		}

		/// <summary>The managed peer of a Java object: the live one, else a new one of the type that the
		/// binding registered for the object's class (or the asked type; an interface's invoker).</summary>
		public static object GetObject(IntPtr h, JniHandleOwnership transfer, Type type)
		{
			if (h == IntPtr.Zero) return null;
			lock (Gate)
				if (Peers.TryGetValue(h, out var w) && w.TryGetTarget(out var live) && type.IsInstanceOfType(live))
				{
					if (transfer != JniHandleOwnership.DoNotTransfer) DeleteRef(h);
					return live;
				}
			var mapped = TypeManager.GetJavaToManagedType(JniName(Resolve(h).GetType()));
			if (mapped != null && type.IsAssignableFrom(mapped)) type = mapped;
			if (type.IsInterface)
				type = type.Assembly.GetType(type.GetCustomAttribute<RegisterAttribute>(false).Connector.Replace('/', '+'), true);
			return Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
				null, new object[] { h, transfer }, null);
		}

		public static IntPtr ClassRef(string name)
		{
			lock (Gate)
			{
				if (!Classes.TryGetValue(name, out var h))
					Classes[name] = h = NewRef(FindClass(name));
				return h;
			}
		}

		public static Type FindClass(string name)
		{
			switch (name)
			{
				case "java/lang/Object": return typeof(object);
				case "java/lang/String": return typeof(string);
				case "java/lang/Class": return typeof(Type);
			}
			return typeof(JavaVM).Assembly.GetType(name.Replace('/', '.').Replace('$', '+'))
				?? throw new Java.Lang.Throwable("java.lang.NoClassDefFoundError: " + name);
		}

		/// <summary>The JNI name of a class: a peer type's [Register] name, else the Java name of a replacement class.</summary>
		public static string JniName(Type type)
		{
			if (type.GetCustomAttribute<RegisterAttribute>(false) is RegisterAttribute r) return r.Name;
			if (type == typeof(object)) return "java/lang/Object";
			if (type == typeof(string)) return "java/lang/String";
			if (typeof(Type).IsAssignableFrom(type)) return "java/lang/Class";
			return type.FullName.Replace('.', '/').Replace('+', '$');
		}

		public static bool IsInstance(object obj, Type cls)
		{
			if (cls.IsInstanceOfType(obj)) return true;
			var name = JniName(cls);
			return obj is Java.Lang.Object peer && peer.GetType().GetInterfaces().Concat(new[] { peer.GetType() })
				.Any(t => t.GetCustomAttribute<RegisterAttribute>(false)?.Name == name);
		}

		public static (string Name, string Signature) Split(string encodedMember)
		{
			int dot = encodedMember.IndexOf('.');
			return (encodedMember.Substring(0, dot), encodedMember.Substring(dot + 1));
		}

		/// <summary>The parameter types of a JNI signature, one code each ("D", "I", "Lpkg/Type;", "[D"...).</summary>
		static List<string> ParameterCodes(string signature)
		{
			var codes = new List<string>();
			for (int i = 1; signature[i] != ')';)
			{
				int start = i;
				while (signature[i] == '[') i++;
				i = signature[i] == 'L' ? signature.IndexOf(';', i) + 1 : i + 1;
				codes.Add(signature.Substring(start, i - start));
			}
			return codes;
		}

		static string Code(Type t)
		{
			if (t == typeof(void)) return "V";
			if (t == typeof(double)) return "D";
			if (t == typeof(int)) return "I";
			if (t == typeof(long)) return "J";
			if (t == typeof(float)) return "F";
			if (t == typeof(bool)) return "Z";
			return t.IsArray ? "[" + Code(t.GetElementType()) : "L" + JniName(t) + ";";
		}

		public static string Signature(MethodInfo m) => "(" + string.Concat(m.GetParameters().Select(p => Code(p.ParameterType))) + ")" + Code(m.ReturnType);

		static bool Fits(ParameterInfo[] parameters, List<string> codes)
			=> parameters.Length == codes.Count && parameters.Select((p, k) => codes[k].Length == 1
				? Code(p.ParameterType) == codes[k] : !p.ParameterType.IsPrimitive).All(ok => ok);

		public static unsafe object[] Decode(string signature, JniArgumentValue* args)
		{
			var codes = ParameterCodes(signature);
			var values = new object[codes.Count];
			for (int k = 0; k < codes.Count; k++)
				values[k] = codes[k] switch
				{
					"D" => args[k].d,
					"I" => args[k].i,
					"J" => args[k].j,
					_ when codes[k].Length > 1 => Resolve(args[k].l),
					_ => throw new NotSupportedException("JNI argument type " + codes[k]),
				};
			return values;
		}

		/// <summary>A managed peer handed to a Java parameter of a Java interface type is seen through its wrapper.</summary>
		static object[] ToParameters(ParameterInfo[] parameters, object[] values)
			=> values.Select((v, k) => v is Java.Lang.Object peer && parameters[k].ParameterType.IsInterface
				&& !parameters[k].ParameterType.IsInstanceOfType(v) ? Acw.Create(parameters[k].ParameterType, peer) : v).ToArray();

		public static unsafe object Invoke(IntPtr self, string encodedMember, JniArgumentValue* args)
		{
			var (name, signature) = Split(encodedMember);
			return Invoke(self, name, signature, args);
		}

		public static unsafe object Invoke(IntPtr self, string name, string signature, JniArgumentValue* args)
		{
			var target = Resolve(self) ?? throw new NullReferenceException("JNI: call of " + name + " on a null reference");
			return Call(target, target.GetType(), name, signature, Decode(signature, args));
		}

		/// <summary>Calls a Java method (static when target is null) by name and signature.</summary>
		public static object Call(object target, Type cls, string name, string signature, object[] values)
		{
			if (target is Java.Lang.Object peer) return CallPeer(peer, name, signature, values);
			var codes = ParameterCodes(signature);
			var method = cls.GetMethods(BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance))
				.FirstOrDefault(m => m.Name == name && Fits(m.GetParameters(), codes))
				?? throw new Java.Lang.Throwable("java.lang.NoSuchMethodError: " + name + signature);
			return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, ToParameters(method.GetParameters(), values), null);
		}

		public static unsafe void Construct(object target, string signature, JniArgumentValue* args)
		{
			var codes = ParameterCodes(signature);
			var ctor = target.GetType().GetConstructors().FirstOrDefault(c => Fits(c.GetParameters(), codes))
				?? throw new Java.Lang.Throwable("java.lang.NoSuchMethodError: <init>" + signature);
			ctor.Invoke(target, BindingFlags.DoNotWrapExceptions, null, ToParameters(ctor.GetParameters(), Decode(signature, args)), null);
		}

		/// <summary>A Java call on a managed peer runs its method registered under that Java name and signature.</summary>
		public static object CallPeer(Java.Lang.Object peer, string name, string signature, object[] values)
		{
			var type = peer.GetType();
			var method = type.GetInterfaces().SelectMany(i => i.GetMethods())
				.Concat(type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				.FirstOrDefault(m => m.GetCustomAttribute<RegisterAttribute>(false) is RegisterAttribute r && r.Name == name && r.Signature == signature)
				?? throw new Java.Lang.Throwable("java.lang.AbstractMethodError: " + type.FullName + "." + name + signature);
			return method.Invoke(peer, BindingFlags.DoNotWrapExceptions, null, values, null);
		}
	}

	/// <summary>Java's view of a managed peer (an Android callable wrapper): implements the Java interface and
	/// hands each call to the peer's method registered under the same Java name and signature.</summary>
	internal class Acw : DispatchProxy
	{
		internal Java.Lang.Object Peer;

		internal static object Create(Type javaInterface, Java.Lang.Object peer)
		{
			var acw = (Acw)DispatchProxy.Create(javaInterface, typeof(Acw));
			acw.Peer = peer;
			return acw;
		}

		protected override object Invoke(MethodInfo targetMethod, object[] args)
			=> JavaVM.CallPeer(Peer, targetMethod.Name, JavaVM.Signature(targetMethod), args);
	}
}

namespace Android.Runtime
{
	using Java.Interop;

	public class XAPeerMembers : JniPeerMembers
	{
		public XAPeerMembers(string jniPeerTypeName, Type managedPeerType) : base(jniPeerTypeName, managedPeerType) { }
	}

	/// <summary>A jvalue, as the older generator's JNIEnv calls pass them.</summary>
	public struct JValue
	{
		readonly JniArgumentValue _value;
		public JValue(double value) { _value = new JniArgumentValue(value); }
	}

	public static unsafe class JNIEnv
	{
		static readonly List<(string Name, string Signature)> MethodIds = new List<(string, string)>();

		public static IntPtr NewString(string text) => JavaVM.NewRef(text);
		public static IntPtr NewGlobalRef(IntPtr jobject) => JavaVM.AddRef(jobject);
		public static void DeleteGlobalRef(IntPtr jobject) => JavaVM.DeleteRef(jobject);
		public static void DeleteLocalRef(IntPtr jobject) => JavaVM.DeleteRef(jobject);
		public static IntPtr GetObjectClass(IntPtr jobject) => JavaVM.NewRef(JavaVM.Resolve(jobject).GetType());
		public static bool IsInstanceOf(IntPtr jobject, IntPtr jclass) => JavaVM.IsInstance(JavaVM.Resolve(jobject), (Type)JavaVM.Resolve(jclass));
		public static string GetClassNameFromInstance(IntPtr jobject) => JavaVM.JniName(JavaVM.Resolve(jobject).GetType()).Replace('/', '.');
		public static string GetJniName(Type type) => JavaVM.JniName(type);

		public static IntPtr GetMethodID(IntPtr jclass, string name, string signature)
		{
			lock (MethodIds)
			{
				int i = MethodIds.IndexOf((name, signature));
				if (i < 0) { MethodIds.Add((name, signature)); i = MethodIds.Count - 1; }
				return new IntPtr(i + 1);
			}
		}

		static (string Name, string Signature) Method(IntPtr jmethod)
		{
			lock (MethodIds) return MethodIds[(int)jmethod - 1];
		}

		public static double CallDoubleMethod(IntPtr jobject, IntPtr jmethod, JValue* parms)
		{
			var (name, signature) = Method(jmethod);
			return (double)JavaVM.Invoke(jobject, name, signature, (JniArgumentValue*)parms);
		}

		public static void CallVoidMethod(IntPtr jobject, IntPtr jmethod, JValue* parms)
		{
			var (name, signature) = Method(jmethod);
			JavaVM.Invoke(jobject, name, signature, (JniArgumentValue*)parms);
		}

		/// <summary>A Java object array as managed peers of the element type.</summary>
		public static Array GetArray(IntPtr array_ptr, JniHandleOwnership transfer, Type element_type)
		{
			if (array_ptr == IntPtr.Zero) return null;
			var items = (Array)JavaVM.Resolve(array_ptr);
			var result = Array.CreateInstance(element_type, items.Length);
			for (int k = 0; k < items.Length; k++)
				result.SetValue(JavaVM.GetObject(JavaVM.NewRef(items.GetValue(k)), JniHandleOwnership.TransferLocalRef, element_type), k);
			if (transfer != JniHandleOwnership.DoNotTransfer) JavaVM.DeleteRef(array_ptr);
			return result;
		}
	}

	public static class JNINativeWrapper
	{
		/// <summary>Xamarin wraps a callback registered with Java so that a managed exception does not unwind
		/// through Java frames. Here the Java side is managed code that reaches peers through their [Register]
		/// names, so exceptions already travel to the caller and the delegate needs no wrapper.</summary>
		public static Delegate CreateDelegate(Delegate dlg) => dlg ?? throw new ArgumentNullException(nameof(dlg));
	}

	/// <summary>Java class name -> managed peer type, from the packages that bindings register
	/// (their generated Java.Interop.__TypeRegistrations, found and run as the runtime does).</summary>
	public static class TypeManager
	{
		static readonly Dictionary<string, Converter<string, Type>> Packages = new Dictionary<string, Converter<string, Type>>();
		static readonly HashSet<Assembly> Scanned = new HashSet<Assembly>();

		public static void RegisterPackages(string[] packages, Converter<string, Type>[] lookups)
		{
			lock (Packages)
				for (int k = 0; k < packages.Length; k++) Packages[packages[k]] = lookups[k];
		}

		/// <summary>The managed type name (as Type.GetType reads it) that "javaType:Managed.Type" mappings give, or null.</summary>
		public static string LookupTypeMapping(string[] mappings, string javaType)
		{
			var prefix = javaType + ":";
			return mappings.FirstOrDefault(m => m.StartsWith(prefix, StringComparison.Ordinal))?.Substring(prefix.Length).Replace('/', '+');
		}

		internal static Type GetJavaToManagedType(string javaType)
		{
			int slash = javaType.LastIndexOf('/');
			if (slash < 0) return null;
			var package = javaType.Substring(0, slash);
			Converter<string, Type> lookup;
			lock (Packages)
			{
				if (!Packages.ContainsKey(package))
					foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(Scanned.Add))
						assembly.GetType("Java.Interop.__TypeRegistrations")
							?.GetMethod("RegisterPackages", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
							?.Invoke(null, null);
				Packages.TryGetValue(package, out lookup);
			}
			return lookup?.Invoke(javaType);
		}
	}
}

namespace Java.Lang
{
	/// <summary>Peer of java.lang.Class (in the stand-in VM a class object is the class's C# type).</summary>
	public sealed class Class : Object
	{
		Class(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

		/// <summary>The Java class of a bound type, by its [Register] name.</summary>
		public static Class FromType(Type type)
			=> GetObject<Class>(Java.Interop.JavaVM.ClassRef(JNIEnv.GetJniName(type)), JniHandleOwnership.DoNotTransfer);
	}

	/// <summary>Peer base of Java enums; their constants are Java objects read from static fields.</summary>
	public abstract class Enum : Object
	{
		protected Enum(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
	}
}
