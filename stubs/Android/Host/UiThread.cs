// Part of the Android stand-in with no Android counterpart: the device's main (UI) thread.
// One thread runs a queue of work items with a SynchronizationContext installed, as Android's main
// Looper does; Handler.Post, Activity.RunOnUiThread, View.Post and every await that began on it
// come back through this queue. The device drives it through Start/Post/Send/WaitIdle.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Android.Host
{
	public static class UiThread
	{
		static readonly BlockingCollection<Action> Queue = new BlockingCollection<Action>();
		static readonly List<Task> Tracked = new List<Task>();
		static Thread _thread;
		static int _asyncOps;
		static volatile bool _running;
		static long _lastActivityTicks = DateTime.UtcNow.Ticks;

		/// <summary>Exceptions that escaped to the loop and that no UnhandledExceptionRaiser handler took.</summary>
		public static readonly ConcurrentQueue<Exception> Errors = new ConcurrentQueue<Exception>();

		/// <summary>Called on the UI thread each time the queue has drained (layout pass of the windows).</summary>
		public static event Action Drained;

		public static Thread Thread => _thread;
		public static bool IsCurrent => Thread.CurrentThread == _thread;
		/// <summary>async void methods started on the UI thread and not yet finished.</summary>
		public static int PendingAsyncOperations => Volatile.Read(ref _asyncOps);

		/// <summary>Starts the loop thread (idempotent).</summary>
		public static void Start()
		{
			lock (Queue)
			{
				if (_thread != null) return;
				_thread = new Thread(Loop) { IsBackground = true, Name = "main" };
				_thread.Start();
			}
		}

		static void Loop()
		{
			SynchronizationContext.SetSynchronizationContext(new UiSynchronizationContext());
			WindowRoots.ScheduleTraversal();
			while (true)
			{
				if (!Queue.TryTake(out var work))
				{
					RunSafely(() => Drained?.Invoke());
					if (Queue.Count > 0) continue;
					work = Queue.Take();
				}
				_running = true;
				try { RunSafely(work); }
				finally
				{
					_running = false;
					Interlocked.Exchange(ref _lastActivityTicks, DateTime.UtcNow.Ticks);
				}
			}
		}

		static void RunSafely(Action work)
		{
			try { work(); }
			catch (Exception e) { Report(e); }
		}

		/// <summary>An exception thrown on the UI thread: offered to AndroidEnvironment, else recorded and printed.</summary>
		public static void Report(Exception e)
		{
			if (e is System.Reflection.TargetInvocationException tie && tie.InnerException != null) e = tie.InnerException;
			bool handled = false;
			try { handled = Android.Runtime.AndroidEnvironment.Raise(e); } catch (Exception) { }
			if (handled) return;
			Errors.Enqueue(e);
			Console.Error.WriteLine("FATAL EXCEPTION: main\n" + e);
		}

		public static void Post(Action action)
		{
			Start();
			Interlocked.Exchange(ref _lastActivityTicks, DateTime.UtcNow.Ticks);
			Queue.Add(action);
		}

		public static void PostDelayed(Action action, long delayMillis)
		{
			if (delayMillis <= 0) { Post(action); return; }
			Track(Task.Delay(TimeSpan.FromMilliseconds(delayMillis)).ContinueWith(_ => Post(action)));
		}

		/// <summary>Runs the action on the UI thread and waits for it; exceptions come back to the caller.</summary>
		public static void Send(Action action) => Send<object>(() => { action(); return null; });

		public static T Send<T>(Func<T> func)
		{
			if (IsCurrent) return func();
			var tcs = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
			Post(() =>
			{
				try { tcs.SetResult(func()); }
				catch (Exception e) { tcs.SetException(e); }
			});
			return tcs.Task.GetAwaiter().GetResult();
		}

		/// <summary>Background work (image loads, downloads) that the device should wait for before looking.</summary>
		public static void Track(Task task)
		{
			lock (Tracked)
			{
				Tracked.RemoveAll(t => t.IsCompleted);
				Tracked.Add(task);
			}
		}

		static bool TrackedBusy()
		{
			lock (Tracked)
			{
				Tracked.RemoveAll(t => t.IsCompleted);
				return Tracked.Count > 0;
			}
		}

		/// <summary>True when nothing is queued, running, or tracked, and no async void method is
		/// still running (unless it is waiting for the user: a dialog, popup, permission or pick).</summary>
		public static bool IsIdle =>
			Queue.Count == 0 && !_running && !TrackedBusy() && (PendingAsyncOperations == 0 || UserWaits());

		static bool UserWaits() =>
			Screen.Windows.Count > 0 || Permissions.Pending.Count > 0 || ActivityStack.PendingResults.Count > 0;

		/// <summary>Waits until IsIdle, or until the queue has been quiet for quietMs (an async method
		/// awaiting something the device doesn't see), or timeoutMs passed. Returns false on timeout.</summary>
		public static bool WaitIdle(int timeoutMs = 30000, int quietMs = 2000)
		{
			Start();
			var deadline = DateTime.UtcNow.AddMilliseconds(timeoutMs);
			int stable = 0;
			while (DateTime.UtcNow < deadline)
			{
				if (IsIdle)
				{
					// idle twice in a row, so that continuations just posted from other threads are seen
					if (++stable >= 2) { Send(() => Drained?.Invoke()); return true; }
				}
				else
				{
					stable = 0;
					var quietFor = DateTime.UtcNow.Ticks - Interlocked.Read(ref _lastActivityTicks);
					if (Queue.Count == 0 && !_running && !TrackedBusy() && quietFor > TimeSpan.FromMilliseconds(quietMs).Ticks)
					{
						Send(() => Drained?.Invoke());
						return true;
					}
				}
				Thread.Sleep(10);
			}
			return false;
		}

		sealed class UiSynchronizationContext : SynchronizationContext
		{
			public override void Post(SendOrPostCallback d, object state) => UiThread.Post(() => d(state));
			public override void Send(SendOrPostCallback d, object state) => UiThread.Send(() => d(state));
			public override void OperationStarted() => Interlocked.Increment(ref _asyncOps);
			public override void OperationCompleted() { Interlocked.Decrement(ref _asyncOps); Interlocked.Exchange(ref _lastActivityTicks, DateTime.UtcNow.Ticks); }
			public override SynchronizationContext CreateCopy() => this;
		}
	}
}
