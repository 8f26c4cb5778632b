/*
 * Presents one downloaded time series to COM clients through ISeries, on top of the entity
 * behaviour inherited from EntityWrapper. Synchronous continuations split a single download task
 * into the primary name, error and metadata tasks handed to the base class, plus a series task
 * kept here. Every ISeries member runs CheckSeriesResult first and then blocks on the series task,
 * so reads wait for the download to finish. Values, both date arrays and the forecast flags are
 * built on first read by Lazy fields and cached. Each of them maps the calendar's absolute indices
 * StartIndex..StartIndex+Count-1 to a zero-based array.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;

namespace Belnetor.ComApi
{
    /// <summary>
    /// ClassInterfaceType.None exposes no generated class interface, so COM clients reach this
    /// object through ISeries, its default interface, and the other interfaces it implements.
    /// </summary>
    [ComVisible(true), Guid("14020078-0E99-4461-8C20-5D2D051F821C"), ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof (ISeries))]
    public class SeriesWrapper : EntityWrapper, ISeries
    {
        /// <summary>
        /// The four Lazy fields use the default thread-safe mode, so each array is computed once
        /// and the same instance is returned on every later read.
        /// </summary>
        private readonly Lazy<double[]> m_values;
        private readonly Lazy<object[]> m_datesAtStartOfPeriod;
        private readonly Lazy<object[]> m_datesAtEndOfPeriod;
        private readonly Lazy<bool[]> m_forecastFlags;
        /// <summary>
        /// Completes with the downloaded Series, or null when the result carries no data; it is
        /// derived from the same task as the base-class tasks.
        /// </summary>
        private readonly Task<Series> m_series;
        private readonly IDictionaryAttributeCollectionSource m_attributeCollectionSource;
        private readonly ITitleGenerator m_titleGenerator;
        private readonly IConverter m_converter;

        /// <summary>
        /// Each continuation runs synchronously on whichever thread completes the download. The
        /// null-conditional on Data makes a result without data yield a null name and null metadata
        /// instead of throwing, while reading t.Result rethrows if the download task itself
        /// faulted.
        /// </summary>
        public SeriesWrapper(string name,
            Task<DownloadResult<Series>> result,
            IDictionaryAttributeCollectionSource attributeCollectionSource,
            ITitleGenerator titleGenerator,
            IConverter converter)

            : base(name,
                result.ContinueWith(t => t.Result.Data?.PrimaryName, CancellationToken.None, TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default),
                result.ContinueWith(t => t.Result.DownloadError, CancellationToken.None, TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default),
                result.ContinueWith(t => t.Result.Data?.MetaAttributes, CancellationToken.None, TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default),
                attributeCollectionSource, titleGenerator, converter)
        {
            m_attributeCollectionSource = attributeCollectionSource;
            m_titleGenerator = titleGenerator;
            m_converter = converter;
            m_series = result.ContinueWith(t => t.Result.Data, CancellationToken.None, TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);

            // Creating the Lazy wrappers starts no work; nothing is read from the series until a
            // property asks for it.
            m_values = new Lazy<double[]>(GetValues);
            m_datesAtStartOfPeriod = new Lazy<object[]>(GetDatesAtStartOfPeriod);
            m_datesAtEndOfPeriod = new Lazy<object[]>(GetDatesAtEndOfPeriod);
            m_forecastFlags = new Lazy<bool[]>(GetForecastFlags);
        }

        /// <summary>
        /// Wraps a series already in memory in a completed task, so every later
        /// GetAwaiter().GetResult() returns at once without blocking.
        /// </summary>
        public SeriesWrapper(Series series,
            IDictionaryAttributeCollectionSource attributeCollectionSource,
            ITitleGenerator titleGenerator,
            IConverter converter)
            : this(series.Name, Task.FromResult(new DownloadResult<Series>(series)), attributeCollectionSource, titleGenerator, converter)
        {
        }

        /// <summary>
        /// Gets the series.
        /// </summary>
        /// <value>
        /// The series.
        /// </value>
        public Series Series => m_series.GetAwaiter().GetResult();

        /// <summary>
        /// Gets the values.
        /// </summary>
        /// <value>
        /// The values.
        /// </value>
        double[] ISeries.Values
        {
            get
            {
                // Each ISeries member calls CheckSeriesResult before touching the series, so the
                // call runs even when the Lazy value is already cached.
                CheckSeriesResult();
                return m_values.Value;
            }
        }


        /// <summary>
        /// Gets the dates at start of period.
        /// </summary>
        /// <value>
        /// The dates at start of period.
        /// </value>
        object[] ISeries.DatesAtStartOfPeriod
        {
            get
            {
                CheckSeriesResult();
                return m_datesAtStartOfPeriod.Value;
            }
        }


        /// <summary>
        /// Gets the dates at end of period.
        /// </summary>
        /// <value>
        /// The dates at end of period.
        /// </value>
        object[] ISeries.DatesAtEndOfPeriod
        {
            get
            {
                CheckSeriesResult();
                return m_datesAtEndOfPeriod.Value;
            }
        }

        /// <summary>
        /// Gets the start date.
        /// </summary>
        /// <value>
        /// The start date.
        /// </value>
        DateTime ISeries.StartDate
        {
            get
            {
                CheckSeriesResult();
                var series = m_series.GetAwaiter().GetResult();
                return series.Calendar.GetTimeFromIndex(series.Calendar.StartIndex);
            }
        }

        /// <summary>
        /// Gets the end date.
        /// </summary>
        /// <value>
        /// The end date.
        /// </value>
        DateTime ISeries.EndDate
        {
            get
            {
                CheckSeriesResult();
                var calendar = m_series.GetAwaiter().GetResult().Calendar;
                // The last observation sits at StartIndex + Count - 1; with StartIndex 10 and
                // Count 5 that is index 14.
                return calendar.GetTimeFromIndex(calendar.StartIndex + calendar.Count - 1);
            }
        }

        /// <summary>
        /// Gets the frequency.
        /// </summary>
        /// <value>
        /// The frequency.
        /// </value>
        SeriesFrequency ISeries.Frequency
        {
            get
            {
                CheckSeriesResult();
                // The cast requires the calendar to be a GenesisCalendar; any other calendar type
                // throws InvalidCastException here.
                return (SeriesFrequency)((GenesisCalendar)m_series.GetAwaiter().GetResult().Calendar).Frequency;
            }
        }

        /// <summary>
        /// Gets the weekdays.
        /// </summary>
        /// <value>
        /// The weekdays.
        /// </value>
        SeriesWeekdays ISeries.Weekdays
        {
            get
            {
                CheckSeriesResult();
                return (SeriesWeekdays)((GenesisCalendar)m_series.GetAwaiter().GetResult().Calendar).DayMask;
            }
        }

        /// <summary>
        /// Gets the value at date.
        /// </summary>
        /// <param name="dateTime">The date and time.</param>
        /// <returns></returns>
        double ISeries.GetValueAtDate(DateTime dateTime)
        {
            CheckSeriesResult();
            var series = m_series.GetAwaiter().GetResult();
            var index = series.Calendar.GetIndexFromTime(dateTime);
            // The calendar index is used directly on Observations, which are addressed by the same
            // absolute indices that GetValues uses.
            return series.Observations[index].Value;
        }


        /// <summary>
        /// Gets the forecast flags.
        /// </summary>
        /// <value>
        /// The forecast flags.
        /// </value>
        bool[] ISeries.ForecastFlags
        {
            get
            {
                CheckSeriesResult();
                return m_forecastFlags.Value;
            }
        }

        /// <summary>
        /// Gets the index at date.
        /// </summary>
        /// <param name="dateTime">The date and time.</param>
        /// <returns></returns>
        int ISeries.GetIndexAtDate(DateTime dateTime)
        {
            CheckSeriesResult();
            return m_series.GetAwaiter().GetResult().Calendar.GetIndexFromTime(dateTime);
        }


        /// <summary>
        /// Gets the typical number of observation periods in a year.
        /// </summary>
        /// <value>
        /// The number of observation periods in a typical year.
        /// </value>
        double ISeries.TypicalObservationCountPerYear
        {
            get
            {
                CheckSeriesResult();
                // Counts this calendar's periods in one year with all weekdays included; the
                // result is a double.
                return m_series.GetAwaiter().GetResult().Calendar.GetObservationCountInOtherFrequency(SeriesCalendarFrequency.Year, Weekdays.All);
            }
        }


        /// <summary>
        /// Gets the metadata for the observations.
        /// </summary>
        /// <value>
        /// The values metadata. Returns an empty array if the Labels property is null.
        /// </value>
        IMetadata[] ISeries.ValuesMetadata
        {
            get
            {
                CheckSeriesResult();
                var series = m_series.GetAwaiter().GetResult();
                var labels = series?.Labels;
                // A null series or a series without labels gives an empty array rather than null.
                if (series == null || labels == null) return Array.Empty<IMetadata>();
                var start = series.Observations.StartIndex;
                var count = series.Observations.Count;

                var result = new IMetadata[count];
                for (var i = 0; i < count; i++)
                {
                    // Labels are read at absolute indices counted from the observations'
                    // StartIndex, and a missing label becomes an empty attribute collection. New
                    // wrappers are built on every read, since this property is not cached.
                    result[i] = new MetadataWrapper(labels[start + i] ?? MetaAttributeCollection.Empty, m_attributeCollectionSource,
                        m_titleGenerator, m_converter);
                }
                return result;
            }
        }

        private double[] GetValues()
        {
            CheckSeriesResult();
            var series = m_series.GetAwaiter().GetResult();
            var calendar = series.Calendar;
            var count = calendar.Count;
            var observations = series.Observations;
            var result = new double[count];
            int n = calendar.StartIndex + count;
            // i walks absolute calendar indices while j fills the zero-based result; with
            // StartIndex 3 and Count 4, i runs 3 to 6 and j runs 0 to 3.
            for (int i = calendar.StartIndex, j = 0; i < n; i++, j++)
            {
                result[j] = observations[i].Value;
            }
            return result;
        }

        private object[] GetDatesAtStartOfPeriod()
        {
            CheckSeriesResult();
            var calendar = m_series.GetAwaiter().GetResult().Calendar;
            var count = calendar.Count;
            var result = new object[count];
            int n = calendar.StartIndex + count;
            for (int i = calendar.StartIndex, j = 0; i < n; i++, j++)
            {
                result[j] = calendar.GetTimeFromIndex(i);
            }
            return result;
        }

        private object[] GetDatesAtEndOfPeriod()
        {
            CheckSeriesResult();
            var calendar = m_series.GetAwaiter().GetResult().Calendar;
            var count = calendar.Count;
            var result = new object[count];
            int n = calendar.StartIndex + count;
            for (int i = calendar.StartIndex, j = 0; i < n; i++, j++)
            {
                // Same index walk as GetDatesAtStartOfPeriod but with period end times; the
                // DateTime values are boxed because the arrays are object[].
                result[j] = calendar.GetEndTimeFromIndex(i);
            }
            return result;
        }

        private bool[] GetForecastFlags()
        {
            CheckSeriesResult();
            var series = m_series.GetAwaiter().GetResult();
            var calendar = series.Calendar;
            var count = calendar.Count;
            var observations = series.Observations;
            // end starts one past the last observation, so without a cutoff only the observations'
            // own IsForecast flags count.
            var end = calendar.StartIndex + count;

            if (series.MetaAttributes.TryGetFirstValue("ForecastCutoffDate", out DateTime date))
            {
                // The time at index end, just after the last period, bounds the search; a cutoff
                // date later than it leaves end unchanged.
                var cutoffTimeFromEnd = calendar.GetTimeFromIndex(end);
                if (date <= cutoffTimeFromEnd)
                {
                    // When the calendar finds an index for the span from the cutoff date to that
                    // bound, that index becomes the first one treated as forecast.
                    if (calendar.GetIndexInTimeSpan(date, cutoffTimeFromEnd, true, out var i))
                    {
                        end = i;
                    }
                }
            }

            var result = new bool[count];
            int n = calendar.StartIndex + count;
            for (int i = calendar.StartIndex, j = 0; i < n; i++, j++)
            {
                var value = observations[i];
                // Missing observations are never flagged; others are flagged from end onward or by
                // their own flag. For example, StartIndex 0, Count 10 and a cutoff mapped to index
                // 7 flag observations 7 to 9 unless they are missing.
                result[j] = !value.IsMissing && (i >= end || value.IsForecast);
            }
            return result;
        }
    }
}
