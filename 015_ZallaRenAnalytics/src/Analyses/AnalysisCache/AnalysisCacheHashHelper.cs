using System;
using System.Globalization;
using System.Text;

using ZallaRen.Common.Entities;
using ZallaRen.Utilities;

using JetBrains.Annotations;

namespace ZallaRen.Analytics.Analyses.AnalysisCache
{
    /// <summary>
    /// Helper class for hashing analysises.
    /// </summary>
    public static class AnalysisCacheHashHelper
    {
        /// <summary>
        /// Create a hash from a byte value.
        /// </summary>
        /// <param name="value">The byte value.</param>
        /// <returns>The computed hash.</returns>
        [NotNull]
        public static string CreateHash(byte[] value)
        {
            // Use XXHash3 for speed and simplicity. Even if we end up with a collision it is not a problem.
            return System.IO.Hashing.XxHash3.HashToUInt64(value).ToString("X16", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Create a hash from a string value.
        /// </summary>
        /// <param name="data">The string value.</param>
        /// <returns>The computed hash.</returns>
        [NotNull]
        public static string CreateHash(string data) => CreateHash(Encoding.UTF8.GetBytes(data));

        /// <summary>
        /// Convert a source series to a string hash.
        /// </summary>
        /// <remarks>
        /// This might not be the fastest and it might be good to update it if profiling detects this as a bottleneck.
        /// </remarks>
        /// <param name="series">The input series.</param>
        /// <returns>The hash value.</returns>
        public static string HashSeries(Series series) => new StringBuilder()
            .Append(series.Observations.StartIndex)
            .Append(series.Observations.Count)
            .Append(series.Observations[series.Observations.StartIndex + series.Observations.Count - 1])
            .Append(series.Calendar.StartIndex)
            .Append(series.Calendar.Count)
            .Append(series.Calendar.StartDate)
            .Append(series.Calendar.GetTimeFromIndex(series.Calendar.StartIndex + series.Calendar.Count - 1))
            .ToString();
    }
}
