using System;

namespace ZallaRen.AnalyticsProperties {
    /// <summary>
    /// Provides access to dependency injection.
    /// </summary>
    public static class Manuscript {
        /// <summary>
        /// Provides the prefix used by channel properties to identify themselves.
        /// </summary>
        public const string ChannelPropertyPrefix = "#ch";
        private static int IdCounter = 0;

        /// <summary>
        /// Prepares a channel Id string.
        /// </summary>
        /// <returns>Hexadecimal string.</returns>
        public static string CreateChannelId() {
            // 116444736000000000 is the FILETIME tick count from 1601 to the Unix epoch. For
            // example, 1700000000 seconds formats as "6553f100".
            long utcSeconds = (DateTime.UtcNow.ToFileTimeUtc() - 116444736000000000L) / 10000000L; // unix epoch,  10 000 000 ticks/second
            var timeHex = utcSeconds.ToString("x8", System.Globalization.CultureInfo.InvariantCulture);
            // x4 is only a minimum width: counters above 0xffff give more digits, and after int
            // overflow a negative value gives 8 digits. The 32-digit GUID suffix follows in every
            // case.
            var counter = System.Threading.Interlocked.Increment(ref IdCounter);
            var counterHex = counter.ToString("x4", System.Globalization.CultureInfo.InvariantCulture);
            return timeHex + counterHex + Guid.NewGuid().ToString("N", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Prepares the name of the property used to store channel properties.
        /// </summary>
        /// <param name="channelId">The channel id.</param>
        /// <returns>A string in the form "{ChannelPropertyPrefix}{channelId}".</returns>
        public static string CreateChannelPropertyName(string channelId) {
            // There is no null check. A null channelId yields just the prefix.
            return ChannelPropertyPrefix + channelId;
        }

        /// <summary>
        /// Names of the properties that every analysis stores.
        /// </summary>
        public static class PropertyItems {
            public const string Analysis = "Analysis";
            public const string DocumentName = "DocumentName";
            public const string IsFixedSize = "IsFixedSize";
            public const string PresentationSizeInUnit = "PresentationSizeInUnit";
            public const string UsedFunctionProperties = "UsedFunctionProperties";
            public const string EmbeddedSeriesProperties = "EmbeddedSeriesProperties";
            public const string EmbeddedLists = "EmbeddedLists";
        }

        /// <summary>
        /// Names of the properties of a series list analysis.
        /// </summary>
        public static class SeriesListPropertyItems {
            public const string Unit = "Unit";
            public const string Vintage = "Vintage";
            public const string Lists = "Lists";
        }

        /// <summary>
        /// Names of the properties of one series in a list.
        /// </summary>
        public static class SeriesPropertyItems {
            public const string Expression = "Expression";
        }

        /// <summary>
        /// Names of the properties of a channel.
        /// </summary>
        public static class ManuscriptPropertyItems {
            public const string ChannelOrdinal = "ChannelOrdinal";
        }
    }
}
