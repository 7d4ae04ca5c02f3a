// Stand-in for Silverlight's System.Windows.Threading: the UI thread's Dispatcher, here a
// SynchronizationContext whose queue runs when RunUntilIdle is called (the host after each line,
// tests after an action), and the DispatcherTimer that ticks from that queue.
using System;
using System.Collections.Generic;
using System.Threading;

namespace System.Windows.Threading
{
    public class Dispatcher : SynchronizationContext
    {
        private readonly Queue<Action> _queue = new Queue<Action>();
        private readonly List<DispatcherTimer> _timers = new List<DispatcherTimer>();
        private int _pendingOperations;

        public void BeginInvoke(Action action)
        {
            lock (_queue)
            {
                _queue.Enqueue(action);
                Monitor.PulseAll(_queue);
            }
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            BeginInvoke(() => d(state));
        }

        public override void OperationStarted()
        {
            lock (_queue)
                _pendingOperations++;
        }

        public override void OperationCompleted()
        {
            lock (_queue)
            {
                _pendingOperations--;
                Monitor.PulseAll(_queue);
            }
        }

        internal void AddTimer(DispatcherTimer timer)
        {
            lock (_queue)
                if (!_timers.Contains(timer))
                    _timers.Add(timer);
        }

        internal void RemoveTimer(DispatcherTimer timer)
        {
            lock (_queue)
                _timers.Remove(timer);
        }

        /// <summary>
        /// Host and tests only: runs queued work on the calling thread until nothing is queued and
        /// no background operation is pending. A timer whose interval has passed ticks on the way.
        /// </summary>
        public void RunUntilIdle()
        {
            while (true)
            {
                Action next;
                lock (_queue)
                {
                    foreach (DispatcherTimer timer in _timers.ToArray())
                        if (timer.IsDue(DateTime.UtcNow))
                            _queue.Enqueue(timer.RaiseTick);
                    while (_queue.Count == 0 && _pendingOperations > 0)
                        Monitor.Wait(_queue);
                    if (_queue.Count == 0)
                        return;
                    next = _queue.Dequeue();
                }
                next();
            }
        }
    }

    public class DispatcherTimer
    {
        private DateTime _due;

        public TimeSpan Interval { get; set; }

        public bool IsEnabled { get; private set; }

        public event EventHandler Tick;

        public void Start()
        {
            IsEnabled = true;
            _due = DateTime.UtcNow + Interval;
            Deployment.Current.Dispatcher.AddTimer(this);
        }

        public void Stop()
        {
            IsEnabled = false;
            Deployment.Current.Dispatcher.RemoveTimer(this);
        }

        internal bool IsDue(DateTime now)
        {
            if (!IsEnabled || now < _due)
                return false;
            _due = now + Interval;
            return true;
        }

        internal void RaiseTick()
        {
            if (IsEnabled && Tick != null)
                Tick(this, EventArgs.Empty);
        }
    }
}
