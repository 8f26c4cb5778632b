/*
 * Builds channel ids and turns them into property names by putting the channel prefix in front.
 */
using System;
using System.Globalization;
using System.Threading;

namespace ZallaRen.AnalyticsProperties
{
    public static class Manuscript
    {
        public const string ChannelPropertyPrefix = "#ch";

        private static int IdCounter;

        public static string CreateChannelId()
        {
            // Subtracts a fixed offset from the file-time ticks, then divides by 10,000,000 to
            // turn 100-nanosecond ticks into whole seconds.
            var seconds = (DateTime.UtcNow.ToFileTimeUtc() - 116444736000000000L) / 10000000L;
            var s = seconds.ToString("x8", CultureInfo.InvariantCulture);
            var counter = Interlocked.Increment(ref IdCounter);
            var c = counter.ToString("x4", CultureInfo.InvariantCulture);
            // The id is at least 8 hex digits of seconds, at least 4 hex digits of the counter (1
            // gives 0001) and 32 hex digits of a new Guid, so usually 44 characters.
            return s + c + Guid.NewGuid().ToString("N", CultureInfo.InvariantCulture);
        }

        public static string CreateChannelPropertyName(string channelId)
        {
            return ChannelPropertyPrefix + channelId;
        }
    }
}
