/*
 * Tells the Android runtime how to map Java class names in one package to managed types.
 * RegisterPackages registers a single lookup function for that package prefix. When a managed type
 * is needed for a Java class there, the lookup builds its name table on first use. Lookup then
 * finds the matching entry and loads the managed type, giving null when no entry or loadable type
 * exists.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;

namespace Java.Interop {
	[global::System.Runtime.CompilerServices.CompilerGenerated ()]
	internal class __TypeRegistrations {

		/// <summary>
		/// Entries take the form javaName:managedName, with nested managed types written
		/// Outer/Inner. The field stays null until the first lookup.
		/// </summary>
		static string[] package_it_norlarix_android_library_easing_mappings;

		public static void RegisterPackages ()
		{
			TypeManager.RegisterPackages (new string[]{ "it/norlarix/android/library/easing" }, new Converter<string, Type>[]{ new Converter<string, Type> (lookup_it_norlarix_android_library_easing_package) });
		}

		static Type Lookup (string[] mappings, string javaType)
		{
			var methodPrefix = TypeManager.LookupTypeMapping (mappings, javaType);
			// A Java name with no matching entry yields null rather than an exception.
			if (methodPrefix == null)
				return null;
			// Type.GetType returns null instead of throwing when the named type cannot be loaded.
			return Type.GetType (methodPrefix);
		}

		static Type lookup_it_norlarix_android_library_easing_package (string klass)
		{
			// The table is built once, on the first lookup, and reused by every later lookup.
			if (package_it_norlarix_android_library_easing_mappings == null)
				package_it_norlarix_android_library_easing_mappings = new string [] {
					"it/norlarix/android/library/easing/Back:Norlarix.EasingLib.Back", 
					"it/norlarix/android/library/easing/Bounce:Norlarix.EasingLib.Bounce", 
					"it/norlarix/android/library/easing/Circ:Norlarix.EasingLib.Circ", 
					"it/norlarix/android/library/easing/Cubic:Norlarix.EasingLib.Cubic", 
					"it/norlarix/android/library/easing/EasingManager:Norlarix.EasingLib.EasingManager", 
					"it/norlarix/android/library/easing/EasingManager$EaseType:Norlarix.EasingLib.EasingManager/EaseType", 
					"it/norlarix/android/library/easing/EasingManager$Ticker:Norlarix.EasingLib.EasingManager/Ticker", 
					"it/norlarix/android/library/easing/EasingManager$TickerStart:Norlarix.EasingLib.EasingManager/TickerStart", 
					"it/norlarix/android/library/easing/Elastic:Norlarix.EasingLib.Elastic", 
					"it/norlarix/android/library/easing/Expo:Norlarix.EasingLib.Expo", 
					"it/norlarix/android/library/easing/Linear:Norlarix.EasingLib.Linear", 
					"it/norlarix/android/library/easing/Quad:Norlarix.EasingLib.Quad", 
					"it/norlarix/android/library/easing/Quart:Norlarix.EasingLib.Quart", 
					"it/norlarix/android/library/easing/Quint:Norlarix.EasingLib.Quint", 
					"it/norlarix/android/library/easing/Sine:Norlarix.EasingLib.Sine", 
				};

			return Lookup (package_it_norlarix_android_library_easing_mappings, klass);
		}
	}
}
