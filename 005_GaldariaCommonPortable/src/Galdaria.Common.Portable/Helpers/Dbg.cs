using System;
using System.Diagnostics;
using Galdaria.Common.Portable.Logging;

namespace Galdaria.Common.Portable.Helpers
{
	/// <summary>
	/// Debug checks and logging: failed checks and swallowed exceptions are written to the trace log
	/// and break into an attached debugger; handled exceptions also go to the analytics listeners.
	/// </summary>
	public static class Dbg
	{
		public static void Write(string message)
		{
			Trace.WriteLine($"[{DateTime.Now:HH:mm:ss.fff}] {message}");
		}

		public static void BreakAndLog(string message = null)
		{
			Write("BREAK " + (message ?? ""));
			if (Debugger.IsAttached)
				Debugger.Break();
		}

		public static void BreakAndLog(this Exception ex, string message = null)
		{
			BreakAndLog($"{message} {ex}");
		}

		public static void LogHandledException(Exception ex, string message)
		{
			Write($"HANDLED {message} {ex}");
			Analytics.AddHandledExceptionEvent(ex, message);
		}

		public static void IsTrue(bool condition, string message = null)
		{
			if (!condition)
				BreakAndLog("Check failed: " + message);
		}

		public static void IsNotNull(object value, string message = null)
		{
			IsTrue(value != null, "null value " + message);
		}
	}
}
