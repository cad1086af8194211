// Stand-in for Silverlight's UI thread (System.Windows.Threading.Dispatcher, Deployment.Current.Dispatcher):
// one queue of UI work, run by whichever thread the phone pumps it on, with a synchronization context that
// brings await continuations back to it and counts the async void handlers still running.
using System.Collections.Concurrent;
using System.Threading;

namespace System.Windows.Threading
{
    public sealed class Dispatcher
    {
        private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        private readonly UiContext context;
        private int pendingOperations;
        private Thread uiThread;

        internal Dispatcher()
        {
            context = new UiContext(this);
        }

        public bool CheckAccess()
        {
            return Thread.CurrentThread == uiThread;
        }

        public void BeginInvoke(Action action)
        {
            queue.Add(action);
        }

        /// <summary>
        /// Runs the queued UI work on the calling thread until nothing is queued and no async void handler is
        /// still running; false when that takes longer than the timeout.
        /// </summary>
        public bool RunUntilIdle(TimeSpan timeout)
        {
            return RunUntil(() => queue.Count == 0 && Volatile.Read(ref pendingOperations) == 0, timeout);
        }

        /// <summary>Runs the queued UI work on the calling thread until the condition holds.</summary>
        public bool RunUntil(Func<bool> done, TimeSpan timeout)
        {
            uiThread = Thread.CurrentThread;
            SynchronizationContext previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(context);
            try
            {
                DateTime end = DateTime.UtcNow + timeout;
                while (!done())
                {
                    Action work;
                    TimeSpan left = end - DateTime.UtcNow;
                    if (left <= TimeSpan.Zero)
                    {
                        return false;
                    }
                    if (queue.TryTake(out work, TimeSpan.FromMilliseconds(Math.Min(50, left.TotalMilliseconds))))
                    {
                        Run(work);
                    }
                }
                return true;
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        private static void Run(Action work)
        {
            try
            {
                work();
            }
            catch (Exception ex)
            {
                if (Application.Current == null || !Application.Current.RaiseUnhandledException(ex))
                {
                    throw new ApplicationTerminatedException(ex);
                }
            }
        }

        private sealed class UiContext : SynchronizationContext
        {
            private readonly Dispatcher dispatcher;

            public UiContext(Dispatcher dispatcher)
            {
                this.dispatcher = dispatcher;
            }

            public override void Post(SendOrPostCallback callback, object state)
            {
                dispatcher.BeginInvoke(() => callback(state));
            }

            public override void Send(SendOrPostCallback callback, object state)
            {
                if (dispatcher.CheckAccess())
                {
                    callback(state);
                    return;
                }
                var done = new ManualResetEventSlim();
                dispatcher.BeginInvoke(() => { try { callback(state); } finally { done.Set(); } });
                done.Wait();
            }

            public override void OperationStarted()
            {
                Interlocked.Increment(ref dispatcher.pendingOperations);
            }

            public override void OperationCompleted()
            {
                Interlocked.Decrement(ref dispatcher.pendingOperations);
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }
        }
    }
}

namespace System.Windows
{
    /// <summary>The app's deployment, holding its UI thread's dispatcher.</summary>
    public sealed class Deployment
    {
        private Deployment()
        {
            Dispatcher = new Threading.Dispatcher();
        }

        public static Deployment Current { get; } = new Deployment();

        public Threading.Dispatcher Dispatcher { get; private set; }
    }

    /// <summary>Raised to the phone when an exception reaches no handler: the app ends.</summary>
    public sealed class ApplicationTerminatedException : Exception
    {
        public ApplicationTerminatedException(Exception cause) : base("The app ended: " + cause.Message, cause)
        {
        }
    }
}
