/*
 * An IMonotonicClock backed by one Stopwatch, started in the static constructor. Every instance
 * reports the same time since the type was first used, with TickCount64 in whole milliseconds.
 */
using System;
using System.Diagnostics;

namespace ZallaRen.Common.Utilities
{
    public class MonotonicClock : IMonotonicClock
    {
        static MonotonicClock()
        {
            StaticStopWatch = new Stopwatch();
            StaticStopWatch.Start();
        }

        public TimeSpan Elapsed => StaticStopWatch.Elapsed;

        public long TickCount64 => StaticStopWatch.ElapsedMilliseconds;

        private static readonly Stopwatch StaticStopWatch;
    }
}
