using System;
using System.Threading.Tasks;
using Galdaria.Common.Portable.Extensions;
using Galdaria.Common.Portable.Helpers;

namespace Galdaria.Common.Portable.Exceptions
{
	/// <summary>
	/// Runs work whose failure must not take the caller down: Run logs the exception to the debug log,
	/// RunAndLogException also reports it to analytics as a handled exception.
	/// </summary>
	public static class RunFailSafe
	{
		public static void Run(Action action)
		{
			try
			{
				action();
			}
			catch (Exception ex)
			{
				ex.BreakAndLog(nameof(RunFailSafe));
			}
		}

		public static async Task Run(Func<Task> action)
		{
			try
			{
				await action().NoSyncBack();
			}
			catch (Exception ex)
			{
				ex.BreakAndLog(nameof(RunFailSafe));
			}
		}

		public static async Task RunAndLogException(Func<Task> action)
		{
			try
			{
				await action().NoSyncBack();
			}
			catch (Exception ex)
			{
				Dbg.LogHandledException(ex, nameof(RunAndLogException));
			}
		}
	}
}
