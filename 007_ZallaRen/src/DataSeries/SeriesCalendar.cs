using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using ZallaRen.Utilities;

namespace ZallaRen.DataSeries
{
    /// <summary>
    /// Calendar of dates applicable to the time index of a time series
    /// </summary>
    public sealed class SeriesCalendar : GenesisCalendar
    {
        /// <summary>
        /// Maximum number of elements in a series
        /// </summary>
        public const int MaxNumberOfObservations = 479996;

        /// <summary>
        /// Number of hours in an observation of each frequency
        /// </summary>
        /// <remarks>
        /// This is the average number with account of leap years.
        /// Ordinal series are 1 apart
        /// </remarks>
        private static readonly double[] Days = { 1, 8765.76, 4382.88, 2921.92, 2191.44, 1460.96, 730.48, 168, 24 };

        private readonly System.Lazy<Tuple<int, int>> m_minMaxIndex;
        private readonly SparseIndex m_sparseIndex = new SparseIndex();
        private Int32 m_startIndexReal;
        private Int32 m_startIndexSparse;

        /// <summary>
        /// Initializes a new instance of the <see cref="SeriesCalendar"/> class.
        /// </summary>
        /// <param name="frequency">The frequency of the series</param>
        /// <param name="dayMask">Mask of working days</param>
        /// <param name="startDate">Start date (must be a valid observation)</param>
        /// <param name="startIndex">Start index (must match start date)</param>
        /// <param name="count">The length of the series</param>
        public SeriesCalendar(SeriesCalendarFrequency frequency, Weekdays dayMask, DateTime startDate, Int32 startIndex, Int32 count, IEnumerable<DateTime> skipDates = null)
        {
            // Ordinal series have no dates, so skip dates cannot be mapped onto them.
            if (frequency == SeriesCalendarFrequency.Ordinal && skipDates != null && skipDates.Any())
            {
                throw new ArgumentException("Skip dates cannot be specified with Ordinal series", nameof(skipDates));
            }
            // The accepted limit is MaxNumberOfObservations. The message text quotes a different
            // number.
            if (count < 0 || count > MaxNumberOfObservations)
            {
                throw new ArgumentOutOfRangeException(nameof(count), count, "The number of observations must be >= 0 and < 120000");
            }

            // The genesis data must be set up before GetMinMax and FindNextUsedDate, because both
            // depend on Frequency and DayMask.
            InitGenesis(frequency, dayMask);
            m_minMaxIndex = GetMinMax();

            Count = count;
            // For a daily calendar a start on a non-working day moves forward to the next working
            // day. The sparse index is still empty at this point, so skips do not affect the
            // start.
            StartDate = FindNextUsedDate(startDate);
            StartIndex = startIndex;

            if (frequency == SeriesCalendarFrequency.Ordinal)
            {
                m_startIndexSparse = StartIndex;
            }
            else
            {
                // The real start is taken from the adjusted StartDate, not from the date as
                // passed.
                m_startIndexReal = GetItemFromGenesis(StartDate);
                if (skipDates != null)
                {
                    // Skips must be in place before the sparse start is computed, so the start
                    // maps after any skipped items that come before it.
                    ProcessSkipDates(skipDates);
                }

                // The forward variant is used so that a start that is itself skipped maps to the
                // next kept item.
                m_startIndexSparse = m_sparseIndex.GetSparseFromRealForward(m_startIndexReal);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SeriesCalendar"/> class for an ordinal series
        /// </summary>
        /// <param name="startIndex">Start index (must match start date)</param>
        /// <param name="count">The length of the series</param>
        public SeriesCalendar(Int32 startIndex, Int32 count)
        {
            InitGenesis(SeriesCalendarFrequency.Ordinal, Weekdays.FullWeek);
            m_minMaxIndex = GetMinMax();
            StartIndex = startIndex;
            m_startIndexReal = startIndex;
            m_startIndexSparse = startIndex;
            Count = count;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SeriesCalendar" /> class by merging series calendars.
        /// </summary>
        /// <remarks>If a <paramref name="skipDateRanges"/> is specified, the   frequency must be not be <see cref="SeriesCalendarFrequency.Ordinal" />.</remarks>
        /// <param name="frequency">The frequency of the resulting calendar.</param>
        /// <param name="dayMask">Mask of working days.</param>
        /// <param name="mergeMode">The mode that controls how gaps in individual calendars are combined.</param>
        /// <param name="calendars">The list of calendars to make a union or intersection from.</param>
        /// <param name="skipDateRanges">The additional ranges of days to skip.</param>
        public SeriesCalendar(
            SeriesCalendarFrequency frequency, Weekdays dayMask, SeriesCalendarMergeMode mergeMode, IEnumerable<SeriesCalendar> calendars, IEnumerable<DateRange> skipDateRanges = null)
            : this(
                frequency,
                dayMask,
                mergeMode,
                calendars.Select(c => (c, allowExtrapolation: false)),
                skipDateRanges)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SeriesCalendar" /> class by merging series calendars.
        /// </summary>
        /// <remarks>If a <paramref name="skipDateRanges"/> is specified, the   frequency must be not be <see cref="SeriesCalendarFrequency.Ordinal" />.</remarks>
        /// <param name="frequency">The frequency of the resulting calendar.</param>
        /// <param name="dayMask">Mask of working days.</param>
        /// <param name="mergeMode">The mode that controls how gaps in individual calendars are combined.</param>
        /// <param name="calendars">The list of calendars to make a union or intersection from.</param>
        /// <param name="skipDateRanges">The additional ranges of days to skip.</param>
        public SeriesCalendar(
            SeriesCalendarFrequency frequency, Weekdays dayMask, SeriesCalendarMergeMode mergeMode, IEnumerable<(SeriesCalendar Calendar, Boolean AllowExtrapolation)> calendars, IEnumerable<DateRange> skipDateRanges = null)
        {
            // The ranges are materialised once, because they are counted here and indexed
            // repeatedly inside MergeSkipped.
            var skipDates = skipDateRanges as List<DateRange> ?? skipDateRanges?.ToList();

            if (frequency == SeriesCalendarFrequency.Ordinal && skipDates != null && skipDates.Count > 0)
            {
                throw new ArgumentException("Skip dates cannot be specified with Ordinal series", nameof(skipDateRanges));
            }
            if (calendars == null)
            {
                throw new ArgumentNullException(nameof(calendars), "The list of calendars must not be null");
            }

            var calendarData = calendars as List<(SeriesCalendar Calendar, Boolean AllowExtrapolation)> ?? calendars.ToList();
            var calendarList = calendarData.Select(d => d.Calendar).ToList();

            // Daily merges combine working-day masks: intersection for AvailableInAll and union
            // otherwise. If no input calendar is daily, the mask is zero and the caller's dayMask
            // is kept.
            if (frequency == SeriesCalendarFrequency.Daily && mergeMode != SeriesCalendarMergeMode.None)
            {
                var daysMask = MergeDayMasks(mergeMode, calendarList);
                if (daysMask != 0)
                    dayMask = daysMask;
            }

            InitGenesis(frequency, dayMask);
            m_minMaxIndex = GetMinMax();

            SetupRanges(calendarData);

            // Ordinal calendars and the None mode only take the merged range. No skips are
            // computed.
            if (Frequency == SeriesCalendarFrequency.Ordinal || mergeMode == SeriesCalendarMergeMode.None)
            {
                return;
            }

            MergeSkipped(calendarList, mergeMode, skipDates);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SeriesCalendar" /> class based on
        /// an existing calendar. For example, one that is needed by the
        /// <see cref="TransformedSeries{T}" />.
        /// </summary>
        /// <param name="calendar">Base calendar</param>
        /// <param name="adjustStart">Adjust the start of the new calendar by this much (+ moves forward, - moves backward)</param>
        /// <param name="adjustEnd">Adjust the end of the new calendar by this much (+ moves forward, - moves backward)</param>
        public SeriesCalendar(SeriesCalendar calendar, Int32 adjustStart, Int32 adjustEnd)
            : base(calendar)
        {
            m_minMaxIndex = GetMinMax();
            // The sparse index is shared by reference with the base calendar, not copied, so both
            // calendars map indices through the same skip data.
            m_sparseIndex = calendar.m_sparseIndex;
            AdjustCalendar(calendar, adjustStart, adjustEnd);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SeriesCalendar" /> class based on
        /// an existing calendar. For example, one that is needed by the
        /// <see cref="TransformedSeries{T}" />.
        /// </summary>
        /// <param name="calendar">Base calendar</param>
        /// <param name="ranges">The range or ranges of observations to extract</param>
        public SeriesCalendar(SeriesCalendar calendar, IEnumerable<(Int32 Start, Int32 Count)> ranges)
            : base(calendar)
        {
            // Int32.MaxValue stays as the start only if there are no ranges, and the check below
            // relies on that.
            Int32 absStart = Int32.MaxValue;
            Int32 absEnd = Int32.MinValue;

            foreach (var range in ranges)
            {
                var thisStart = range.Start;
                var thisCount = range.Count;

                if (thisCount < 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(ranges), "Count must be >= 0");
                }
                absStart = Math.Min(thisStart, absStart);
                // The end is exclusive: Start + Count. Ranges with gaps between them are spanned
                // as one block.
                absEnd = Math.Max(absEnd, thisStart + thisCount);
            }

            if (absStart == Int32.MaxValue)
            {
                throw new ArgumentException("The list of ranges must contain at least one item", nameof(ranges));
            }

            m_minMaxIndex = GetMinMax();
            m_sparseIndex = calendar.m_sparseIndex;

            // The absolute bounds become moves relative to the base calendar's start and its
            // exclusive end.
            AdjustCalendar(calendar, absStart - calendar.StartIndex, absEnd - calendar.StartIndex - calendar.Count);
        }

        /// <summary>
        /// Sets up this calendar as the base calendar with its start and end moved by the given amounts.
        /// </summary>
        /// <param name="calendar">Base calendar</param>
        /// <param name="adjustStart">Adjust the start of the new calendar by this much (+ moves forward, - moves backward)</param>
        /// <param name="adjustEnd">Adjust the end of the new calendar by this much (+ moves forward, - moves backward)</param>
        private void AdjustCalendar(SeriesCalendar calendar, Int32 adjustStart, Int32 adjustEnd)
        {
            // For example, a base Count of 10 with adjustStart 2 and adjustEnd -1 gives 7. A
            // negative result is clamped to an empty calendar.
            Count = calendar.Count + adjustEnd - adjustStart;
            if (Count < 0)
            {
                Count = 0;
            }

            if (adjustStart == 0)
            {
                StartDate = calendar.StartDate;
                StartIndex = calendar.StartIndex;
                m_startIndexReal = calendar.m_startIndexReal;
                m_startIndexSparse = calendar.m_startIndexSparse;
            }
            else
            {
                StartIndex = calendar.StartIndex + adjustStart;

                if (Frequency == SeriesCalendarFrequency.Ordinal)
                {
                    m_startIndexSparse = StartIndex;
                }
                else
                {
                    // The base calendar maps the shifted index, and this works because the sparse
                    // index is shared with it.
                    StartDate = calendar.GetTimeFromIndex(StartIndex);
                    m_startIndexReal = GetItemFromGenesis(StartDate);
                    m_startIndexSparse = m_sparseIndex.GetSparseFromReal(m_startIndexReal);
                }
            }

            if (Frequency != SeriesCalendarFrequency.Ordinal)
            {
                // make sure the end of the calendar maps to a time
                GetTimeFromIndex(StartIndex + Count);
            }
        }

        /// <summary>
        /// Gets the start date of this calendar
        /// </summary>
        /// <value>The start date.</value>
        public DateTime StartDate { get; private set; }

        /// <summary>
        /// Gets the start index of this calendar
        /// </summary>
        public Int32 StartIndex { get; private set; }

        /// <summary>
        /// Gets the number of observations in this calendar
        /// </summary>
        public Int32 Count { get; private set; }

        /// <summary>
        /// Determines whether this instance of <see cref="SeriesCalendar" /> has weekly frequency
        /// </summary>
        public Boolean IsWeekly()
        {
            return Frequency == SeriesCalendarFrequency.Weekly;
        }

        /// <summary>
        /// Maps a time to an index position
        /// </summary>
        /// <param name="time">The time to convert to an index</param>
        /// <returns>The index position that related to the given <paramref name="time" /></returns>
        /// <exception cref="InvalidOperationException">There are no dates for ordinal series</exception>
        public Int32 GetIndexFromTime(DateTime time)
        {
            if (Frequency == SeriesCalendarFrequency.Ordinal)
            {
                throw new InvalidOperationException("There are no dates for ordinal series");
            }

            // Use sparse index
            var sparseVal = GetItemFromGenesis(time);

            var val = m_sparseIndex.GetSparseFromReal(sparseVal);
            return val - m_startIndexSparse + StartIndex;
        }

        /// <summary>
        /// Maps an index position to a time
        /// </summary>
        /// <param name="index">The index position to locate</param>
        /// <returns>The time corresponding to the given <paramref name="index" /></returns>
        /// <exception cref="InvalidOperationException">There are no dates for ordinal series</exception>
        public DateTime GetTimeFromIndex(Int32 index)
        {
            if (Frequency == SeriesCalendarFrequency.Ordinal)
            {
                throw new InvalidOperationException("There are no dates for ordinal series");
            }

            // Use sparse index
            var val = m_sparseIndex.GetRealFromSparse(index + m_startIndexSparse - StartIndex);
            return GetTimeFromGenesis(val);
        }

        /// <summary>
        /// Returns the time of the observation, adjusting weekly observations to Thursday of the week
        /// </summary>
        public DateTime GetTimeFromIndexWeeklyAsThursday(int index)
        {
            if (IsWeekly())
            {
                return GetTimeFromIndex(index).ToThursday();
            }

            return GetTimeFromIndex(index);
        }

        /// <summary>
        /// Maps an index position to the last date in that observations  range
        /// </summary>
        /// <param name="index">The index position to locate</param>
        /// <returns>The time corresponding to the given <paramref name="index" /></returns>
        /// <exception cref="InvalidOperationException">There are no dates for ordinal series</exception>
        public DateTime GetEndTimeFromIndex(Int32 index)
        {
            if (Frequency == SeriesCalendarFrequency.Daily)
            {
                return GetTimeFromIndex(index);
            }

            if (Frequency == SeriesCalendarFrequency.Ordinal)
            {
                throw new InvalidOperationException("There are no dates for ordinal series");
            }

            // Use sparse index
            var val = m_sparseIndex.GetRealFromSparse(index + m_startIndexSparse - StartIndex);
            // The start of the next real period minus one day gives the last day of this period.
            // For example, a quarter starting 01-Apr ends on 30-Jun.
            return GetTimeFromGenesis(val + 1).AddDays(-1);
        }


        /// <summary>
        /// Maps an index position to next date in that observations range (exclusive)
        /// For example: for quarterly series on 31/03/2018, next date is 01/07/2018
        /// </summary>
        /// <param name="index">The index position to locate</param>
        /// <returns>The next time corresponding to the given <paramref name="index" /></returns>
        /// <exception cref="InvalidOperationException">There are no dates for ordinal series</exception>
        public DateTime GetNextDateFromIndex(Int32 index)
        {
            if (Frequency == SeriesCalendarFrequency.Daily)
            {
                return GetTimeFromIndex(index).AddDays(1);
            }

            if (Frequency == SeriesCalendarFrequency.Ordinal)
            {
                throw new InvalidOperationException("There are no dates for ordinal series");
            }

            // Use sparse index
            var val = m_sparseIndex.GetRealFromSparse(index + m_startIndexSparse - StartIndex);
            return GetTimeFromGenesis(val + 1);
        }

        /// <summary>
        /// Determine whether a time series could exist on a given index.
        /// For example, if we try to get the index from DateTime.MinValue,
        /// IsIndexValid(index) == true for non-Ordinal time series.
        /// </summary>
        /// <param name="index">The index position to validate</param>
        /// <exception cref="InvalidOperationException">There are no dates for ordinal series</exception>
        public Boolean IsIndexValid(Int32 index)
        {
            if (Frequency == SeriesCalendarFrequency.Ordinal)
            {
                return true;
            }

            return index >= m_minMaxIndex.Value.Item1 && index <= m_minMaxIndex.Value.Item2;
        }

        /// <summary>
        /// Gets the valid index range of this time series.
        /// </summary>
        /// <value>The valid index range.</value>
        public Tuple<Int32, Int32> ValidIndexRange => m_minMaxIndex.Value;

        /// <summary>
        /// Determine how many observations of other frequency will fit in one observation of this frequency.
        /// For example, if this is <see cref="SeriesCalendarFrequency.Annual" /> and the other frequency is
        /// <see cref="SeriesCalendarFrequency.Monthly" />, the return value will be 1/12)
        /// </summary>
        /// <param name="otherFrequency">The other frequency</param>
        /// <param name="dayMask">Mask of working days - used to determine number of observations for daily frequencies</param>
        /// <returns>The ratio of other frequency observations per observation of this frequency</returns>
        public Double GetObservationCountInOtherFrequency(SeriesCalendarFrequency otherFrequency, Weekdays dayMask)
        {
            // The upper bound relies on Daily being the highest valid enum value. Values above it
            // have no entry in Days.
            if (otherFrequency == SeriesCalendarFrequency.Ordinal
                || otherFrequency > SeriesCalendarFrequency.Daily)
            {
                throw new ArgumentOutOfRangeException(nameof(otherFrequency), otherFrequency.ToString());
            }

            // Days is indexed by the enum value, and slot 0 (Ordinal) holds 1.
            var daysNumber = Days[(Int32)otherFrequency];

            if (otherFrequency >= SeriesCalendarFrequency.Daily)
            {
                // Adjust days to number of days in the week
                var count = CountDaysInDayMask(dayMask);

                if (count == 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(dayMask), dayMask, "At least one day must be specified");
                }

                // Daily observations only fall on masked days. For example, a five-day mask
                // stretches each observation to 7/5 of a day, as 24 * 1.4 = 33.6 hours.
                daysNumber *= 7.0 / count;
            }

            var ourDays = Days[(Int32)Frequency];

            if (Frequency >= SeriesCalendarFrequency.Daily)
            {
                // DaysInWeek comes from this calendar's own mask and plays the same role for its
                // daily frequency.
                ourDays *= 7.0 / DaysInWeek;
            }

            // For example, Annual against Monthly gives 730.48 / 8765.76 = 1/12.
            return daysNumber / ourDays;
        }

        /// <summary>
        /// Determine start index and count of an equivalent range in this frequency to the one in another frequency
        /// specified in 'thisRange'. For example, if input is an annual series and this is monthly,
        /// annual stub 02-Feb-2005 to 01-Feb-2006 would return 12-Mar-2005 to 11-Feb-2006.
        /// </summary>
        /// <param name="otherCalendar">The calendar with the source index.</param>
        /// <param name="startIndex">The start index of the source series.</param>
        /// <param name="count">The count of the source series.</param>
        /// <param name="rangeShouldCover">If true, this series range should cover its entire range in the other series.
        /// If not, this series range should cover the what is covered on in the other series range.
        /// For example, in the situation above if this is False, in this frequency the range would be between 02-Mar-2005 to 11-Feb-2006.</param>
        /// <returns>The range of the in terms of this calendar is equivalent to the source overall range.</returns>
        public ValueTuple<Int32, Int32> GetRangeOfOtherSeries(SeriesCalendar otherCalendar, Int32 startIndex, Int32 count, Boolean rangeShouldCover)
        {
            ArgumentNullExceptionEx.ThrowIfNull(otherCalendar, nameof(otherCalendar));

            if (Frequency == SeriesCalendarFrequency.Ordinal || otherCalendar.Frequency == SeriesCalendarFrequency.Ordinal)
            {
                return (startIndex, count);
            }

            // The source end is exclusive, so it is the start of the observation after the last
            // one.
            var sourceStart = FindNextUsedDate(otherCalendar.GetTimeFromIndex(startIndex));
            var sourceEnd = otherCalendar.GetTimeFromIndex(startIndex + count);

            // Weekly series smear over week days if they appear on weekends.
            // Adjust source dates in this (lower) frequency to reflect that.
            if (otherCalendar.Frequency == SeriesCalendarFrequency.Weekly && Frequency < otherCalendar.Frequency)
            {
                // Shifting a weekly date three days moves a Monday to Thursday, mid-week, so a
                // coarser period takes the week by where most of it falls.
                sourceStart = sourceStart.AddDays(3);
                sourceEnd = sourceEnd.AddDays(3);
            }

            var startIndexNew = GetIndexFromTime(sourceStart);
            var endIndexNew = GetIndexFromTime(sourceEnd);

            // If the range should cover the new range, we may need to go the next observation because the mapping only works one way

            if ((rangeShouldCover || Frequency >= otherCalendar.Frequency) && GetTimeFromIndex(endIndexNew) < sourceEnd)
            {
                endIndexNew++;
            }

            if (!rangeShouldCover)
            {
                var nextStart = otherCalendar.FindNextUsedDate(GetTimeFromIndex(startIndexNew));
                if (otherCalendar.Frequency == SeriesCalendarFrequency.Weekly && Frequency < otherCalendar.Frequency)
                {
                    // For weekly sources the check uses the end of the week (Monday + 6, Sunday).
                    // The start period is kept only if the whole week lies inside the source
                    // range.
                    nextStart = nextStart.AddDays(6);
                }

                if (nextStart < sourceStart)
                {
                    startIndexNew++;
                }
            }

            // Clamped so that a range that collapses to nothing returns a count of 0, never a
            // negative one.
            return (startIndexNew, Math.Max(0, endIndexNew - startIndexNew));
        }

        /// <summary>
        /// Determines whether any observations will be obtained from the series with dates between the given dates and
        /// gets the <paramref name="index"/> of the first (or last) such observation. 
        /// </summary>
        /// <param name="start">The start of the time period to be included in the range.</param>
        /// <param name="end">The end of the time period to be included in the range.</param>
        /// <param name="findFirst">if set to <c>true</c> indices of observations in the start of the period will be returned; otherwise, the end of the period will be returned.</param>
        /// <param name="index">The start index of the <paramref name="start"/> of the <paramref name="end"/> of the time span will be written here.</param>
        /// <exception cref="ArgumentException">The <paramref name="end"/> date must be after the <paramref name="start"/> date</exception>
        public Boolean GetIndexInTimeSpan(DateTime start, DateTime end, Boolean findFirst, out Int32 index)
        {
            if (start > end)
            {
                throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "The end date must be after the start date ({0} > {1})", start, end));
            }

            if (findFirst)
            {
                index = GetIndexFromTime(start);

                // These scans assume the index from GetIndexFromTime falls at or just before the
                // date. They stop at the first observation on the wanted side of the boundary.
                while (true)
                {
                    var time = GetTimeFromIndex(index);
                    if (time >= start)
                    {
                        // The end is exclusive: an observation exactly at end is outside the span.
                        return time < end;
                    }

                    index++;
                }
            }

            index = GetIndexFromTime(end);

            while (true)
            {
                var time = GetTimeFromIndex(index);
                if (time < end)
                {
                    return time >= start;
                }

                index--;
            }
        }

        /// <summary>
        /// Check if the exact value at <param name="time" /> was skipped. 
        /// </summary>
        /// <param name="time">The time to check</param>
        /// <exception cref="InvalidOperationException">There are no dates for ordinal series</exception>
        public Boolean IsTimeSkipped(System.DateTime time)
        {
            if (Frequency == SeriesCalendarFrequency.Ordinal)
            {
                throw new InvalidOperationException("There are no dates for ordinal series");
            }

            // Non-working days never exist in a daily calendar, so they count as skipped even
            // though they are not in the sparse index.
            if (Frequency == SeriesCalendarFrequency.Daily && !IsValidDay(time))
            {
                return true;
            }

            return m_sparseIndex.IsRealItemSkipped(GetItemFromGenesis(time));
        }
        /// <summary>
        /// True if there are any skips in any time period
        /// </summary>
        public Boolean IsAnyTimeSkipped => m_sparseIndex.SkipCount > 0;

        /// <summary>
        /// Check if data of frequency of this calendar was skipped between the start of the series and position index. 
        /// </summary>
        /// <param name="index">Index to check</param>
        public Boolean AreThereSkippedTimeBefore(Int32 index)
        {
            var sparseIndex = index + m_startIndexSparse - StartIndex;
            // Without skips the sparse and real positions are equal. Any difference means an item
            // was skipped before this index.
            return m_sparseIndex.GetRealFromSparse(sparseIndex) != sparseIndex;
        }

        /// <summary>
        /// Check if data of frequency of this calendar was skipped between 'index1' and 'index2'. 
        /// </summary>
        /// <param name="index1">First index to check (must be lower index)</param>
        /// <param name="index2">Second index to check (must be higher index) </param>
        public Boolean AreThereSkippedTimeBetween(Int32 index1, Int32 index2)
        {
            if (index1 >= index2)
            {
                throw new ArgumentOutOfRangeException(nameof(index1), "Item1 should be less than item2");
            }

            var sparseIndex1 = index1 + m_startIndexSparse - StartIndex;
            var sparseIndex2 = index2 + m_startIndexSparse - StartIndex;

            // The real distance is larger than the sparse distance only if items between the two
            // indices were skipped.
            return m_sparseIndex.GetRealFromSparse(sparseIndex2) - m_sparseIndex.GetRealFromSparse(sparseIndex1) != sparseIndex2 - sparseIndex1;
        }


        /// <summary>
        /// Gets skipped indices between <param name="index1"/> and <param name="index2"/>.
        /// </summary>
        /// <param name="index1">Start index (inclusive)</param>
        /// <param name="index2">End index</param> (exclusive)
        /// <returns></returns>
        public IEnumerable<int> GetSkippedGenesisIndicesBetween(int index1, int index2)
        {
            var sparseIndex1 = index1 + m_startIndexSparse - StartIndex;
            var sparseIndex2 = index2 + m_startIndexSparse - StartIndex;
            return m_sparseIndex.GetSkippedItemsBetween(sparseIndex1, sparseIndex2);
        }

        /// <summary>
        /// Determines the number of the year and the ordinal number within year for the given
        /// date and the frequency.
        /// </summary>
        /// <remarks>
        /// Weeks start on Monday. The first Monday of the year marks the start of the
        /// first full week. If the first of January is not a Monday, then the days before the first
        /// Monday fall within the previous year's last week. Conversely, it is possible to have 53 weeks in a year
        /// if there are 5 Sundays after the start of the first Monday.
        /// </remarks>
        /// <param name="dateTime">The date time to determine year and ordinal from.</param>
        /// <param name="frequency">The frequency of observations in the period.</param>
        /// <param name="year">The number of the year that this period falls within.</param>
        /// <param name="ordinal">The number of the period observation that this date falls within.</param>
        public static void GetOrdinalWithinYear(DateTime dateTime, SeriesCalendarFrequency frequency, out Int32 year, out Int32 ordinal)
        {
            switch (frequency)
            {
                case SeriesCalendarFrequency.Annual:
                    ordinal = 0;
                    break;
                case SeriesCalendarFrequency.SemiAnnual:
                    ordinal = (dateTime.Month - 1) / 6;
                    break;
                case SeriesCalendarFrequency.QuadMonthly:
                    ordinal = (dateTime.Month - 1) / 4;
                    break;
                case SeriesCalendarFrequency.Quarterly:
                    ordinal = (dateTime.Month - 1) / 3;
                    break;
                case SeriesCalendarFrequency.BiMonthly:
                    ordinal = (dateTime.Month - 1) / 2;
                    break;
                case SeriesCalendarFrequency.Monthly:
                    ordinal = dateTime.Month - 1;
                    break;
                case SeriesCalendarFrequency.Weekly:
                    (year, ordinal) = GetOrdinalWeek(dateTime);
                    return;
                case SeriesCalendarFrequency.Daily:
                    ordinal = dateTime.DayOfYear - 1;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(frequency), frequency, "Invalid frequency for this function");
            }
            year = dateTime.Year;
        }

        /// <summary>
        /// Using a year and an ordinal within that year, determine the start date of the
        /// period with the given ordinal and in the given year.
        /// </summary>
        /// <remarks>
        /// Weeks start on Monday. In this instance the year contains 52 weeks start with the first
        /// Monday of the year, and finishing immediately before the first following Monday. The returned
        /// start date for the week in year 2010, week 52 would therefore be 03-Jan-2011 as this is the
        /// first Monday in 2011. The week prior would have a start date of 27-Dec-2010.
        /// </remarks>
        /// <param name="frequency">The frequency of the period.</param>
        /// <param name="year">The year to find the period in.</param>
        /// <param name="ordinal">The ordinal number of the period within the year.</param>
        /// <returns></returns>
        public static DateTime GetDateFromOrdinalWithinYear(SeriesCalendarFrequency frequency, Int32 year, Int32 ordinal)
        {
            ArgumentOutOfRangeExceptionEx.ThrowIfNegative(ordinal, nameof(ordinal));

            switch (frequency)
            {
                case SeriesCalendarFrequency.Annual:
                    if (ordinal > 0)
                    {
                        throw new ArgumentOutOfRangeException(nameof(ordinal), ordinal, "The ordinal must be 0");
                    }
                    return new DateTime(year, 1, 1);
                case SeriesCalendarFrequency.SemiAnnual:
                    ArgumentOutOfRangeExceptionEx.ThrowIfGreaterThan(ordinal, 1, nameof(ordinal));
                    return new DateTime(year, (ordinal * 6) + 1, 1);
                case SeriesCalendarFrequency.QuadMonthly:
                    ArgumentOutOfRangeExceptionEx.ThrowIfGreaterThan(ordinal, 2, nameof(ordinal));
                    return new DateTime(year, (ordinal * 4) + 1, 1);
                case SeriesCalendarFrequency.Quarterly:
                    ArgumentOutOfRangeExceptionEx.ThrowIfGreaterThan(ordinal, 3, nameof(ordinal));
                    return new DateTime(year, (ordinal * 3) + 1, 1);
                case SeriesCalendarFrequency.BiMonthly:
                    ArgumentOutOfRangeExceptionEx.ThrowIfGreaterThan(ordinal, 5, nameof(ordinal));
                    return new DateTime(year, (ordinal * 2) + 1, 1);
                case SeriesCalendarFrequency.Monthly:
                    ArgumentOutOfRangeExceptionEx.ThrowIfGreaterThan(ordinal, 11, nameof(ordinal));
                    return new DateTime(year, ordinal + 1, 1);
                case SeriesCalendarFrequency.Weekly:
                    ArgumentOutOfRangeExceptionEx.ThrowIfGreaterThan(ordinal, 52, nameof(ordinal));
                    var startOfYear = new DateTime(year, 1, 1);
                    // The first Monday on or after 1 January. GetDayNumber is assumed to number
                    // the weekday so that 7 minus it lands on the next Monday, as GetOrdinalWeek
                    // also relies on.
                    var weeksStartDateTime = startOfYear.DayOfWeek == DayOfWeek.Monday ? startOfYear : startOfYear.AddDays(7 - startOfYear.GetDayNumber());
                    return weeksStartDateTime.AddDays(ordinal * 7);
                case SeriesCalendarFrequency.Daily:
                    // Ordinal 365 is allowed, so in a non-leap year it gives 1 January of the
                    // following year.
                    ArgumentOutOfRangeExceptionEx.ThrowIfGreaterThan(ordinal, 365, nameof(ordinal));
                    return new DateTime(year, 1, 1) + new TimeSpan(ordinal, 0, 0, 0);
                default:
                    throw new ArgumentOutOfRangeException(nameof(frequency), frequency, "Invalid frequency for this function");
            }
        }

        /// <summary>
        /// Serializes this instance of <see cref="SeriesCalendar" /> to XML
        /// </summary>
        public XElement SaveToXml()
        {
            var ns = (XNamespace)"http://schemas.vendor.example/2010/seriescalendar";
            var element = new XElement(ns + "SeriesCalendar", new XAttribute(XNamespace.Xmlns + "cal", ns));
            element.Add(new XAttribute(ns + "StartDate", StartDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)));
            element.Add(new XAttribute(ns + "Count", Count));
            element.Add(new XAttribute(ns + "StartIndex", StartIndex));
            element.Add(new XAttribute(ns + "Frequency", Frequency));
            element.Add(new XAttribute(ns + "DayMask", DayMask));

            // Only sparse skips are written. Daily non-working days come back from DayMask, and
            // LoadFromXml passes the dates back through the same constructor.
            foreach (var item in m_sparseIndex.GetSkippedItems())
            {
                var time = GetTimeFromGenesis(item);
                element.Add(new XElement(ns + "SkipDate", time.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)));
            }

            return element;
        }

        /// <summary>
        /// Deserializes an instance of <see cref="SeriesCalendar"/> from XML element
        /// </summary>
        public static SeriesCalendar LoadFromXml(XElement element)
        {
            ArgumentNullExceptionEx.ThrowIfNull(element, nameof(element));

            if (element.Name.LocalName != "SeriesCalendar")
            {
                throw new ArgumentException("Cannot deserialize SeriesCalendar expected element SeriesCalendar found " + element.Name);
            }

            var ns = (XNamespace)"http://schemas.vendor.example/2010/seriescalendar";

            DateTime startDate;

            var attribute = element.Attribute(ns + "StartDate");
            if (!String.IsNullOrEmpty(attribute?.Value))
            {
                // The date is written as yyyy-MM-dd with the invariant culture, so an invariant
                // parse reads it back the same way.
                startDate = DateTime.Parse(attribute.Value, CultureInfo.InvariantCulture);
            }
            else
            {
                throw new ArgumentException("Cannot deserialize SeriesCalendar expected attribute StartDate not found");
            }

            attribute = element.Attribute(ns + "Count");
            Int32 count;

            if (!String.IsNullOrEmpty(attribute?.Value))
            {
                count = Int32.Parse(attribute.Value, CultureInfo.InvariantCulture);
            }
            else
            {
                throw new ArgumentException("Cannot deserialize SeriesCalendar expected attribute Count not found");
            }

            attribute = element.Attribute(ns + "StartIndex");
            Int32 startIndex;

            if (!String.IsNullOrEmpty(attribute?.Value))
            {
                startIndex = Int32.Parse(attribute.Value, CultureInfo.InvariantCulture);
            }
            else
            {
                throw new ArgumentException("Cannot deserialize SeriesCalendar expected attribute StartIndex not found");
            }

            attribute = element.Attribute(ns + "Frequency");
            SeriesCalendarFrequency frequency;

            if (!String.IsNullOrEmpty(attribute?.Value))
            {
                // The enum name written by SaveToXml is parsed back. Flag combinations of Weekdays
                // are written and read as a comma-separated list of names.
                frequency = (SeriesCalendarFrequency)Enum.Parse(typeof(SeriesCalendarFrequency), attribute.Value);
            }
            else
            {
                throw new ArgumentException("Cannot deserialize SeriesCalendar expected attribute Frequency not found");
            }

            attribute = element.Attribute(ns + "DayMask");
            Weekdays dayMask;

            if (!String.IsNullOrEmpty(attribute?.Value))
            {
                dayMask = (Weekdays)Enum.Parse(typeof(Weekdays), attribute.Value);
            }
            else
            {
                throw new ArgumentException("Cannot deserialize SeriesCalendar expected attribute DayMask not found");
            }

            // The sequence is lazy, so dates are parsed while ProcessSkipDates runs. A bad date
            // throws from inside the constructor.
            var skipDates = element.Elements(ns + "SkipDate").Select(s =>
                DateTime.Parse(s.Value, CultureInfo.InvariantCulture));

            return new SeriesCalendar(
                frequency,
                dayMask,
                startDate,
                startIndex,
                count,
                skipDates);
        }

        /// <summary>
        /// Maps an index of one calendar to the index of this calendar
        /// </summary>
        /// <param name="otherCalendar">The other calendar</param>
        /// <param name="index">The index position on <paramref name="otherCalendar" /> to locate</param>
        /// <returns>The index position that is closest to the given index <paramref name="index" /> on this calendar</returns>
        public Int32 GetIndexInOtherCalendar(SeriesCalendar otherCalendar, Int32 index)
        {
            // Goes through the date, so the result is the other calendar's observation that
            // contains this observation's start.
            return otherCalendar.GetIndexFromTime(GetTimeFromIndex(index));
        }

        /// <summary>
        /// Checks whether a series of a given length with a given frequency is within bounds as defined by the appropriate  MaxLength constant
        /// </summary>
        public static Boolean IsLengthWithinBounds(Int32 seriesLength, SeriesCalendarFrequency frequency) => seriesLength <= MaxLengthForFrequency(frequency);

        /// <summary>
        /// Gets max allowed series length for a given frequency
        /// </summary>
        public static Int32 MaxLengthForFrequency(SeriesCalendarFrequency frequency)
        {
            // These per-frequency limits are separate from the constructor's own check on count.
            return frequency switch
            {
                SeriesCalendarFrequency.Ordinal => MaxNumberOfObservations,
                SeriesCalendarFrequency.Annual => 1500,
                SeriesCalendarFrequency.SemiAnnual => 750,
                SeriesCalendarFrequency.QuadMonthly => 4500,
                SeriesCalendarFrequency.Quarterly => 6000,
                SeriesCalendarFrequency.BiMonthly => 9000,
                SeriesCalendarFrequency.Monthly => 18000,
                SeriesCalendarFrequency.Weekly => 78000,
                SeriesCalendarFrequency.Daily => MaxNumberOfObservations,
                _ => throw new ArgumentOutOfRangeException(nameof(frequency)),
            };
        }

        /// <summary>
        /// Combines the day masks of a daily calendars.
        /// </summary>
        /// <param name="mergeMode">The merge mode to use.</param>
        /// <param name="calendars">The list of calendars to merge the day masks for.</param>
        /// <returns>The merged day mask or <see cref="Weekdays.None"/> if there are no daily calendars.</returns>
        private static Weekdays MergeDayMasks(SeriesCalendarMergeMode mergeMode, List<SeriesCalendar> calendars)
        {
            Weekdays? union = null;

            foreach (var calendar in calendars.Where(c => c.Frequency == SeriesCalendarFrequency.Daily))
            {
                if (union == null)
                {
                    union = calendar.DayMask;
                }
                else
                {
                    // AvailableInAll keeps only the days common to all calendars; any other mode
                    // keeps the days in any of them.
                    union = mergeMode == SeriesCalendarMergeMode.AvailableInAll ? union & calendar.DayMask : union | calendar.DayMask;
                }
            }

            // default is Weekdays.None (zero), which the merge constructor treats as no daily
            // calendars.
            return union ?? default;
        }

        /// <summary>
        /// Gets the equivalent of a calendar of this frequency.
        /// </summary>
        /// <param name="calendar">The calendar.</param>
        /// <param name="rangeShouldCover">If <c>true</c> the range specified covers the new calender; otherwise new calendar covers this one.</param>
        private DateRange GetRangeInThisFrequency(SeriesCalendar calendar, Boolean rangeShouldCover)
        {
            Int32 WeeklyAdjustment()
            {
                // Weekly series start on Monday and end on Sunday, and represent what happens over the course of the entire week, 
                // with the exception of Saturdays (mapped to Fridays) and Sundays (mapped to Mondays)

                // Since days we explicitly take into account in higher frequency calendars may fall into the week we are going to
                // explicitly specify, we need to make sure we start adding days from the beginning of the week to properly compute
                // minimum date, or similarly from the end of the week to properly compute maximum date later.
                //
                // If we are not doing weekly series, or our frequency is smaller than one of the calendars,
                // the calendar date ranges which represent higher frequency observations adequately, and do not need this adjustment.

                if (calendar.Frequency != SeriesCalendarFrequency.Weekly || Frequency >= calendar.Frequency)
                {
                    return 0;
                }

                // Three days moves the end into the next week's span, the same shift
                // GetRangeOfOtherSeries uses for weekly sources.
                return 3; // two adjacent days, at the end of the week, and one at the beginning of the week makes for a continious daterange - set both of those days into the mix!
            }

            // find the start date
            var startDate = calendar.GetTimeFromIndex(calendar.StartIndex);
            // The start snaps back to the start of this calendar's period that contains the source
            // start.
            var tempStart = GetStartOfPeriod(startDate);
            // Without cover, a period that begins before the source starts is only partly covered,
            // so the next period is used.
            if (!rangeShouldCover && calendar.FindNextUsedDate(tempStart) != startDate)
            {
                // the start of the period is before the start of the condition of time, use the next period
                tempStart = FindNextUsedDate(GetTimeFromIndex(GetIndexFromTime(tempStart) + 1));
            }

            // find the end date
            var endDate = calendar.GetTimeFromIndex(calendar.StartIndex + calendar.Count);
            if (!rangeShouldCover)
            {
                // we want a range that is covered entirely by this frequency so we check the end of the range and if it is not the end of the period then try taking it off one.
                var tempDateTime = endDate.AddDays(WeeklyAdjustment() - 1);
                var endTempDateTime = GetEndOfPeriod(tempDateTime);
                // If the shifted end reaches the end of its period, that period is complete and
                // the range ends right after it. Otherwise the range ends at the start of the
                // partial period, which drops it.
                endDate = endTempDateTime <= tempDateTime ? FindNextUsedDate(endTempDateTime.AddDays(1)) : GetStartOfPeriod(tempDateTime);
            }
            else if (endDate != GetStartOfPeriod(endDate))
            {
                // we want a range that covers the new one and this one ends partway through making this end date not quite good enough so find the next one.
                endDate = FindNextUsedDate(GetEndOfPeriod(endDate).AddDays(1));
            }

            return new DateRange(tempStart, endDate);
        }

        /// <summary>
        /// Builds the skip list of the merged calendar by walking every observation from the real
        /// start. An observation is removed if it falls in an explicit skip range. Otherwise it is
        /// removed according to mergeMode, judged across the non-ordinal calendars that cover its
        /// date.
        /// </summary>
        private void MergeSkipped(List<SeriesCalendar> calendars, SeriesCalendarMergeMode mergeMode, List<DateRange> skipDateRanges)
        {
            var skipCount = skipDateRanges?.Count ?? 0;
            var calendarCount = calendars.Count;
            var skipTimes = false;
            var skipRanges = new List<DateRange>();

            for (var i = 0; i < calendarCount; i++)
            {
                var calendar = calendars[i];

                if (calendar.Frequency != SeriesCalendarFrequency.Ordinal)
                {
                    if (calendar.m_sparseIndex.SkipCount > 0)
                    {
                        skipTimes = true;
                    }

                    // calculate the range
                    var calStart = calendar.GetTimeFromIndex(calendar.StartIndex);
                    var calEnd = calendar.GetTimeFromIndex(calendar.StartIndex + calendar.Count);
                    skipRanges.Add(new DateRange(calStart, calEnd));
                }
            }

            // If no source calendar has skips and no explicit ranges were given, the merged
            // calendar has no skips. The sparse start set in SetupRanges then stays valid as it
            // is.
            if (!skipTimes && skipCount == 0)
            {
                return;
            }

            var removedCount = 0;
            var sequenceCount = 0;

            var genesisIndex = m_startIndexReal;
            var dateTime1 = GetTimeFromGenesis(genesisIndex);

            for (var index = 0; index < Count; index++)
            {
                var dateTime0 = dateTime1;
                // dateTime1 is the start of the next observation, so [dateTime0, dateTime1) spans
                // the whole current period. Lower-frequency checks use that span.
                dateTime1 = GetTimeFromGenesis(genesisIndex + 1);

                var skip = false;

                // check skip ranges
                for (var skipIndex = 0; skipIndex < skipCount; skipIndex++)
                {
                    if (skipDateRanges[skipIndex].Contains(dateTime0))
                    {
                        skip = true;
                        break;
                    }
                }

                if (!skip)
                {
                    var skipRangeStart = 0;

                    // we have the date so we have to look for every time it is missing
                    var skipCountInner = 0;
                    var existsCount = 0;

                    for (var i = 0; i < calendarCount; i++)
                    {
                        var calendar = calendars[i];

                        if (calendar.Frequency != SeriesCalendarFrequency.Ordinal)
                        {
                            // save the range
                            var skipRange = skipRanges[skipRangeStart];
                            // skipRangeStart advances only for non-ordinal calendars. This keeps
                            // it aligned with skipRanges, which skipped ordinal calendars when it
                            // was built.
                            skipRangeStart++;

                            // narrow down the ones we need to check
                            if (dateTime0 >= skipRange.Start && dateTime0 < skipRange.End)
                            {
                                existsCount++;

                                Boolean skipTime;

                                // Frequencies compare by enum order; a lower value here means a
                                // coarser period than the source calendar. A coarse period is
                                // skipped only when the finer calendar has no observation anywhere
                                // inside it.
                                if (Frequency < calendar.Frequency)
                                {
                                    // if our frequency is lower than the calendar it is merged with then skip when it has no observation in the period
                                    skipTime = calendar.GetIndexInTimeSpan(dateTime0, dateTime1, true, out _) == false;
                                }
                                else
                                {
                                    // if our time period is more precise than the calendar we are merging with then just match the exact skip
                                    skipTime = calendar.IsTimeSkipped(dateTime0);
                                }

                                if (skipTime)
                                {
                                    skipCountInner++;

                                    if (mergeMode == SeriesCalendarMergeMode.AvailableInAll)
                                    {
                                        // remove if there a skip in any range
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // look at the values to decide whether to remove
                    skip = (mergeMode == SeriesCalendarMergeMode.AvailableInAll && skipCountInner > 0)
                           || (mergeMode == SeriesCalendarMergeMode.AvailableInAny && skipCountInner == existsCount && existsCount > 0);
                }

                if (skip)
                {
                    removedCount++;

                    // sequential skips
                    sequenceCount++;
                }
                else if (sequenceCount != 0)
                {
                    // The first argument is the real index just past the skipped run and the
                    // second is the run length. For example, skips at real 10 and 11 are appended
                    // as (12, 2) when index 12 is reached. ProcessSkipDates uses the same
                    // convention.
                    m_sparseIndex.AppendSkippedRealItems(genesisIndex, sequenceCount);
                    sequenceCount = 0;
                }

                genesisIndex++;
            }

            if (sequenceCount != 0)
            {
                // This flushes a run of skips that reaches the last observation. No unskipped
                // observation follows to trigger the append inside the loop.
                m_sparseIndex.AppendSkippedRealItems(genesisIndex, sequenceCount);
            }

            // reduce the count
            Count -= removedCount;

            // correct the start
            if (Count > 0 && removedCount > 0)
            {
                var realStart = m_startIndexReal;

                // Skips at the head of the range push the start forward to the first real item
                // that is kept. This keeps StartDate on an observation that exists.
                while (m_sparseIndex.IsRealItemSkipped(realStart))
                {
                    realStart++;
                }

                if (m_startIndexReal != realStart)
                {
                    m_startIndexReal = realStart;
                    StartDate = GetTimeFromGenesis(m_startIndexReal);
                }
            }

            // evaluate the sparse start
            m_startIndexSparse = m_sparseIndex.GetSparseFromReal(m_startIndexReal);
        }

        private DateTime FindNextUsedDate(DateTime time)
        {
            // With skips in place, the containing observation is found through the index. If it
            // starts before time, the next one is used.
            if (m_sparseIndex.SkipCount > 0)
            {
                var timeIndex = GetIndexFromTime(time);
                if (GetTimeFromIndex(timeIndex) < time)
                {
                    return GetTimeFromIndex(timeIndex + 1);
                }
            }
            else if (Frequency == SeriesCalendarFrequency.Daily)
            {
                // With no skips, a daily calendar only needs to step past days outside the mask.
                // Other frequencies return the date unchanged.
                while (!IsValidDay(time))
                {
                    time = time.AddDays(1);
                }
            }

            return time;
        }

        /// <summary>
        /// Collapses the ordered skip dates into runs of consecutive real items and appends each
        /// run to the sparse index. The dates must be ascending without duplicates, or an exception
        /// is thrown. For a daily calendar, non-working days are ignored because the day mask
        /// already excludes them.
        /// </summary>
        private void ProcessSkipDates(IEnumerable<DateTime> skipDates)
        {
            // find sequential skip ranges
            var sequenceStart = 0;
            var sequenceLength = 0;

            foreach (var skipDate in skipDates)
            {
                if (Frequency == SeriesCalendarFrequency.Daily && !IsValidDay(skipDate))
                {
                    continue;
                }

                // find the index
                var dateIndex = GetItemFromGenesis(skipDate);

                // init range
                if (sequenceLength == 0)
                {
                    sequenceLength = 1;
                    sequenceStart = dateIndex;
                    continue;
                }

                // detect if the new item is outside the accepted range
                if (dateIndex < sequenceStart + sequenceLength)
                {
                    throw new ArgumentOutOfRangeException(nameof(skipDates), skipDate, "Dates must be in order");
                }

                // continue a sequence
                if (dateIndex == sequenceStart + sequenceLength)
                {
                    sequenceLength++;
                }
                else
                {
                    // add current sequence
                    m_sparseIndex.AppendSkippedRealItems(sequenceStart + sequenceLength, sequenceLength);
                    sequenceLength = 1;
                    sequenceStart = dateIndex;
                }
            }

            // add left over sequence
            if (sequenceLength > 0)
            {
                m_sparseIndex.AppendSkippedRealItems(sequenceStart + sequenceLength, sequenceLength);
            }
        }

        private void SetupRanges(List<(SeriesCalendar Calendar, Boolean AllowExtrapolation)> calendarData)
        {
            if (Frequency == SeriesCalendarFrequency.Ordinal)
            {
                // The way StartIndex/Count works for the SeriesCalendar is a bit odd, but intentional. Since
                // the StartIndex of a regular SeriesCalendar represents a date, and the ordinal number should
                // continue from is, the start date is allowed to move. However, for ordinal series, StartIndex
                // is start ordinal position, no such thing as start date exists.

                if (calendarData.None())
                {
                    throw new ArgumentException("There must be one or more calendars", nameof(calendarData));
                }

                // Ordinal merge takes the union of index ranges: the lowest StartIndex and the
                // highest StartIndex + Count. For example, calendars (5, 10) and (12, 8) give
                // StartIndex 5 and Count 15, covering the gap between them as well.
                var (start, end) = calendarData
                    .Select(d => d.Calendar)
                    .Aggregate(
                        (Start: Int32.MaxValue, End: Int32.MinValue), 
                        (v, calendar) => (Math.Min(calendar.StartIndex, v.Start), Math.Max(calendar.StartIndex + calendar.Count, v.End)));
                    
                StartIndex = start;
                Count = end - start;
            }
            else
            {
                var calendars = calendarData.Where(c => c.Calendar.Frequency != SeriesCalendarFrequency.Ordinal).ToList();

                if (calendars.None())
                {
                    throw new ArgumentException("There must be one or more calendars that are not ordinal", nameof(calendarData));
                }

                // The first non-ordinal calendar seeds the start. Its date is only a reference
                // point, because the widest range below can move the start earlier or later.
                var firstStartDate = calendars.First().Calendar.StartDate;

                StartIndex = 0;
                // This runs during construction before skips exist, so FindNextUsedDate only
                // applies the day mask here.
                m_startIndexReal = GetItemFromGenesis(FindNextUsedDate(firstStartDate));
                StartDate = GetTimeFromGenesis(m_startIndexReal);
                // No skips have been added yet, so the sparse and real positions of the start are
                // equal. MergeSkipped recomputes the sparse start later, once skips exist.
                m_startIndexSparse = m_startIndexReal;

                // Add each calendar in this frequency and use the widest range.
                var range = calendars.Select(c => GetRangeInThisFrequency(c.Calendar, c.AllowExtrapolation))
                    .Aggregate(new DateRange(DateTime.MaxValue, DateTime.MinValue), (current, next) => new DateRange(Compare.Min(current.Start, next.Start), Compare.Max(current.End, next.End)));

                // If we need to adjust for the beginning, we need to extend the observation range by the difference.
                // We need to extend Count by the difference in observations, which might not be just in single increments because of skip dates.

                var dateStartIndex = GetIndexFromTime(range.Start);
                var dateEndIndex = GetIndexFromTime(range.End);

                // The start only moves when the merged range does not begin at the seed date.
                // Adding the offset keeps the real start on the observation that holds
                // range.Start.
                if (range.Start != firstStartDate)
                {
                    // start requires change as such
                    m_startIndexReal += dateStartIndex;
                    StartDate = GetTimeFromGenesis(m_startIndexReal);

                    // evaluate the sparse start
                    m_startIndexSparse = m_startIndexReal;
                }

                // The end date is implied
                Count = dateEndIndex - dateStartIndex;
            }
        }

        /// <summary>
        /// Gets the start of the range containing this time for this frequency.
        /// </summary>
        /// <param name="time">The start point.</param>
        private DateTime GetStartOfPeriod(DateTime time)
        {
            var index = GetIndexFromTime(time);
            return GetTimeFromIndex(index);
        }

        /// <summary>
        /// Gets the end of the range containing this time for this frequency.
        /// </summary>
        /// <param name="time">The start poitn.</param>
        private DateTime GetEndOfPeriod(DateTime time)
        {
            var endTime = GetTimeFromIndex(GetIndexFromTime(time) + 1).AddDays(-1);

            if (Frequency == SeriesCalendarFrequency.Daily)
            {
                // The last day of a daily period must be a working day, so days are walked back
                // through the mask.
                while (!IsValidDay(endTime))
                {
                    endTime = endTime.AddDays(-1);    // take days off until we are at the end of the range
                }

                if (m_sparseIndex.SkipCount > 0)
                {
                    var index = GetIndexFromTime(endTime);
                    return GetTimeFromIndex(index);
                }
            }

            return endTime;
        }

        private Boolean IsValidDay(DateTime day)
        {
            // This assumes bit n of Weekdays stands for DayOfWeek n, with Sunday as bit 0.
            var dayOfWeek = (Weekdays)(1 << (Int32)day.DayOfWeek);
            return ((DayMask & dayOfWeek) != 0);
        }

        private System.Lazy<Tuple<Int32, Int32>> GetMinMax()
        {
            if (Frequency != SeriesCalendarFrequency.Ordinal)
            {
                // Bounds are one inside the indices of the extreme dates. For example, reading the
                // next or previous period's time at the edge would then stay within DateTime.
                return new System.Lazy<Tuple<Int32, Int32>>(() => Tuple.Create(GetIndexFromTime(DateTime.MinValue) + 1, GetIndexFromTime(DateTime.MaxValue) - 1));
            }
            else
            {
                // Ordinal series have no dates, so fixed wide bounds of ±1,000,000,000 are used.
                return new System.Lazy<Tuple<Int32, Int32>>(() => Tuple.Create(-1000000000, +1000000000));
            }
        }

        private static (Int32 Year, Int32 Ordinal) GetOrdinalWeek(DateTime date)
        {
            DateTime start;
            DateTime firstWeek;

            while (true)
            {
                start = new DateTime(date.Year, 1, 1);
                firstWeek = start.DayOfWeek == DayOfWeek.Monday ? start : start.AddDays(7 - start.GetDayNumber());

                // If the date is before Monday, then the start of the week is on a different year
                if (date >= firstWeek)
                {
                    // Found the current year
                    break;
                }

                // Dates before the first Monday belong to the last week of the previous year, so
                // the search moves to 31 December of that year and repeats.
                date = new DateTime(date.Year - 1, 12, 31);
            }

            // For example, if the first Monday is 4 January, then 18 January gives (14 / 7) =
            // ordinal 2.
            return (date.Year, (date - firstWeek).Days / 7);
        }
    }
}
