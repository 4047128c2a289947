// Android stand-in: the one UI thread (a looper with a SynchronizationContext) and the idle check the host waits on.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Android.StandIn
{
    /// <summary>
    /// The app's main thread. Everything the app does on the UI (lifecycle calls, events, posts, await continuations
    /// of async code started there) runs here, one work item at a time. The host waits for <see cref="WaitIdle"/>.
    /// </summary>
    public sealed class MainThread
    {
        private static readonly Lazy<MainThread> Instance = new Lazy<MainThread>(() => new MainThread());

        /// <summary>Delayed posts longer than this are not waited for by WaitIdle (a poll, a timeout).</summary>
        public static long MaxWaitedDelayMs = 10000;

        private readonly object _lock = new object();
        private readonly Queue<Action> _queue = new Queue<Action>();
        private readonly Thread _thread;
        private readonly LooperSynchronizationContext _context;
        private bool _running;
        private int _asyncOperations;
        private int _waitedDelays;
        private int _backgroundWork;
        private readonly List<DelayedPost> _delayed = new List<DelayedPost>();

        private MainThread()
        {
            _context = new LooperSynchronizationContext(this);
            _thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            _thread.Start();
        }

        public static MainThread Current => Instance.Value;

        /// <summary>Called with every exception that escapes a work item (Android would show "app has stopped").</summary>
        public event Action<System.Exception> Crashed;

        public bool IsCurrentThread => Thread.CurrentThread == _thread;

        public SynchronizationContext SynchronizationContext => _context;

        public void Post(Action action)
        {
            if (action == null) return;
            lock (_lock)
            {
                _queue.Enqueue(action);
                Monitor.PulseAll(_lock);
            }
        }

        /// <summary>Runs <paramref name="action"/> after <paramref name="delayMs"/>; the token cancels it.</summary>
        public object PostDelayed(Action action, long delayMs)
        {
            if (delayMs <= 0) { Post(action); return action; }
            var post = new DelayedPost { Action = action, Waited = delayMs <= MaxWaitedDelayMs };
            lock (_lock)
            {
                _delayed.Add(post);
                if (post.Waited) _waitedDelays++;
            }
            post.Timer = new Timer(_ =>
            {
                lock (_lock)
                {
                    if (!_delayed.Remove(post)) return;
                    if (post.Waited) _waitedDelays--;
                    _queue.Enqueue(post.Action);
                    Monitor.PulseAll(_lock);
                }
                post.Timer.Dispose();
            }, null, delayMs, Timeout.Infinite);
            return action;
        }

        /// <summary>Removes pending posts (delayed or not) of this action.</summary>
        public void RemoveCallbacks(Action action)
        {
            lock (_lock)
            {
                for (var i = _delayed.Count - 1; i >= 0; i--)
                {
                    if (_delayed[i].Action != action) continue;
                    if (_delayed[i].Waited) _waitedDelays--;
                    _delayed[i].Timer?.Dispose();
                    _delayed.RemoveAt(i);
                }
                if (_queue.Contains(action))
                {
                    var rest = _queue.ToArray();
                    _queue.Clear();
                    foreach (var a in rest) if (a != action) _queue.Enqueue(a);
                }
            }
        }

        /// <summary>Runs the action on the main thread and waits for it; exceptions come back to the caller.</summary>
        public void Invoke(Action action)
        {
            Invoke<object>(() => { action(); return null; });
        }

        public T Invoke<T>(Func<T> func)
        {
            if (IsCurrentThread) return func();
            T result = default;
            System.Exception error = null;
            using (var done = new ManualResetEventSlim(false))
            {
                Post(() =>
                {
                    try { result = func(); }
                    catch (System.Exception e) { error = e; }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (error != null) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
            return result;
        }

        /// <summary>Marks work done off the main thread that the host must wait for (a page load, a filter).</summary>
        public IDisposable TrackBackgroundWork()
        {
            lock (_lock) _backgroundWork++;
            return new Tracker(this);
        }

        /// <summary>
        /// True when nothing is queued or running, no async void method started here is unfinished,
        /// no short delayed post or tracked background work is pending and no HTTP request is in flight.
        /// </summary>
        public bool IsIdle
        {
            get
            {
                lock (_lock) return IsIdleLocked();
            }
        }

        private bool IsIdleLocked() =>
            _queue.Count == 0 && !_running && _asyncOperations <= 0 && _waitedDelays <= 0 && _backgroundWork <= 0 && HttpWatch.InFlight == 0;

        /// <summary>Waits until the app is idle (twice in a row, a moment apart). False on timeout.</summary>
        public bool WaitIdle(TimeSpan timeout)
        {
            HttpWatch.EnsureStarted();
            var watch = Stopwatch.StartNew();
            var idleSince = -1L;
            lock (_lock)
            {
                while (true)
                {
                    if (IsIdleLocked())
                    {
                        if (idleSince < 0) idleSince = watch.ElapsedMilliseconds;
                        else if (watch.ElapsedMilliseconds - idleSince >= 40) return true;
                    }
                    else idleSince = -1;
                    if (watch.Elapsed > timeout) return false;
                    Monitor.Wait(_lock, 10);
                }
            }
        }

        /// <summary>A short description of what keeps the app busy (for a timeout message).</summary>
        public string BusyReason
        {
            get
            {
                lock (_lock)
                {
                    var parts = new List<string>();
                    if (_queue.Count > 0 || _running) parts.Add("main thread working");
                    if (_asyncOperations > 0) parts.Add(_asyncOperations + " async method(s) unfinished");
                    if (_waitedDelays > 0) parts.Add(_waitedDelays + " delayed post(s)");
                    if (_backgroundWork > 0) parts.Add(_backgroundWork + " background job(s)");
                    if (HttpWatch.InFlight > 0) parts.Add(HttpWatch.InFlight + " HTTP request(s)");
                    return string.Join(", ", parts);
                }
            }
        }

        private void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(_context);
            while (true)
            {
                Action next;
                lock (_lock)
                {
                    while (_queue.Count == 0) Monitor.Wait(_lock);
                    next = _queue.Dequeue();
                    _running = true;
                }
                try
                {
                    next();
                }
                catch (System.Exception e)
                {
                    ReportCrash(e);
                }
                finally
                {
                    lock (_lock)
                    {
                        _running = false;
                        Monitor.PulseAll(_lock);
                    }
                }
            }
        }

        internal void ReportCrash(System.Exception e)
        {
            DeviceLog.Write("AndroidRuntime", "FATAL EXCEPTION: main\n" + e);
            try { Crashed?.Invoke(e); } catch { }
        }

        private void OperationStarted()
        {
            lock (_lock) _asyncOperations++;
        }

        private void OperationCompleted()
        {
            lock (_lock)
            {
                _asyncOperations--;
                Monitor.PulseAll(_lock);
            }
        }

        private void EndBackgroundWork()
        {
            lock (_lock)
            {
                _backgroundWork--;
                Monitor.PulseAll(_lock);
            }
        }

        private sealed class DelayedPost
        {
            public Action Action;
            public bool Waited;
            public Timer Timer;
        }

        private sealed class Tracker : IDisposable
        {
            private MainThread _owner;
            public Tracker(MainThread owner) { _owner = owner; }
            public void Dispose()
            {
                Interlocked.Exchange(ref _owner, null)?.EndBackgroundWork();
            }
        }

        private sealed class LooperSynchronizationContext : SynchronizationContext
        {
            private readonly MainThread _owner;
            public LooperSynchronizationContext(MainThread owner) { _owner = owner; }
            public override void Post(SendOrPostCallback d, object state) => _owner.Post(() => d(state));
            public override void Send(SendOrPostCallback d, object state) => _owner.Invoke(() => d(state));
            public override void OperationStarted() => _owner.OperationStarted();
            public override void OperationCompleted() => _owner.OperationCompleted();
            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
