/*
 * Entity content for a series with revision history: flags say what it supports, timestamps bound
 * the revisions, and asynchronous getters return the head, the nth release, one observation's
 * history, vintages by timestamp, or the complete history.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZallaRen.Common.Entities;

namespace ZallaRen.DataSeries
{
    public interface ISeriesWithRevisions : IEntityContent
    {
        bool HasRevisions { get; }

        bool SupportsRevisions { get; }

        bool SupportsCompleteHistory { get; }

        bool SupportsRelease { get; }

        DateTime? TimestampOfLastRevision { get; }

        DateTime? TimestampOfFirstRevision { get; }

        Task<Series> GetHead();

        /// <summary>
        /// May complete with null, as the Series? result allows.
        /// </summary>
        Task<Series?> GetNthRelease(int n);

        Task<IReadOnlyList<(DateTime Timestamp, ObservationValue Value)>> GetObservationHistory(int observation);

        Task<IReadOnlyList<(DateTime Timestamp, string Description)>> GetVintageTimestamps();

        Task<Series?> GetVintage(DateTime timestamp);

        Task<IReadOnlyList<(DateTime Timestamp, Series Series)>> GetCompleteHistory();
    }
}
