/*
 * Exposes a series with revisions to COM callers as ISeriesWithRevisions while its download may
 * still be running. The constructor splits one pending DownloadResult into a data task and an
 * error task. CheckSeriesResult gates all data access: it waits for the error first and rethrows
 * it. Each series read through it is wrapped in a new SeriesWrapper that shares this object's
 * attribute source, title generator and converter.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;

namespace Belnetor.ComApi
{
    [Guid("B61F73AB-3D55-4A71-BCE7-1D31B88748E6")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(ISeriesWithRevisions))]
    public class SeriesWithRevisionsWrapper : ISeriesWithRevisions
    {
        private readonly Task<ZallaRen.DataSeries.ISeriesWithRevisions> m_revisionSeries;
        private readonly Task<DownloadException> m_error;
        private readonly IDictionaryAttributeCollectionSource m_attributeCollectionSource;
        private readonly ITitleGenerator m_titleGenerator;
        private readonly IConverter m_converter;

        public SeriesWithRevisionsWrapper(
            Task<DownloadResult<ZallaRen.DataSeries.ISeriesWithRevisions>> revisionSeries,
            IDictionaryAttributeCollectionSource attributeCollectionSource,
            ITitleGenerator titleGenerator,
            IConverter converter)
        {
            // ExecuteSynchronously on the default scheduler lets this projection run on the thread
            // that completes the download instead of being queued separately.
            m_revisionSeries = revisionSeries.ContinueWith(
                r => r.Result.Data,
                CancellationToken.None,
                TaskContinuationOptions.ExecuteSynchronously,
                TaskScheduler.Default);
            // Awaits the same download task as the data projection, so the error and the data
            // settle together.
            m_error = ErrorFromResult(revisionSeries);
            m_attributeCollectionSource = attributeCollectionSource;
            m_titleGenerator = titleGenerator;
            m_converter = converter;
        }

        public bool IsError
        {
            get
            {
                return m_error.GetAwaiter().GetResult() != null;
            }
        }

        public string ErrorMessage
        {
            get
            {
                return m_error.GetAwaiter().GetResult()?.Message ?? string.Empty;
            }
        }

        public bool HasRevisions
        {
            get
            {
                return CheckSeriesResult().HasRevisions;
            }
        }

        public bool StoresRevisions
        {
            get
            {
                return CheckSeriesResult().SupportsRevisions;
            }
        }

        public DateTime TimeOfLastRevision
        {
            get
            {
                var series = CheckSeriesResult();
                // A missing revision timestamp comes back as DateTime.MinValue; a present one is
                // converted to local time.
                if (!series.TimestampOfLastRevision.HasValue)
                    return DateTime.MinValue;

                return series.TimestampOfLastRevision.Value.ToLocalTime();
            }
        }

        public ISeries Head
        {
            get
            {
                return new SeriesWrapper(CheckSeriesResult().GetHead().GetAwaiter().GetResult(), m_attributeCollectionSource, m_titleGenerator, m_converter);
            }
        }

        public ISeries GetNthRelease(int n)
        {
            return new SeriesWrapper(CheckSeriesResult().GetNthRelease(n).GetAwaiter().GetResult(), m_attributeCollectionSource, m_titleGenerator, m_converter);
        }

        public ISeries GetVintage(DateTime date)
        {
            // The caller's date is converted to UTC before the query, and GetVintageDates converts
            // the stored timestamps back to local time, so callers work in local time on both
            // sides.
            return new SeriesWrapper(CheckSeriesResult().GetVintage(date.ToUniversalTime()).GetAwaiter().GetResult(), m_attributeCollectionSource, m_titleGenerator, m_converter);
        }

        public object[] GetVintageDates()
        {
            // Only the first item of each timestamp tuple is kept, boxed as object so the result
            // can go out as an object array.
            return CheckSeriesResult().GetVintageTimestamps().GetAwaiter().GetResult().Select(t => (object)t.Item1.ToLocalTime()).ToArray();
        }

        public ISeries GetObservationHistory(DateTime pointInTime)
        {
            var seriesWithRevisions = CheckSeriesResult();
            var series = seriesWithRevisions.GetHead().GetAwaiter().GetResult();
            // Here the date is relabelled as UTC, not converted, unlike in GetVintage. The head's
            // calendar turns it into an observation index, and that index's history is then
            // fetched.
            var observationIndex = series.Calendar.GetIndexFromTime(DateTime.SpecifyKind(pointInTime, DateTimeKind.Utc));
            var history = seriesWithRevisions.GetObservationHistory(observationIndex).GetAwaiter().GetResult();

            var metadata = new MetaAttributeCollection();
            // ObservationDate records the calendar's time for the resolved index rather than
            // pointInTime itself, and the collection is made read-only before use.
            var observationTime = series.Calendar.GetTimeFromIndex(observationIndex);
            metadata.Add("ObservationDate", observationTime);
            metadata.MakeReadOnly();

            // The name and the primary name get an invariant-culture suffix of the form
            // @{yyyy-MM-dd} built from pointInTime. A head named X therefore yields a series named
            // X followed by that suffix, holding the history with a Custom frequency.
            var suffix = "@{" + pointInTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + "}";
            return new SeriesWrapper(new Series(series.Name + suffix, series.PrimaryName + suffix, history, SeriesCalendarFrequency.Custom, Weekdays.All, metadata, false), m_attributeCollectionSource, m_titleGenerator, m_converter);
        }

        public ISeries[] GetCompleteHistory()
        {
            var differenceTuples = CheckSeriesResult().GetCompleteHistory().GetAwaiter().GetResult();
            // Only the second item of each tuple becomes a series; the first item is dropped.
            return differenceTuples.Select(h => new SeriesWrapper(h.Item2, m_attributeCollectionSource, m_titleGenerator, m_converter)).ToArray<ISeries>();
        }

        private static async Task<DownloadException> ErrorFromResult(Task<DownloadResult<ZallaRen.DataSeries.ISeriesWithRevisions>> downloadResult)
        {
            var result = await downloadResult.ConfigureAwait(false);
            return result.DownloadError;
        }

        /// <summary>
        /// The error is checked before the data is read, so a failed download surfaces as its own
        /// DownloadException rather than through the data task.
        /// </summary>
        private ZallaRen.DataSeries.ISeriesWithRevisions CheckSeriesResult()
        {
            var downloadException = m_error.GetAwaiter().GetResult();
            if (downloadException != null)
            {
                throw downloadException;
            }

            return m_revisionSeries.GetAwaiter().GetResult();
        }
    }
}
