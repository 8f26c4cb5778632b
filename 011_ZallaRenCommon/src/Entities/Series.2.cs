using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.Common.Extensions;

namespace ZallaRen.Common.Entities
{
    // Represents a time series.
    public sealed class Series : IEntityContent, IEntityIdentifier, ICachingInformation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Series"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="primaryName">The primary name.</param>
        /// <param name="observations">The observations.</param>
        /// <param name="calendar">The calendar.</param>
        /// <param name="attributes">The meta-attributes.</param>
        /// <param name="labels">The labels.</param>
        public Series(string name
            , string primaryName
            , ObservationValueCollection observations
            , SeriesCalendar calendar
            , MetaAttributeCollection attributes
            , ValueLabels labels = null)
        {
            Observations = observations ?? throw new ArgumentNullException(nameof(observations));
            Calendar = calendar ?? throw new ArgumentNullException(nameof(calendar));

            ArgumentNullExceptionEx.ThrowIfNull(
                attributes,
                nameof(attributes));

            if (!attributes.IsImmutable)
            {
                throw new ArgumentException(
                    "The meta data used in a time series must be immutable.",
                    nameof(attributes));
            }

            Name = name;
            PrimaryName = primaryName;
            MetaAttributes = attributes;
            Labels = labels;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Series"/> class, configured such that all meta  
        /// attributes from the passed in <paramref name="observations"/> are considered to be the meta  
        /// attributes for the entire series.  
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="primaryName">The primary name.</param>
        /// <param name="observations">The observations.</param>
        /// <param name="attributes">The meta attributes.</param>
        /// <param name="ignoreDuplicatesForFrequencyEstimation">
        /// If <langword>true</langword>, duplicate observations (dates and values) will be ignored 
        /// when estimating the frequency of the series.
        ///</param>
        public Series(
            string name
            , string primaryName
            , IEnumerable<(DateTime time, ObservationValue)> observations
            , MetaAttributeCollection attributes
            , bool ignoreDuplicatesForFrequencyEstimation = false)
            : this(name, primaryName, observations.Select(t => (t.time, t.Item2, (MetaAttributeCollection)null)), attributes, ignoreDuplicatesForFrequencyEstimation)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Series"/> class, configured such that all meta  
        /// attributes from the passed in <paramref name="observations"/> are considered to be the meta  
        /// attributes for the entire series.  
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="primaryName">The primary name.</param>
        /// <param name="observations">The observations.</param>
        /// <param name="frequency">The frequency.</param>
        /// <param name="dayMask">The day mask.</param>
        /// <param name="attributes">The meta attributes.</param>
        /// <param name="skipAsMissing">
        /// If <langword>true</langword>, observations with a date not matching the series <paramref name="frequency"/>  
        /// and <paramref name="dayMask"/> are treated as missing, by extending the series with the correct number of   
        /// missing values.  
        /// <para>
        /// If <langword>false</langword>, observations with a date not matching the series <paramref name="frequency"/>  
        /// and <paramref name="dayMask"/> will result in the date being stored as an "illegal" observation.  
        /// </para></param>
        public Series(
            string name
            , string primaryName
            , IEnumerable<(DateTime time, ObservationValue)> observations
            , SeriesCalendarFrequency frequency
            , Weekdays dayMask
            , MetaAttributeCollection attributes
            , bool skipAsMissing)
            : this(name, primaryName, observations.Select(t => (t.time, t.Item2, (MetaAttributeCollection)null)), frequency, dayMask, attributes, skipAsMissing)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Series"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="primaryName">The primary name.</param>
        /// <param name="observations">The observations.</param>
        /// <param name="attributes">The meta attributes.</param>
        /// <param name="ignoreDuplicatesForFrequencyEstimation">
        /// If <langword>true</langword>, duplicate observations (dates and values) will be ignored 
        /// when estimating the frequency of the series.
        ///</param>
        public Series(
            string name
            , string primaryName
            , IEnumerable<(DateTime time, ObservationValue, MetaAttributeCollection)> observations
            , MetaAttributeCollection attributes
            , bool ignoreDuplicatesForFrequencyEstimation = false)
            : this(name, primaryName, observations, attributes, false, null, null, ignoreDuplicatesForFrequencyEstimation)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Series"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="primaryName">The primary name.</param>
        /// <param name="observations">The observations.</param>
        /// <param name="frequency">The frequency.</param>
        /// <param name="dayMask">The day mask.</param>
        /// <param name="attributes">The meta attributes.</param>
        /// <param name="skipAsMissing">
        /// If <langword>true</langword>, observations with a date not matching the series <paramref name="frequency"/>  
        /// and <paramref name="dayMask"/> are treated as missing, by extending the series with the correct number of   
        /// missing values.  
        /// <para>
        /// If <langword>false</langword>, observations with a date not matching the series <paramref name="frequency"/>  
        /// and <paramref name="dayMask"/> will result in the date being stored as an "illegal" observation.  
        /// </para></param>
        public Series(
            string name
            , string primaryName
            , IEnumerable<(DateTime time, ObservationValue, MetaAttributeCollection)> observations
            , SeriesCalendarFrequency frequency
            , Weekdays dayMask
            , MetaAttributeCollection attributes
            , bool skipAsMissing)
            : this(name, primaryName, observations, attributes, skipAsMissing, frequency, dayMask, false)
        {
        }

        /// <summary>
        /// Shared by every tuple-based public constructor. A null frequency or day mask means
        /// "estimate both from the dates"; when both are supplied the estimator is skipped and the
        /// caller's attributes are stored as given.
        /// </summary>
        private Series(
            string name
            , string primaryName
            , IEnumerable<(DateTime time, ObservationValue, MetaAttributeCollection)> observations
            , MetaAttributeCollection attributes
            , bool skipAsMissing
            , SeriesCalendarFrequency? frequency
            , Weekdays? dayMask
            , bool ignoreDuplicatesForFrequencyEstimation)
        {
            ArgumentNullExceptionEx.ThrowIfNull(
                observations,
                nameof(observations));

            ArgumentNullExceptionEx.ThrowIfNull(
                attributes,
                nameof(attributes));

            if (!attributes.IsImmutable)
            {
                throw new ArgumentException(
                    "The meta data used in a time series must be immutable.",
                    nameof(attributes));
            }

            Name = name;
            PrimaryName = primaryName;

            // Both values must be present to skip estimation; supplying only one still estimates
            // both and overwrites the one that was passed. The list is materialized here because
            // the estimator and the loop below both enumerate the observations.
            if (frequency == null || dayMask == null)
            {
                // Sort now (outside of the fast path)
                var obs = observations.OrderBy(x => x.Item1).ToList();
                (SeriesCalendarFrequency f, Weekdays dm) = ignoreDuplicatesForFrequencyEstimation
                    ? FrequencyEstimator.EstimateIgnoreDuplicates(obs, 10)
                    : FrequencyEstimator.Estimate(obs.Select(x => x.Item1), 10);

                // Create the MetaAttributeCollection outside of the SERIES
                var metaAttributes = new MetaAttributeCollection(attributes, false);
                // An empty input adds no StartDate but still reaches the loop, which then throws
                // because no observation was collected.
                if (obs.Count > 0)
                    metaAttributes.Add("StartDate", obs[0].Item1);
                metaAttributes.Add("Frequency", WellKnownAttributeNames.FrequencyToString(f));
                // A day mask of None from the estimator is not recorded, so DayMask exists in the
                // attributes only when a mask was estimated.
                if (dm != Weekdays.None)
                    metaAttributes.Add("DayMask", WeekDaysConverter.ToServerFormat(dm));
                // The copy is built mutable and then frozen, keeping the same immutability the
                // constructor demands from the attributes passed in.
                metaAttributes.MakeReadOnly();
                MetaAttributes = metaAttributes;

                // Use the new meta attributes
                frequency = f;
                dayMask = dm;
                // Reuse the already sorted list so the observations are not sorted a second time.
                observations = obs;
            }
            else
            {
                MetaAttributes = attributes;
                // Ordering is lazy; the sort runs when the loop below enumerates the sequence.
                observations = observations.OrderBy(x => x.Item1);
            }

            // The public constructors and the reconsider below ensures the default is not used on the below cast.
            if (frequency == SeriesCalendarFrequency.Ordinal)
            {
                // Checked before the calendar is built, so an ordinal series fails here with a
                // clear message rather than going through the date-to-index logic.
                throw new ArgumentOutOfRangeException(nameof(frequency), frequency, "Ordinal frequency is not supported.");
            }

            // Construct a calendar as if the dates are from 2000.
            // We do this to avoid 'overflows'
            var calendar = new SeriesCalendar((SeriesCalendarFrequency)frequency, (Weekdays)dayMask, new DateTime(2000, 1, 1), 0, 0, null);

            // Set from the first index seen; it stays at MinValue only when the loop finds no
            // observations, and that case throws below.
            DateTime firstDate = DateTime.MinValue;
            List<ObservationValue> observationList = new List<ObservationValue>();
            List<MetaAttributeCollection> labelList = new List<MetaAttributeCollection>();
            List<DateTime> illegalDataObservationList = new List<DateTime>();
            int? lastIndex = null;

            foreach ((DateTime time, ObservationValue value, MetaAttributeCollection metaAttributeCollection) in observations)
            {
                // Indices come from the calendar anchored at 2000, so they are relative positions.
                // Only differences between them and the first index are used, turned back into
                // dates through the same calendar.
                int index = calendar.GetIndexFromTime(time);

                // A null per-observation collection is allowed and stands for "no label"; only a
                // non-null mutable one is rejected.
                if (metaAttributeCollection?.IsImmutable == false)
                {
                    throw new ArgumentException(
                        "The meta data used in a time series must be immutable.",
                        nameof(observations));
                }

                // Several dates can map to the same calendar slot, for example duplicates or a
                // date falling on a day the mask excludes. The last one in sorted order wins,
                // replacing both the value and its label.
                if (index == lastIndex)
                {
                    observationList[observationList.Count - 1] = value;
                    labelList[labelList.Count - 1] = metaAttributeCollection;
                    continue;
                }

                if (lastIndex != null)
                {
                    // Fill the gap between consecutive occupied slots. With lastIndex 3 and index
                    // 6, slots 4 and 5 either become Missing values or are recorded as illegal
                    // dates, depending on skipAsMissing.
                    for (int i = lastIndex.Value + 1; i < index; i++)
                    {
                        if (skipAsMissing)
                        {
                            observationList.Add(ObservationValue.Missing);
                            labelList.Add(null);
                        }
                        else
                        {
                            // In this branch nothing is added to observationList, so the gap slots
                            // are left out of the stored values and only their dates are kept.
                            DateTime illegalDate = calendar.GetTimeFromIndex(i);
                            illegalDataObservationList.Add(illegalDate);
                        }
                    }
                }
                else
                {
                    // Mapping the index back gives the slot's canonical date, which can differ
                    // from the raw timestamp.
                    firstDate = calendar.GetTimeFromIndex(index);
                }
                observationList.Add(value);
                labelList.Add(metaAttributeCollection);

                lastIndex = index;
            }

            // Input that is empty, including after sorting, is rejected here because a series
            // needs a first date for its calendar.
            if (observationList.Count == 0)
            {
                throw new ArgumentException("Must have at least one observation", nameof(observations));
            }

            // Reconstruct the final calendar now taking into account the first date and number of observations
            Calendar = new SeriesCalendar(
                (SeriesCalendarFrequency)frequency,
                (Weekdays)dayMask,
                firstDate,
                0,
                observationList.Count,
                illegalDataObservationList);

            // The values start at offset 0, matching the start index 0 given to the final calendar
            // above.
            Observations = new ObservationValueCollection(
                observationList.ToArray(),
                startIndex: 0);

            // Labels are kept only when at least one observation has its own attributes; otherwise
            // Labels is null and no array of nulls is stored.
            Labels = labelList.Any(m => m != null)
                ? new ValueLabels(0, labelList.ToArray())
                : null;
        }

        /// <summary>
        /// Creates a new <see cref="Series"/> instance with the same name, primary name, observations, and   
        /// meta attributes as the current instance, but with a new calendar.  
        /// </summary>
        /// <param name="calendar">The calendar to use in the new series instance.</param>
        /// <returns>A new <see cref="Series"/> instance.</returns>
        public Series WithNewCalendar(SeriesCalendar calendar)
        {
            // Observations, metadata and labels are passed by reference to the public constructor,
            // which checks the attributes for immutability again. The observation count is not
            // compared with the new calendar.
            return new Series(Name, PrimaryName, Observations, calendar, MetaAttributes, Labels);
        }

        /// <summary>
        /// Converts this instance to a caching aware <see cref="IEntity"/> instance.  
        /// </summary>
        /// <returns>An <see cref="IEntity"/> instance representing the current instance.</returns>
        public IEntity ToEntity()
        {
            // SeriesEntity needs a primary name, so a series without one cannot become an entity.
            return new SeriesEntity(
                PrimaryName ?? throw new InvalidOperationException("The series does not have a PrimaryName."),
                this);
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the primary name. May be null.
        /// </summary>
        public string PrimaryName { get; }

        /// <summary>
        /// Gets the instance type. For this class, the type is always 'TimeSeries'.
        /// </summary>
        /// <value>
        /// The entity type.
        /// </value>
        public string EntityType => "TimeSeries";

        /// <summary>
        /// Gets the observations for all periods in time for this series.
        /// </summary>
        public ObservationValueCollection Observations { get; }

        /// <summary>
        /// Gets the calendar for this series.
        /// </summary>
        public SeriesCalendar Calendar { get; }

        /// <summary>
        /// Gets the meta attributes for the entire series.
        /// </summary>
        public MetaAttributeCollection MetaAttributes { get; }

        /// <summary>
        /// Gets the labels for respective Observations. Note that in newly built series, this will 
        /// be null, unless the meta attributes in the series are different on the observation level.
        /// </summary>
        public ValueLabels Labels { get; }

        string ICachingInformation.CachePolicyName => null;

        /// <summary>
        /// Reads the timestamp from the series-level attributes; it is null when the attribute is
        /// absent or is not a DateTime.
        /// </summary>
        DateTime? ICachingInformation.LastModified => MetaAttributes.TryGetFirstValue("LastModifiedTimeStamp", out DateTime val) ? val as DateTime? : null;

        /// <summary>
        /// Tries to reconsider the passed in <paramref name="originalSeries"/>'s day mask. If the series  
        /// can be converted to <see cref="Weekdays.All"/> (or be further reduced), this method returns true.  
        /// If not, the <paramref name="possiblyConvertedSeries"/> output argument will be equal to the passed   
        /// in <paramref name="originalSeries"/>.  
        /// </summary>
        /// <param name="originalSeries">The series to reconsider.</param>
        /// <param name="minimumDayMask">The minimum weekdays to treat as legal days.</param>
        /// <param name="ignoreDuplicatesForFrequencyEstimation">
        /// If <langword>true</langword>, duplicate observations (dates and values) will be ignored 
        /// when estimating the frequency of the series.
        ///</param>
        /// <param name="skipMissing">
        /// If <langword>true</langword>, missing observations will not be considered with respect to the reconsidered  
        /// day mask.  
        /// <para>
        /// If <langword>false</langword>, missing observations will also be considered, and may result in 
        /// the resulting day mask being even more limited.  
        /// </para>
        /// </param>
        /// <param name="possiblyConvertedSeries">
        /// Contains the series with the maximum legal day mask needed to cover the existing observations 
        /// in the original series. This may be the passed in <paramref name="originalSeries"/>.
        /// </param>
        /// <returns>True if <paramref name="possiblyConvertedSeries"/> is different from the passed in series; false otherwise.</returns>
        public static bool ReconsiderDayMask(
            Series originalSeries,
            Weekdays minimumDayMask,
            bool ignoreDuplicatesForFrequencyEstimation,
            bool skipMissing,
            out Series possiblyConvertedSeries)
        {
            // Only daily series are narrowed; every other frequency comes back unchanged.
            if (originalSeries.Calendar.Frequency != SeriesCalendarFrequency.Daily)
            {
                possiblyConvertedSeries = originalSeries;
                return false;
            }

            // Enumerated lazily from the original series, so each Estimate call and the final
            // constructor call re-read the observations.
            var values = originalSeries.EnumerateValues(skipMissing);
            if (ignoreDuplicatesForFrequencyEstimation)
            {
                // Drops consecutive repeats of the same value before estimation, so runs of a
                // repeated value do not make their days look like trading days.
                values = values.SkipDuplicates((x, y) => x.Item2 == y.Item2);
            }

            // Use the estimator...
            (SeriesCalendarFrequency? frequency, Weekdays estimatedDayMask)
                = FrequencyEstimator.Estimate(values.Select(x => x.Item1), 10);
            // The estimate can turn out not to be daily, for example for sparse data; the series
            // is then left as it is and not reclassified.
            if (frequency != SeriesCalendarFrequency.Daily)
            {
                possiblyConvertedSeries = originalSeries;
                return false;
            }

            // We always widen up to the minimum day mask
            Weekdays newDayMask = estimatedDayMask | minimumDayMask;
            // An unchanged mask returns the original instance, which keeps the return value in
            // line with "different series".
            if (newDayMask == originalSeries.Calendar.DayMask)
            {
                possiblyConvertedSeries = originalSeries;
                return false;
            }

            // Missing values were left out when estimating, but every original slot that falls on
            // a kept weekday, missing ones included, is passed on so no gaps appear in the rebuilt
            // series.
            if (skipMissing)
            {
                // Observations on days outside the new mask are filtered out here. Without this,
                // the constructor would map them onto neighbouring slots and they would overwrite
                // real values.
                values = originalSeries.EnumerateValues(false).Where(x => (GenesisCalendar.DayOfWeekToWeekday(x.Item1.DayOfWeek) & newDayMask) != Weekdays.None);
                if (ignoreDuplicatesForFrequencyEstimation)
                {
                    values = values.SkipDuplicates((x, y) => x.Item2 == y.Item2);
                }
            }

            // Per-observation labels are dropped because EnumerateValues yields only dates and
            // values. skipAsMissing is false, so gaps in the new mask become illegal dates rather
            // than Missing values.
            possiblyConvertedSeries = new Series(
                originalSeries.Name,
                originalSeries.PrimaryName,
                values,
                SeriesCalendarFrequency.Daily,
                newDayMask,
                originalSeries.MetaAttributes,
                false);

            return true;
        }

        private IEnumerable<(DateTime, ObservationValue)> EnumerateValues(bool skipMissing)
        {
            var obsCount = Observations.Count;
            for (int i = 0; i < obsCount; i++)
            {
                // Observations are addressed by calendar index, so the enumeration starts at
                // StartIndex, which is not necessarily zero, and the same index converts back to a
                // date.
                var index = Observations.StartIndex + i;
                var value = Observations[index];
                if(skipMissing && value.IsMissing) continue;

                var time = Calendar.GetTimeFromIndex(index);
                yield return (time, value);
            }
        }

        /// <summary>
        /// A lightweight IEntity view over a series; metadata and caching information are read
        /// through live from the wrapped series rather than copied.
        /// </summary>
        private sealed class SeriesEntity : IEntity
        {
            private readonly Series m_series;
            private readonly ICachingInformation m_cacheInfo;

            public SeriesEntity(string primaryName, Series series)
            {
                PrimaryName = primaryName;
                m_series = series;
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
