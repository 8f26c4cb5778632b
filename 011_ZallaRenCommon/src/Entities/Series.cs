using System;
using System.Collections.Generic;
using ZallaRen.Common.Extensions;
using System.Linq;
using System.Diagnostics;
using ZallaRen.Common.Utilities;

namespace ZallaRen.Common.Entities
{
    /// <summary>
    /// Represents a time series.
    /// </summary>

    public sealed class Series : IEntityContent,
        IEntityIdentifier,
        ICachingInformation
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance of the class.
        /// </summary>

        public Series(
            string? name,
            string? primaryName,
            ObservationValueCollection observations,
            SeriesCalendar calendar,
            MetaAttributeCollection attributes,
            ValueLabels? labels = null)
        {
            // Observations and calendar are taken as given: no sorting, estimation or gap filling,
            // and nothing checks that the calendar fits the observations.
            Observations = observations ?? throw new ArgumentNullException(nameof(observations));
            Calendar = calendar ?? throw new ArgumentNullException(nameof(calendar));

            ArgumentNullExceptionEx.ThrowIfNull(attributes, nameof(attributes));
            // The attribute collection is stored, not copied, so only immutable ones are accepted.
            if (!attributes.IsImmutable) throw new ArgumentException("The meta data used in a time series must be immutable.", nameof(attributes));

            Name = name;
            PrimaryName = primaryName;
            MetaAttributes = attributes;
            Labels = labels;
        }

        /// <summary>
        /// Creates a new instance of the class.
        /// </summary>

        public Series(
            string? name,
            string? primaryName,
            IEnumerable<(DateTime Date, ObservationValue Value)> observations,
            MetaAttributeCollection attributes,
            bool ignoreDuplicatesForFrequencyEstimation = false)
            : this(
                  name,
                  primaryName,
                  observations.Select(t => (t.Date, t.Value, (MetaAttributeCollection?)null)),
                  attributes,
                  ignoreDuplicatesForFrequencyEstimation)
        {
        }

        /// <summary>
        /// Creates a new instance of the class.
        /// </summary>

        public Series(
            string? name,
            string? primaryName,
            IEnumerable<(DateTime Date, ObservationValue Value)> observations,
            SeriesCalendarFrequency frequency,
            Weekdays dayMask,
            MetaAttributeCollection attributes,
            bool skipAsMissing)
            : this(
                  name,
                  primaryName,
                  observations.Select(t => (t.Date, t.Value, (MetaAttributeCollection?)null)),
                  frequency,
                  dayMask,
                  attributes,
                  skipAsMissing)
        {
        }

        /// <summary>
        /// Creates a new instance of the class.
        /// </summary>

        public Series(
            string? name,
            string? primaryName,
            IEnumerable<(DateTime Date, ObservationValue Value, MetaAttributeCollection? Attributes)> observations,
            MetaAttributeCollection attributes,
            bool ignoreDuplicatesForFrequencyEstimation = false)
            : this(name, primaryName, observations, attributes, skipAsMissing: false, frequency: null, dayMask: null, ignoreDuplicatesForFrequencyEstimation)
        {
        }

        /// <summary>
        /// Creates a new instance of the class.
        /// </summary>

        public Series(
            string? name,
            string? primaryName,
            IEnumerable<(DateTime Date, ObservationValue Value, MetaAttributeCollection? Attributes)> observations,
            SeriesCalendarFrequency frequency,
            Weekdays dayMask,
            MetaAttributeCollection attributes,
            bool skipAsMissing)
            : this(name, primaryName, observations, attributes, skipAsMissing, frequency, dayMask, ignoreDuplicatesForFrequencyEstimation: false)
        {
        }

        /// <summary>
        /// This is the core constructor. Both frequency and dayMask are either supplied or
        /// estimated from the data; if either is null, both are estimated and the supplied one is
        /// ignored.
        /// </summary>
        private Series(
            string? name,
            string? primaryName,
            IEnumerable<(DateTime Date, ObservationValue Value, MetaAttributeCollection? Attributes)> observations,
            MetaAttributeCollection attributes,
            bool skipAsMissing,
            SeriesCalendarFrequency? frequency,
            Weekdays? dayMask,
            bool ignoreDuplicatesForFrequencyEstimation)
        {
            ArgumentNullExceptionEx.ThrowIfNull(observations, nameof(observations));

            ArgumentNullExceptionEx.ThrowIfNull(attributes, nameof(attributes));
            if (!attributes.IsImmutable) throw new ArgumentException("The meta data used in a time series must be immutable.", nameof(attributes));

            Name = name;
            PrimaryName = primaryName;

            if (frequency == null || dayMask == null)
            {
                // Evaluate the list of observations, sorting the items by date.

                var sortedObservations = observations.OrderBy(x => x.Date).ToList();

                // Estimate the approximate frequency.

                (var estimatedFrequency, var estimatedDayMask) = ignoreDuplicatesForFrequencyEstimation
                    ? FrequencyEstimator.EstimateIgnoreDuplicates(sortedObservations)
                    : FrequencyEstimator.Estimate(sortedObservations.Select(x => x.Date));

                // We've got enough information to start building the meta data (a bit more info is added after we finish transfering the
                // data over to a contiguous and well-behaved structure).

                var buildingMetaData = new MetaAttributeCollection(attributes, withHierarchies: false);

                // Write the start date, if we know it, out to the meta data.

                if (sortedObservations.Count > 0)
                {
                    // Empty input still passes through estimation and metadata building; it is
                    // rejected only after the loop.
                    buildingMetaData.Add("StartDate", sortedObservations[0].Date);
                }

                // Write the estimated frequency to the meta data, and also the day mask if we weren't daily and observations were only on
                // business days.

                buildingMetaData.Add("Frequency", WellKnownAttributeNames.FrequencyToString(estimatedFrequency));

                if (estimatedDayMask != 0)
                {
                    buildingMetaData.Add("DayMask", WeekDaysConverter.ToServerFormat(estimatedDayMask));
                }

                // And make the meta data read-only now that we're done.

                buildingMetaData.MakeReadOnly();
                // Only this path replaces the caller's attributes, using a read-only copy that
                // carries StartDate, Frequency and DayMask. With explicit hints, the caller's
                // collection is used unchanged.
                MetaAttributes = buildingMetaData;

                // Capture the final estimations so we can use them later.

                frequency = estimatedFrequency;
                dayMask = estimatedDayMask;

                // And carry forward with the new, sorted list of observations.

                observations = sortedObservations;
            }
            else
            {
                // Even if we have a frequency hint, we still sort the inputs for a more relaxed calling requirement.

                MetaAttributes = attributes;
                // OrderBy is a stable sort, so observations sharing a date keep their input order,
                // and the later one wins the duplicate rule below. The sort is deferred and runs
                // once, in the loop.
                observations = observations.OrderBy(x => x.Date);
            }

            // Assuming we have a frequency now, we can build the calendar.

            if (frequency == SeriesCalendarFrequency.Ordinal)
            {
                // This check follows estimation, so an estimated Ordinal frequency is rejected
                // too.
                throw new ArgumentOutOfRangeException(nameof(frequency), frequency, "Ordinal frequency is not supported.");
            }

            // This calendar only maps dates to slot indices, to detect duplicates and gaps. The
            // final calendar is rebuilt from the first observed slot, so this anchor doesn't reach
            // the result.
            var intermediateCalendar = new SeriesCalendar(frequency.Value, dayMask.Value, new DateTime(2000, 1, 1));

            // Iterate the input data, building lists of values, attributes, and the calendar.

            var dates = new List<DateTime>();
            var values = new List<ObservationValue>();
            var attrs = new List<MetaAttributeCollection>();
            int? lastIndex = null;
            // This is a placeholder that the first observation always overwrites.
            DateTime calendarStartDate = DateTime.MinValue;

            foreach (var (date, value, obsAttribs) in observations)
            {
                // Dates in the same slot, e.g. two days of one month at monthly frequency, get the
                // same index.
                var currentIndex = intermediateCalendar.GetIndexFromTime(date);

                // We cannot allow the immutable property of the meta data attribute to be undone, so just build the list of them as we go.

                if (obsAttribs?.IsImmutable == false)
                {
                    // Per-observation attributes may be null but must not be mutable.
                    throw new ArgumentException("The meta data used in a time series must be immutable.", nameof(observations));
                }

                // If the current data is for the same index in the calendar, then we just want to take the last value seen.

                if (currentIndex == lastIndex)
                {
                    Debug.Assert(values.Count > 0 && lastIndex >= 0);
                    // The later observation replaces both the value and the attributes, so a null
                    // attribute set can overwrite an earlier non-null one.
                    values[values.Count - 1] = value;
                    attrs[attrs.Count - 1] = obsAttribs!;
                }

                // Otherwise we're somewhere new.

                else
                {
                    // If we've moved past the last index, then the new dates we're about to add must be filled in.

                    if (lastIndex != null)
                    {
                        // Example: with observations at slots 10 and 13 and skipAsMissing set,
                        // values become [a, Missing, Missing, b]. Without it, values stay [a, b]
                        // and the dates of slots 11 and 12 go into the list handed to the final
                        // calendar.
                        for (int d = lastIndex.Value + 1; d < currentIndex; ++d)
                        {
                            if (skipAsMissing)
                            {
                                values.Add(ObservationValue.Missing);
                                // Filled slots carry null attributes, which keeps attrs aligned
                                // one-to-one with values.
                                attrs.Add(default!);
                            }
                            else
                            {
                                var fillDate = intermediateCalendar.GetTimeFromIndex(d);
                                dates.Add(fillDate);
                            }
                        }
                    }

                    // Otherwise, we now know the calendar start date.

                    else
                    {
                        // The start date is the slot time of the first observation, not its raw
                        // date.
                        calendarStartDate = intermediateCalendar.GetTimeFromIndex(currentIndex);
                    }

                    // Record the meta data for the observation being added (null if it has none).

                    attrs.Add(obsAttribs!);

                    // And add the current data value.

                    values.Add(value);
                }

                lastIndex = currentIndex;
            }

            // If we don't have any data by now, then something is really wrong.

            if (values.Count == 0)
            {
                // Empty input reaches this point after estimation has already run.
                throw new ArgumentException("Must have at least one observation", nameof(observations));
            }

            // Build the final, perfectly working calendar with the start date.

            Calendar = new SeriesCalendar(frequency.Value, dayMask.Value, calendarStartDate, 0, values.Count, dates);

            // Convert the temporary lists into node-zero contiguous arrays (yes, we're for real about the whole "packed structure" business).

            Observations = new ObservationValueCollection(values.ToArray(), 0);

            // Keep the observation attributes, but only if we have some to provide.

            Labels = attrs.Any(m => m != null) ? new ValueLabels(0, attrs.ToArray()) : null;
        }

        #endregion

        #region WithNewCalendar

        /// <summary>
        /// Observations, attributes and labels are reused as they are. The new calendar is not
        /// checked against the observation count.
        /// </summary>
        public Series WithNewCalendar(SeriesCalendar calendar)
        {
            return new Series(Name, PrimaryName, Observations, calendar, MetaAttributes, Labels);
        }

        #endregion

        #region IEntityContent Implementation, and ToEntity

        private sealed class SeriesEntity : IEntity, IEntityContent, ICachingInformation
        {
            public SeriesEntity(string primaryName, Series series)
            {
                PrimaryName = primaryName;
                m_series = series;
                // This is kept as the interface because Series implements the caching members
                // explicitly, so they are reachable only through it.
                m_cacheInfo = series;
            }

            public string PrimaryName { get; }
            public MetaAttributeCollection? MetaAttributes => m_series.MetaAttributes;
            public string EntityType => m_series.EntityType;
            public string? CachePolicyName => m_cacheInfo.CachePolicyName;
            public DateTime? LastModified => m_cacheInfo.LastModified;

            private readonly Series m_series;
            private readonly ICachingInformation m_cacheInfo;
        }

        /// <summary>
        /// Returns an <see cref="IEntity"/> for the current series. An IEntity is a series who's name is its primary name.
        /// </summary>

        public IEntity ToEntity() => new SeriesEntity(this.PrimaryName ?? throw new InvalidOperationException("The series does not have a PrimaryName."), this);

        #endregion

        #region IEntityContent Implementation

        public string? Name { get; }
        public string? PrimaryName { get; }
        public string EntityType => "TimeSeries";
        public ObservationValueCollection Observations { get; }
        public SeriesCalendar Calendar { get; }
        public MetaAttributeCollection? MetaAttributes { get; }
        public ValueLabels? Labels { get; }

        #endregion

        #region IImmutableEntityCaching Implementation

        /// <summary>
        /// A series never names a cache policy.
        /// </summary>
        string? ICachingInformation.CachePolicyName => null;
        /// <summary>
        /// The value comes from a DateTime "LastModifiedTimeStamp" attribute when present;
        /// otherwise it is null.
        /// </summary>
        DateTime? ICachingInformation.LastModified => MetaAttributes?.TryGetFirstValue<DateTime>("LastModifiedTimeStamp", out var value) == true ? (DateTime?)value : null;

        #endregion

        #region ReconsiderDayMask

        // Looks for convertable conditions.  If not found, returns the currect reference.

        public static bool ReconsiderDayMask(Series originalSeries, Weekdays minimumDayMask, bool ignoreDuplicatesForFrequencyEstimation, bool skipMissing, out Series possiblyConvertedSeries)
        {
            // Only theoretically applicable when our detected frequency is Daily.

            if (originalSeries.Calendar.Frequency != SeriesCalendarFrequency.Daily)
            {
                // A non-daily series comes back as the same instance, with false.
                possiblyConvertedSeries = originalSeries;
                return false;
            }

            // Estimation, to determine the new value.

            var values = originalSeries.EnumerateValues(skipMissing);

            if (ignoreDuplicatesForFrequencyEstimation)
            {
                // When skipMissing is false, these deduplicated values also become the data of the
                // rebuilt series.
                values = values.SkipDuplicates((x, y) => x.Value == y.Value);
            }

            (var frequency, var newDayMask) = FrequencyEstimator.Estimate(values.Select(x => x.Date));

            // If estimation over the values reports another frequency, the series is left alone.
            if (frequency != SeriesCalendarFrequency.Daily)
            {
                possiblyConvertedSeries = originalSeries;
                return false;
            }

            // Consideration for dates that are _barely_ beyond the detected base day range.

            newDayMask |= minimumDayMask;

            // If there's no difference, we can stop now.

            if (newDayMask == originalSeries.Calendar.DayMask)
            {
                // The mask already includes minimumDayMask at this point, so the series is rebuilt
                // only when the widened mask differs.
                possiblyConvertedSeries = originalSeries;
                return false;
            }

            // Build a version of input data that meets the new day-mask requirements (which may elide data!)

            if (skipMissing)
            {
                // Estimation saw only non-missing values, but the rebuild takes every value,
                // missing ones included, on days the new mask covers.
                values = originalSeries.EnumerateValues(skipMissing: false).Where(x => (GenesisCalendar.DayOfWeekToWeekday(x.Date.DayOfWeek) & newDayMask) != 0);

                if (ignoreDuplicatesForFrequencyEstimation)
                {
                    values = values.SkipDuplicates((x, y) => x.Value == y.Value);
                }
            }

            // The rebuild uses an explicit Daily frequency and mask, so nothing is re-estimated.
            // Per-observation labels of the original are not carried over, and gaps go to the
            // calendar's date list rather than becoming Missing.
            possiblyConvertedSeries = new Series(originalSeries.Name, originalSeries.PrimaryName, values, SeriesCalendarFrequency.Daily, newDayMask, originalSeries.MetaAttributes!, skipAsMissing: false);
            return true;
        }

        private IEnumerable<(DateTime Date, ObservationValue Value)> EnumerateValues(bool skipMissing)
        {
            // Positions run from StartIndex for Count values, and the same index addresses both
            // the observations and the calendar.
            for (int v = this.Observations.Count, i = 0; i < v; ++i)
            {
                var index = this.Observations.StartIndex + i;
                var value = this.Observations[index];

                // Skipping missing values leaves the dates of the kept ones correct, because each
                // date comes from its own index.
                if (!skipMissing || !value.IsMissing)
                {
                    var date = this.Calendar.GetTimeFromIndex(index);

                    yield return (date, value);
                }
            }
        }

        #endregion
    }
}
