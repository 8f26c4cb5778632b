using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen.Common;
using ZallaRen.Common.Entities;

namespace ZallaRen.DataSeries
{
    /// <summary>
    /// A series with its revision history: the current values (the head) and, when the server
    /// sent them, the earlier vintages, each the whole series as it was published at its time,
    /// oldest first. Without a history only the head is known.
    /// </summary>
    public sealed class SeriesWithRevisions : ISeriesWithRevisions
    {
        private readonly Series m_head;

        private readonly IReadOnlyList<(DateTime Timestamp, Series Series)>? m_vintages;

        public SeriesWithRevisions(Series head, IReadOnlyList<(DateTime Timestamp, Series Series)>? vintages)
        {
            m_head = head;
            m_vintages = vintages?.OrderBy(v => v.Timestamp).ToList();
        }

        public MetaAttributeCollection MetaAttributes => m_head.MetaAttributes;

        public string EntityType => m_head.EntityType;

        public bool HasRevisions => m_vintages is { Count: > 0 };

        public bool SupportsRevisions => m_vintages != null;

        public bool SupportsCompleteHistory => m_vintages != null;

        public bool SupportsRelease => m_vintages != null;

        public DateTime? TimestampOfLastRevision => HasRevisions ? m_vintages![^1].Timestamp : null;

        public DateTime? TimestampOfFirstRevision => HasRevisions ? m_vintages![0].Timestamp : null;

        public Task<Series> GetHead() => Task.FromResult(m_head);

        /// <summary>
        /// The n:th release, 1 being the first vintage; the release after the last vintage is the head.
        /// </summary>
        public Task<Series?> GetNthRelease(int n)
        {
            var releases = Releases();
            return Task.FromResult(n >= 1 && n <= releases.Count ? releases[n - 1].Series : null);
        }

        public Task<IReadOnlyList<(DateTime Timestamp, ObservationValue Value)>> GetObservationHistory(int observation)
        {
            IReadOnlyList<(DateTime, ObservationValue)> history = Releases()
                .Select(r => (r.Timestamp, r.Series.Observations[observation]))
                .ToList();
            return Task.FromResult(history);
        }

        public Task<IReadOnlyList<(DateTime Timestamp, string Description)>> GetVintageTimestamps()
        {
            IReadOnlyList<(DateTime, string)> timestamps = (m_vintages ?? Array.Empty<(DateTime, Series)>())
                .Select((v, i) => (v.Timestamp, "Release " + (i + 1)))
                .ToList();
            return Task.FromResult(timestamps);
        }

        /// <summary>
        /// The series as it stood at the time: the last vintage published at or before it, or the
        /// head when the time is after the last vintage.
        /// </summary>
        public Task<Series?> GetVintage(DateTime timestamp)
        {
            var found = Releases().LastOrDefault(r => r.Timestamp <= timestamp);
            return Task.FromResult<Series?>(found.Series);
        }

        public Task<IReadOnlyList<(DateTime Timestamp, Series Series)>> GetCompleteHistory() => Task.FromResult(GetCompleteHistory(true));

        /// <summary>
        /// Every vintage and then the head (at DateTime.MinValue when there are no vintages);
        /// without value errors, the observations flagged as errors read as missing.
        /// </summary>
        public IReadOnlyList<(DateTime Timestamp, Series Series)> GetCompleteHistory(bool showValueErrors)
        {
            var releases = Releases();
            return showValueErrors ? releases : releases.Select(r => (r.Timestamp, WithoutErrors(r.Series))).ToList();
        }

        /// <summary>
        /// True when every vintage has the head's frequency.
        /// </summary>
        public bool CheckIntegrity() =>
            m_vintages == null || m_vintages.All(v => v.Series.Calendar.Frequency == m_head.Calendar.Frequency);

        private List<(DateTime Timestamp, Series Series)> Releases()
        {
            var releases = (m_vintages ?? Array.Empty<(DateTime, Series)>()).ToList();
            var headTime = ((ICachingInformation)m_head).LastModified ?? (releases.Count > 0 ? releases[^1].Timestamp.AddTicks(1) : DateTime.MinValue);
            releases.Add((headTime, m_head));
            return releases;
        }

        private static Series WithoutErrors(Series series)
        {
            var values = series.Observations.Select(v => v.IsError ? ObservationValue.Missing : v).ToArray();
            return new Series(series.Name, series.PrimaryName, new ObservationValueCollection(values, series.Observations.StartIndex), series.Calendar, series.MetaAttributes, series.Labels);
        }
    }
}
