using System;
using System.Timers;

namespace Belnetor.ComApi
{
    /// <summary>
    /// Raises maintenance events from a one-minute timer; all three deadlines start at construction
    /// time.
    /// </summary>
    public sealed class MaintenanceEvents : IDisposable
    {
        private readonly System.Threading.Timer m_timer;

        private DateTime m_nextFiveMinutes;

        private DateTime m_nextHourly;

        private DateTime m_nextDaily;

        private readonly object m_lock = new object();

        public MaintenanceEvents()
        {
            var now = DateTime.Now;
            m_nextFiveMinutes = now;
            m_nextHourly = now;
            m_nextDaily = now;
            // The first tick comes after 60000 ms and then once a minute, so an event fires at
            // most once a minute.
            m_timer = new System.Threading.Timer(TimerEventHandler, null, 60000, 60000);
        }

        public event EventHandler FiveMinutes;

        public event EventHandler Hourly;

        public event EventHandler Daily;

        public void Dispose()
        {
            m_timer.Dispose();
            FiveMinutes = null;
            Hourly = null;
            Daily = null;
        }

        private void TimerEventHandler(object state)
        {
            DateTime now = DateTime.Now;
            // Only one event fires per tick: on the first ticks FiveMinutes fires, Hourly a minute
            // later, Daily a minute after that.
            // The next deadline counts from when the event fired, not from the previous
            // deadline, so times drift by up to a minute.
            if (TryAdvance(ref m_nextFiveMinutes, now, new TimeSpan(0, 0, 5, 0)))
            {
                FiveMinutes?.Invoke(this, EventArgs.Empty);
                return;
            }

            if (TryAdvance(ref m_nextHourly, now, new TimeSpan(0, 1, 0, 0)))
            {
                Hourly?.Invoke(this, EventArgs.Empty);
                return;
            }

            if (TryAdvance(ref m_nextDaily, now, new TimeSpan(1, 0, 0, 0)))
            {
                Daily?.Invoke(this, EventArgs.Empty);
            }
        }

        private bool TryAdvance(ref DateTime deadline, DateTime now, TimeSpan period)
        {
            lock (m_lock)
            {
                if (now <= deadline)
                {
                    return false;
                }

                deadline = now + period;
                return true;
            }
        }
    }
}
