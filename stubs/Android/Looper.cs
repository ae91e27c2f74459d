// Plain stand-in for the Android host: the main (UI) thread's looper and the SynchronizationContext it installs.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace Android.Emulation
{
	/// <summary>One UI thread running a queue of work, as Android's main looper does.</summary>
	internal static class Looper
	{
		static BlockingCollection<Action> queue;
		static Thread thread;
		static int queued;
		internal static int Pending;                       // async operations started on the UI thread, not yet completed
		static readonly Stopwatch clock = Stopwatch.StartNew();
		static long lastRun;

		internal static bool IsUiThread => Thread.CurrentThread == thread;

		internal static void Start()
		{
			if (thread != null) return;
			queue = new BlockingCollection<Action>();
			thread = new Thread(Loop) { IsBackground = true, Name = "main" };
			thread.Start();
		}

		static void Loop()
		{
			SynchronizationContext.SetSynchronizationContext(new UiContext());
			foreach (var work in queue.GetConsumingEnumerable())
			{
				try { work(); }
				catch (Exception e) { Device.Crash(e); }
				finally { Interlocked.Exchange(ref lastRun, clock.ElapsedMilliseconds); Interlocked.Decrement(ref queued); }
			}
		}

		internal static void Post(Action work)
		{
			Interlocked.Increment(ref queued);
			queue.Add(work);
		}

		/// <summary>Runs on the UI thread and waits for the result; exceptions come back to the caller.</summary>
		internal static T Invoke<T>(Func<T> work, int timeoutMs = Timeout.Infinite)
		{
			if (IsUiThread) return work();
			T result = default(T);
			ExceptionDispatchInfo error = null;
			using (var done = new ManualResetEventSlim())
			{
				Post(() => { try { result = work(); } catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); } finally { done.Set(); } });
				if (!done.Wait(timeoutMs)) throw new TimeoutException("the UI thread is busy");
			}
			error?.Throw();
			return result;
		}

		/// <summary>True when the queue is empty, no counted operation is pending and nothing ran for quietMs.</summary>
		internal static bool Idle(int quietMs) =>
			Volatile.Read(ref queued) == 0 && Volatile.Read(ref Pending) <= 0 && clock.ElapsedMilliseconds - Interlocked.Read(ref lastRun) >= quietMs;
	}

	/// <summary>Posts to the UI queue, so async completions started on the UI thread come back to it.</summary>
	internal sealed class UiContext : SynchronizationContext
	{
		public override void Post(SendOrPostCallback d, object state) => Looper.Post(() => d(state));
		public override void Send(SendOrPostCallback d, object state) => Looper.Invoke(() => { d(state); return 0; });
		public override void OperationStarted() => Interlocked.Increment(ref Looper.Pending);
		public override void OperationCompleted() => Interlocked.Decrement(ref Looper.Pending);
		public override SynchronizationContext CreateCopy() => this;
	}
}
