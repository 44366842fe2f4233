// Stand-in for the phone's main (UI) thread and its looper: one thread runs posted work in order,
// with a SynchronizationContext so that awaits come back to it.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace Xamarin.Forms.Platform.Android
{
    public static class UiThread
    {
        static BlockingCollection<Action> queue;
        static Thread thread;
        static int pending;
        static long lastWork;

        /// <summary>Called after each piece of work, on the UI thread (page appearing updates).</summary>
        internal static event Action WorkDone;

        public static bool IsCurrent => Thread.CurrentThread == thread;

        public static void Start()
        {
            if (thread != null)
            {
                return;
            }
            queue = new BlockingCollection<Action>();
            thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        public static void Stop()
        {
            queue?.CompleteAdding();
        }

        static void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new UiContext());
            foreach (Action work in queue.GetConsumingEnumerable())
            {
                try
                {
                    work();
                    WorkDone?.Invoke();
                }
                catch (Exception ex)
                {
                    // On the phone this would end the app; here it is shown and the screen goes on.
                    Screen.Print("[crash] " + ex);
                }
                Interlocked.Exchange(ref lastWork, Stopwatch.GetTimestamp());
                Interlocked.Decrement(ref pending);
            }
        }

        public static void Post(Action work)
        {
            try
            {
                Interlocked.Increment(ref pending);
                queue.Add(work);
            }
            catch (InvalidOperationException)
            {
                // Stopped: the app is gone, late work is dropped.
                Interlocked.Decrement(ref pending);
            }
        }

        /// <summary>Runs the work on the UI thread and waits for it; its exception is rethrown here.</summary>
        public static void Send(Action work)
        {
            if (IsCurrent)
            {
                work();
                return;
            }
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try
                    {
                        work();
                    }
                    catch (Exception ex)
                    {
                        error = ex;
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                done.Wait();
            }
            if (error != null)
            {
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        /// <summary>Waits until no work has run for quietMs (at most maxMs).</summary>
        public static void WaitIdle(int quietMs = 300, int maxMs = 5000)
        {
            var sw = Stopwatch.StartNew();
            while (sw.ElapsedMilliseconds < maxMs)
            {
                long since = (Stopwatch.GetTimestamp() - Interlocked.Read(ref lastWork)) * 1000 / Stopwatch.Frequency;
                if (Volatile.Read(ref pending) == 0 && since >= quietMs)
                {
                    return;
                }
                Thread.Sleep(20);
            }
        }

        class UiContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => UiThread.Post(() => d(state));
            public override void Send(SendOrPostCallback d, object state) => UiThread.Send(() => d(state));
            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
