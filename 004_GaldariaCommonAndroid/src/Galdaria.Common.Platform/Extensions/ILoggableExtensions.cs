/*
 * Logging helpers that write to Android's log, using the calling object's type name as the tag.
 * The ILoggable overloads are marked Conditional on DEBUG, so calls to them are removed from
 * builds that don't define that symbol. The INotLoggable overloads have empty bodies, so a type
 * silences its logging by implementing that interface instead.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Galdaria.Common.Platform.DebugLog;
using ILoggable = Galdaria.Common.Platform.DebugLog.ILoggable;

namespace Galdaria.Common.Platform.Extensions
{
    public static class ILoggableExtensions
    {
        [Conditional("DEBUG")]
        public static void LogInfo(this ILoggable o, string s)
        {
            // The message ends with the object's hash code and the managed thread id in hex, so
            // instances and threads can be told apart.
            Android.Util.Log.Info(o.GetType().Name ?? "", string.Format("{0}  (0x{1:X}) Tid(0x{2:X})", s, o.GetHashCode(), System.Threading.Thread.CurrentThread.ManagedThreadId));
        }
        [Conditional("DEBUG")]
        public static void LogInfo<T>(this ILoggable<T> o, string s)
        {
            Android.Util.Log.Info(typeof(T).Name ?? "", string.Format("{0}  (0x{1:X}", s, o.GetHashCode()));
        }
        [Conditional("DEBUG")]
        public static void LogInfoWithHashcode(this ILoggable o, string s)
        {
            Android.Util.Log.Info(o.GetType().Name, string.Format("(0x{0:X}): {1}", o.GetHashCode(), s));
        }
        [Conditional("DEBUG")]
        public static void LogInfoMethodName(this ILoggable o, string s = null, [CallerMemberName] string name = null)
        {
            Android.Util.Log.Info(o.GetType().Name ?? "", name+"()" + (s != null ? ": " + s : ""));
        }

        public static void LogInfo(this INotLoggable o, string s)
        {

        }

        public static void LogInfoMethodName(this INotLoggable o, string s = null, [CallerMemberName] string name = null)
        {

        }

        public static void LogInfoWithHashcode(this INotLoggable o, string s)
        {

        }
    }
}
