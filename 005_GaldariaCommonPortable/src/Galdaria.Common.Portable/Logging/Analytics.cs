/*
 * Keeps one process-wide list of listeners guarded by a lock. Each event method takes a snapshot
 * of that list and calls the matching listener method, with the same arguments, on every entry in
 * turn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galdaria.Common.Portable.Helpers;

namespace Galdaria.Common.Portable.Logging
{
	/// <summary>
	/// Hands analytics events on to every registered listener (e.g. AppCenter). A failing listener
	/// does not stop the others or the caller.
	/// </summary>
	public static class Analytics
	{
		private static readonly List<IAnalytics> Listeners = new List<IAnalytics>();

		public static void AddListener(IAnalytics listener)
		{
			lock (Listeners)
			{
				// Null listeners and listeners already registered are ignored, so adding one
				// listener twice still delivers each event to it once.
				if (listener != null && !Listeners.Contains(listener))
					Listeners.Add(listener);
			}
		}

		public static void AddEvent(string eventName, Dictionary<string, string> attributes = null)
		{
			ForEachListener(l => l.AddEvent(eventName, attributes));
		}

		public static void AddEvent(string eventName, string key, string value)
		{
			ForEachListener(l => l.AddEvent(eventName, key, value));
		}

		public static void AddHandledExceptionEvent(Exception ex, string message)
		{
			ForEachListener(l => l.AddHandledExceptionEvent(ex, message));
		}

		private static void ForEachListener(Action<IAnalytics> action)
		{
			IAnalytics[] listeners;
			// The list is copied under the lock and called outside it, so listeners added during a
			// broadcast don't disturb the loop, and a slow listener doesn't hold up AddListener.
			lock (Listeners)
				listeners = Listeners.ToArray();
			foreach (var listener in listeners)
			{
				try
				{
					action(listener);
				}
				catch (Exception ex)
				{
					// The failure is only traced through Dbg.Write, which doesn't call back into
					// Analytics, so a failing listener cannot loop back here.
					Dbg.Write("Analytics listener failed: " + ex.Message);
				}
			}
		}
	}
}
