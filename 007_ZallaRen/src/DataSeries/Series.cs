using ZallaRen.Communication.Cache;
using ZallaRen.Communication.Entity;
using ZallaRen.Communication.Utilities;
using ZallaRen.Utilities;

using System;
using System.Collections.Generic;
using System.Linq;

namespace ZallaRen.DataSeries
{
    /// <summary>
    /// Represents a time series with observations, calendar information, and metadata.
    /// </summary>
    public sealed class Series : IEntityContent, IEntityIdentifier, ICachingInformation
    {
        #region --- Constructors ---
        /// <summary>
        /// Initializes a new instance of the <see cref="Series"/> class.
        /// </summary>
        /// <param name="name">The name of the time series.</param>
        /// <param name="primaryName">The primary name of the time series.</param>
        /// <param name="observations">A collection of observation values.</param>
        /// <param name="calendar">The calendar information associated with the observations.</param>
        /// <param name="attributes">Metadata attributes associated with the time series.</param>
        /// <param name="labels">
        ///     Optional value labels associated with the observations.
        /// </param>
        public Series(
            string name,
            string primaryName,
            ObservationValueCollection observations,
            SeriesCalendar calendar,
            MetaAttributeCollection attributes,
            ValueLabels labels = null)
        {
            Observations = observations ?? throw new ArgumentNullException(nameof(observations));
            Calendar = calendar ?? throw new ArgumentNullException(nameof(calendar));

            ArgumentNullExceptionEx.ThrowIfNull(attributes, nameof(attributes));
            // Both checks apply here because this constructor takes the attributes as they are.
            // The building constructor checks only immutability, since on its estimation path it
            // produces its own read-only copy.
            if (!attributes.IsImmutable)
            {
                throw new ArgumentException(
                    "The meta data used in a time series must be immutable.",
                    nameof(attributes));
            }
            if (!attributes.IsCalculatedReadOnly)
            {
                throw new ArgumentException(
                    "The meta data used in a time series must be read only for calculated attributes.",
                    nameof(attributes));
            }

            Name = name;
            PrimaryName = primaryName;
            MetaAttributes = attributes;
            Labels = labels;
        }

        public Series(
            string name,
            string primaryName,
            IEnumerable<(DateTime Time, ObservationValue Value)> observations,
            MetaAttributeCollection attributes,
            bool ignoreDuplicatesForFrequencyEstimation = false)
            : this(
                name,
                primaryName,
                observations.Select(t => (t.Time, t.Value, (MetaAttributeCollection)null)),
                attributes,
                ignoreDuplicatesForFrequencyEstimation)
        {
        }

        /// <summary>
        ///     Constructs a new <see cref="Series"/> with the specified <paramref name="frequency"/>.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="primaryName"></param>
        /// <param name="observations"></param>
        /// <param name="frequency"></param>
        /// <param name="dayMask"></param>
        /// <param name="attributes"></param>
        /// <param name="skipAsMissing"></param>
        public Series(
            string name,
            string primaryName,
            IEnumerable<(DateTime Time, ObservationValue Value)> observations,
            SeriesCalendarFrequency frequency,
            Weekdays dayMask,
            MetaAttributeCollection attributes,
            bool skipAsMissing)
            : this(
                name,
                primaryName,
                observations.Select(t => (t.Time, t.Value, (MetaAttributeCollection)null)),
                attributes,
                skipAsMissing,
                frequency,
                dayMask,
                ignoreDuplicatesForFrequencyEstimation: false)
        {
        }

        public Series(
            string name,
            string primaryName,
            IEnumerable<(DateTime Time, ObservationValue Value, MetaAttributeCollection Attributes)> observations,
            MetaAttributeCollection attributes,
            bool ignoreDuplicatesForFrequencyEstimation = false)
            : this(
                name,
                primaryName,
                observations,
                attributes,
                skipAsMissing: false,
                frequency: null,
                dayMask: null,
                ignoreDuplicatesForFrequencyEstimation)
        {
        }

        public Series(
            string name,
            string primaryName,
            IEnumerable<(DateTime Time, ObservationValue Value, MetaAttributeCollection Attributes)> observations,
            SeriesCalendarFrequency frequency,
            Weekdays dayMask,
            MetaAttributeCollection attributes,
            bool skipAsMissing)
            : this(
                name,
                primaryName,
                observations,
                attributes,
                skipAsMissing,
                frequency,
                dayMask,
                ignoreDuplicatesForFrequencyEstimation: false)
        {
        }

        private Series(
            string name,
            string primaryName,
            IEnumerable<(DateTime Time, ObservationValue Value, MetaAttributeCollection Attributes)> observations,
            MetaAttributeCollection attributes,
            bool skipAsMissing,
            SeriesCalendarFrequency? frequency,
            Weekdays? dayMask,
            bool ignoreDuplicatesForFrequencyEstimation)
        {
            ArgumentNullExceptionEx.ThrowIfNull(observations, nameof(observations));
            ArgumentNullExceptionEx.ThrowIfNull(attributes, nameof(attributes));

            if (!attributes.IsImmutable)
            {
                throw new ArgumentException(
                    "The meta data used in a time series must be immutable.",
                    nameof(attributes));
            }


            Name = name;
            PrimaryName = primaryName;

            // first we need to create one for the current grid and then convert it to the
            // user-specified grid. If the user grid is the same as the current one, no conversion
            // is needed.
            SeriesCalendar calendar;
            var missingTimes = new List<DateTime>();
            var observationsArray = new List<ObservationValue>();
            var metaAttributesArray = new List<MetaAttributeCollection>();

            // Frequency and day mask are inferred only when either one is not supplied. In that
            // case the inferred values are also written into a new read-only copy of the
            // attributes, so the metadata describes the calendar that is actually used.
            if (!frequency.HasValue || !dayMask.HasValue)
            {
                // The list is sorted once and reused both for estimation and for the placement
                // loop, so the source enumerable is enumerated only once on this path.
                var observationsSortedList = observations.OrderBy(x => x.Time).ToList();

                // There is no coverage for the case when duplicates need to be removed. We don't
                // know where they happen and whether they have matching metadata.

                (SeriesCalendarFrequency f, Weekdays w) = ignoreDuplicatesForFrequencyEstimation
                    ? FrequencyEstimator.EstimateIgnoreDuplicates(observationsSortedList, toleranceMs: 10)
                    : FrequencyEstimator.Estimate(observationsSortedList.Select(x => x.Time), toleranceMs: 10);

                var newAttributes = new MetaAttributeCollection(attributes, asCopy: false);
                // StartDate is only added when there is data. An empty input still reaches the
                // check after the loop and throws there.
                if (observationsSortedList.Count > 0)
                {
                    newAttributes.Add("StartDate", observationsSortedList[0].Time);
                }
                newAttributes.Add("Frequency", WellKnownAttributeNames.FrequencyToString(f));
                // The day mask is added only when the estimator found a weekday pattern;
                // Weekdays.None is left out of the metadata.
                if (w != Weekdays.None)
                {
                    newAttributes.Add("DayMask", w);
                }
                newAttributes.MakeReadOnly();

                MetaAttributes = newAttributes;

                frequency = f;
                dayMask = w;
                observations = observationsSortedList;
            }
            else
            {
                MetaAttributes = attributes;

                // There is no coverage for the case when observations are not sorted. Maybe we
                // should check for an array or a list, verify that it is sorted, and reuse it as is.
                observations = observations.OrderBy(x => x.Time);
            }

            // This is checked after estimation, so an inferred Ordinal frequency is rejected as
            // well as a supplied one.
            if (frequency == SeriesCalendarFrequency.Ordinal)
            {
                throw new ArgumentOutOfRangeException(
                    nameof(frequency),
                    frequency,
                    "Ordinal frequency is not supported.");
            }

            // observations must be in acsending order of Time. This is to make the next
            // code simpler
            calendar = new SeriesCalendar(frequency.Value, dayMask.Value, new DateTime(2000, 1, 1), 0, 0, null);
            var startTime = DateTime.MinValue;

            // Null until the first observation is placed; afterwards each index is compared with
            // it to detect duplicates (same grid slot) and gaps (slots skipped between two
            // observations).
            int? lastIndex = null;
            foreach ((DateTime time, ObservationValue observation, MetaAttributeCollection metaAttribs) in observations)
            {
                int index = calendar.GetIndexFromTime(time);
                // Per-observation metadata may be null, but when it is present it must be
                // immutable, just like the series-level attributes.
                if (metaAttribs?.IsImmutable == false)
                {
                    throw new ArgumentException(
                        "The meta data used in a time series must be immutable.",
                        nameof(observations));
                }

                // Two timestamps can map to the same grid index, for example two values on one day
                // in a daily series. The later one in time order wins, and its metadata replaces
                // the earlier metadata too, even when the later metadata is null.
                if (index == lastIndex)
                {
                    // if we get more than one observation in the same grid position, we update
                    // the last added value. This may not be the best strategy but the best we
                    // can pick without any other information
                    observationsArray[observationsArray.Count - 1] = observation;
                    metaAttributesArray[metaAttributesArray.Count - 1] = metaAttribs;
                }
                else
                {
                    if (lastIndex != null)
                    {
                        // insert missing/empty observations in between
                        for (int j = lastIndex.Value + 1; j < index; j++)
                        {
                            // With skipAsMissing the gap becomes explicit Missing values inside
                            // the observation array. Otherwise the array stays dense and the
                            // skipped times are recorded in the calendar's missing-times list
                            // instead. Example: indices 3 then 6 give two Missing entries, or two
                            // missing times for indices 4 and 5.
                            if (skipAsMissing)
                            {
                                observationsArray.Add(ObservationValue.Missing);
                                metaAttributesArray.Add(null);
                            }
                            else
                            {
                                DateTime missingTime = calendar.GetTimeFromIndex(j);
                                missingTimes.Add(missingTime);
                            }
                        }
                    }
                    else
                    {
                        // The calendar built here is only a grid with a fixed origin, so its
                        // indices are not zero-based for the series. The time of the first
                        // occupied slot becomes the start of the final calendar, and every later
                        // entry is positioned relative to it.
                        startTime = calendar.GetTimeFromIndex(index);
                    }

                    // add the observation
                    observationsArray.Add(observation);
                    metaAttributesArray.Add(metaAttribs);
                }

                lastIndex = index;
            }

            // This also catches an empty input when frequency and day mask were supplied, because
            // nothing before the loop checks the count.
            if (observationsArray.Count == 0)
            {
                throw new ArgumentException("Must have at least one observation", nameof(observations));
            }

            Calendar = new SeriesCalendar(
                frequency.Value,
                dayMask.Value,
                startTime,
                0,
                observationsArray.Count,
                missingTimes);

            Observations = new ObservationValueCollection(observationsArray.ToArray(), startIndex: 0);

            // if some metadata have been added, generate the WellKnownAttributeNames.Labels collection
            Labels = metaAttributesArray.Any(m => m != null)
                ? new ValueLabels(startIndex: 0, metaAttributesArray.ToArray())
                : null;
        }

        #endregion

        #region --- Public Methods ---
        /// <summary>
        ///     Returns the same series, but with a different calendar. New calendar must be of
        ///     the same frequency.
        /// </summary>
        /// <param name="calendar">New calendar to assign</param>
        public Series WithNewCalendar(SeriesCalendar calendar)
            => new Series(Name, PrimaryName, Observations, calendar, MetaAttributes, Labels);

        public IEntity ToEntity()
        {
            // Converting to an entity requires a primary name; a series without one cannot be
            // cached as an entity.
            return new SeriesEntity(PrimaryName ?? throw new InvalidOperationException("The series does not have a PrimaryName."), this);
        }

        #endregion

        #region --- Properties ---

        /// <summary>
        ///     Name/identifier of this time series
        /// </summary>
        public string Name { get; }

        public string PrimaryName { get; }

        public string EntityType => "TimeSeries";

        /// <summary>
        ///     Gets a collecion with the observations.
        /// </summary>
        public ObservationValueCollection Observations { get; }

        /// <summary>
        ///     Gets information about the calendar used for these observations.
        /// </summary>
        public SeriesCalendar Calendar { get; }

        /// <summary>
        ///     Gets the meta data attributes (descripion, frequency, currency, etc...).
        /// </summary>
        public MetaAttributeCollection MetaAttributes { get; }

        /// <summary>
        ///     Gets a collection of user-defined labels for each observation value in Observations.
        /// </summary>
        public ValueLabels Labels { get; }

        string ICachingInformation.CachePolicyName => null;

        DateTime? ICachingInformation.LastModified
        {
            get
            {
                // The cache timestamp comes only from the LastModifiedTimeStamp attribute; without
                // it, null is returned.
                if (MetaAttributes.TryGetFirstValue(
                    "LastModifiedTimeStamp",
                    out DateTime modified))
                {
                    return modified;
                }

                return null;
            }
        }
        #endregion

        #region --- Static Methods ---

        /// <summary>
        /// Tries to shrink the weekday mask of a daily series to the days that actually carry data,
        /// without going below minimumDayMask. Returns false and hands back the original series
        /// whenever the series is not daily, the data does not look daily, or the mask would not
        /// change.
        /// </summary>
        public static bool ReconsiderDayMask(
            Series originalSeries,
            Weekdays minimumDayMask,
            bool ignoreDuplicatesForFrequencyEstimation,
            bool skipMissing,
            out Series possiblyConvertedSeries)
        {
            if (originalSeries.Calendar.Frequency != SeriesCalendarFrequency.Daily)
            {
                possiblyConvertedSeries = originalSeries;
                return false; // can reduce the daymask only for daily series
            }

            IEnumerable<(DateTime Time, ObservationValue Value)> observations = originalSeries.EnumerateValues(skipMissing);
            // Estimation must see the same filtered sequence that the caller asks for, so
            // consecutive duplicate values are dropped before estimating.
            if (ignoreDuplicatesForFrequencyEstimation)
            {
                observations = observations.SkipDuplicates((x, y) => x.Value == y.Value);
            }

            (SeriesCalendarFrequency? frequency, Weekdays newDayMask) = FrequencyEstimator.Estimate(observations.Select(x => x.Time), toleranceMs: 10);

            if (frequency != SeriesCalendarFrequency.Daily)
            {
                possiblyConvertedSeries = originalSeries;
                return false; // The underlying data does not seem to be daily, so we give up.
            }

            // Example: if data appears only Monday to Friday but the minimum includes Saturday,
            // the result is Monday to Saturday.
            newDayMask |= minimumDayMask; // must fit in the specified minimum

            if (newDayMask == originalSeries.Calendar.DayMask)
            {
                possiblyConvertedSeries = originalSeries;
                return false; // The day mask is the same, so we give up.
            }

            // Estimation ran without missing values, but the rebuilt series keeps them. Missing
            // slots are re-enumerated and only those outside the new mask are dropped, so gaps on
            // kept days remain in the data.
            if (skipMissing)
            {
                observations = originalSeries.EnumerateValues(skipMissing: false)
                    .Where(x => (GenesisCalendar.DayOfWeekToWeekday(x.Time.DayOfWeek) & newDayMask) != 0);
                if (ignoreDuplicatesForFrequencyEstimation)
                {
                    observations = observations.SkipDuplicates((x, y) => x.Value == y.Value);
                }
            }

            // The mask is passed explicitly, so the constructor skips estimation and keeps the
            // original attributes unchanged, including any DayMask entry already stored there.
            possiblyConvertedSeries = new Series(
                originalSeries.Name,
                originalSeries.PrimaryName,
                observations: observations,
                frequency: SeriesCalendarFrequency.Daily,
                dayMask: newDayMask,
                originalSeries.MetaAttributes,
                skipAsMissing: false);

            return true;
        }

        private IEnumerable<(DateTime Time, ObservationValue Value)> EnumerateValues(bool skipMissing)
        {
            // The loop walks positions from StartIndex; the collection and the calendar are
            // indexed by the same absolute index, not by offset.
            for (int obs = Observations.Count, i = 0; i < obs; i++)
            {
                int index = Observations.StartIndex + i;
                ObservationValue value = Observations[index];
                if (skipMissing && value.IsMissing)
                {
                    continue;
                }

                DateTime time = Calendar.GetTimeFromIndex(index);
                yield return (time, value);
            }
        }

        #endregion

        private sealed class SeriesEntity : IEntity, IEntityContent, ICachingInformation
        {
            private readonly Series m_series;
            private readonly ICachingInformation m_cacheInfo;

            public SeriesEntity(string primaryName, Series series)
            {
                PrimaryName = primaryName;
                m_series = series;
                // The cache information is read through the series itself, so LastModified and
                // CachePolicyName always follow the series metadata.
                m_cacheInfo = series;
            }

            public string PrimaryName { get; }

            public MetaAttributeCollection MetaAttributes => m_series.MetaAttributes;

            public string EntityType => m_series.EntityType;
            
            public string CachePolicyName => m_cacheInfo.CachePolicyName;
            
            public DateTime? LastModified => m_cacheInfo.LastModified;
        }
    }
}
