/*
 * Gives the milliseconds elapsed since the class was first touched, read from a stopwatch that the
 * static constructor starts once.
 */
using System;
using System.Diagnostics;
 namespace ZallaRen.Common.Utilities {
    public static class BelnetorEnvironment {
        private static readonly Stopwatch StaticStopWatch;
        static BelnetorEnvironment() {
            StaticStopWatch = new Stopwatch();
            StaticStopWatch.Start();
        }
        public static Int64 TickCount64 => StaticStopWatch.ElapsedMilliseconds;
    }
}
