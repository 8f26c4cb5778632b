/*
 * Caches the result of a function for a lifetime measured on an IMonotonicClock, recomputing it
 * under a lock on the first read after expiry. The value is also available through an implicit
 * conversion to T.
 */
using System;

namespace ZallaRen.Common.Utilities
{
    public sealed class CachedValue<T>
    {
        /// <summary>
        /// The first expiry is now plus lifeTime, so initialValue is served until then without
        /// calling func.
        /// </summary>
        public CachedValue(Func<T> func, TimeSpan lifeTime, T initialValue, IMonotonicClock clock)
            : this(func, lifeTime, initialValue, clock.TickCount64 + (long)lifeTime.TotalMilliseconds, clock)
        {
        }

        /// <summary>
        /// A constant: with no clock, Value returns t on every read without locking, and Invalidate
        /// has no effect.
        /// </summary>
        public CachedValue(T t)
            : this(() => t, default, t, 0, null)
        {
        }

        private CachedValue(Func<T> func, TimeSpan lifeTime, T value, long msExpiry, IMonotonicClock clock)
        {
            // Zero is allowed and makes every read in a later millisecond call func again.
            if (lifeTime < TimeSpan.Zero)
            {
                throw new ArgumentOutOfRangeException(nameof(lifeTime), "Must be positive.");
            }

            m_func = func;
            m_lifeTime = lifeTime;
            m_expiry = msExpiry;
            m_clock = clock;
            m_value = value;
        }

        public T Value
        {
            get
            {
                if (m_clock == null)
                {
                    return m_value;
                }

                lock (m_lock)
                {
                    // The comparison is strict, so the value counts as expired only once the clock
                    // has passed m_expiry. Lifetimes are truncated to whole milliseconds.
                    if (m_expiry < m_clock.TickCount64)
                    {
                        m_value = m_func();
                        m_expiry = m_clock.TickCount64 + (long)m_lifeTime.TotalMilliseconds;
                    }
                }

                return m_value;
            }
        }

        public static implicit operator T(CachedValue<T> cacheProperty)
        {
            return cacheProperty.Value;
        }

        public void Invalidate()
        {
            lock (m_lock)
            {
                // MinValue is below any clock reading, so the next Value read recomputes.
                m_expiry = long.MinValue;
            }
        }

        private readonly IMonotonicClock m_clock;

        private readonly Func<T> m_func;

        private readonly TimeSpan m_lifeTime;

        private T m_value;

        private long m_expiry;

        private readonly object m_lock = new object();
    }
}
