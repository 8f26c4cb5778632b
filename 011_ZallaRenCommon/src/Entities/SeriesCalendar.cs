namespace ZallaRen.Common.Entities
{
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Xml.Linq;

    using ZallaRen.Common.Extensions;

    [DebuggerDisplay("{DebuggerDisplay}")]
    public sealed class SeriesCalendar : GenesisCalendar
    {
        public const int MaxNumberOfObservations = 479996;

        // Approximate number of days for each frequency
        private static readonly double[] Days =
        {
            1,		    	// Ordinal
            8765.76,    	// Annual
            4382.88,    	// SemiAnnual
            2921.92,    	// QuadMonthly
            2191.44,    	// Quarterly
            1460.96,    	// BiMonthly
            730.48,     	// Monthly
            168, 		    // Weekly
            24 		        // Daily
        };

        private readonly Lazy<Tuple<int, int>> m_minMaxIndex;
        private readonly SparseIndex m_sparseIndex = new();
        private int m_startIndexReal;
        private int m_startIndexSparse;

        public SeriesCalendar(SeriesCalendarFrequency frequency, Weekdays dayMask, DateTime startDate, int startIndex, int count, System.Collections.Generic.IEnumerable<DateTime>? skipDates = null)
        {
            if (frequency == SeriesCalendarFrequency.Ordinal && skipDates != null && skipDates.Any())
            {
                throw new ArgumentException("Skip dates cannot be specified with Ordinal series", nameof(skipDates));
            }

            if (count < 0 || count > MaxNumberOfObservations)
            {
                throw new ArgumentOutOfRangeException(nameof(count), count, "The number of observations must be >= 0 and < 120000");
            }

            this.InitGenesis(frequency, dayMask);
            this.m_minMaxIndex = this.GetMinMax();
            this.Count = count;
            this.StartDate = this.FindNextUsedDate(startDate);
            this.StartIndex = startIndex;

            if (frequency == SeriesCalendarFrequency.Ordinal)
            {
                this.m_startIndexSparse = this.StartIndex;
            }
            else
            {
                // The real start index is taken from the adjusted StartDate, and skip dates must be
                // processed before the sparse start is derived from it.
                this.m_startIndexReal = this.GetItemFromGenesis(this.StartDate);
                if (skipDates != null)
                {
                    this.ProcessSkipDates(skipDates);
                }

                // The forward lookup is used so that a start date falling on a skipped period
                // resolves to the next used position.
                this.m_startIndexSparse = this.m_sparseIndex.GetSparseFromRealForward(this.m_startIndexReal);
            }
        }

        public SeriesCalendar(int startIndex, int count)
        {
            this.InitGenesis(SeriesCalendarFrequency.Ordinal, Weekdays.FullWeek);
            this.m_minMaxIndex = this.GetMinMax();
            this.StartIndex = startIndex;
            this.m_startIndexReal = startIndex;
            this.m_startIndexSparse = startIndex;
            this.Count = count;
        }

        public SeriesCalendar(SeriesCalendarFrequency frequency, Weekdays dayMask, SeriesCalendarMergeMode mergeMode, System.Collections.Generic.IEnumerable<SeriesCalendar> calendars, System.Collections.Generic.IEnumerable<DataRange<DateTime>>? skipDateRanges = null)
            : this(frequency, dayMask, mergeMode, calendars.Select(c => (c, false)), skipDateRanges)
        {
        }

        public SeriesCalendar(SeriesCalendarFrequency frequency, Weekdays dayMask, SeriesCalendarMergeMode mergeMode, System.Collections.Generic.IEnumerable<(SeriesCalendar Calendar, bool IsWeekendOnly)> calendars, System.Collections.Generic.IEnumerable<DataRange<DateTime>>? skipDateRanges = null)
        {
            var skipDateRangesList = skipDateRanges as System.Collections.Generic.List<DataRange<DateTime>> ?? skipDateRanges?.ToList();
            if (frequency == SeriesCalendarFrequency.Ordinal && skipDateRangesList is { Count: > 0 })
            {
                throw new ArgumentException("Skip dates cannot be specified with Ordinal series", nameof(skipDateRanges));
            }

            if (calendars == null)
            {
                throw new ArgumentNullException(nameof(calendars), "The list of calendars must not be null");
            }

            var calendarData = calendars as System.Collections.Generic.List<(SeriesCalendar, bool)> ?? calendars.ToList();
            var calendarList = calendarData.Select(d => d.Item1).ToList();

            // If no explicit frequency requested, the requested frequency is daily and the merge mode is not none, determine the weekdays from
            // the weekdays of all daily series involved in the merge.
            if (frequency == SeriesCalendarFrequency.Daily && mergeMode != SeriesCalendarMergeMode.None)
            {
                // A result of Weekdays.None (no daily calendars, or an empty intersection) leaves
                // the requested mask unchanged.
                Weekdays dayCount = MergeDayMasks(mergeMode, calendarList);
                if (dayCount != Weekdays.None)
                {
                    dayMask = dayCount;
                }
            }

            this.InitGenesis(frequency, dayMask);
            this.m_minMaxIndex = this.GetMinMax();
            this.SetupRanges(calendarData);

            // Only the range is set up here; without a merge mode no skips are combined.
            if (this.Frequency == SeriesCalendarFrequency.Ordinal || mergeMode == SeriesCalendarMergeMode.None)
            {
                return;
            }

            this.MergeSkipped(calendarList, mergeMode, skipDateRangesList);
        }

        public SeriesCalendar(SeriesCalendar calendar, int adjustStart, int adjustEnd)
            : base(calendar)
        {
            this.m_minMaxIndex = this.GetMinMax();
            this.m_sparseIndex = calendar.m_sparseIndex;
            this.AdjustCalendar(calendar, adjustStart, adjustEnd);
        }

        public SeriesCalendar(SeriesCalendar calendar, System.Collections.Generic.IEnumerable<(int Item1, int Item2)> ranges)
            : base(calendar)
        {
            var minStart = int.MaxValue;
            var maxEnd = int.MinValue;
            foreach (var (index, count) in ranges)
            {
                if (count < 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(ranges), "Count must be >= 0");
                }

                minStart = Math.Min(index, minStart);
                maxEnd = Math.Max(maxEnd, index + count);
            }

            // Reaching this with minStart still at int.MaxValue means the sequence had no items.
            if (minStart == int.MaxValue)
            {
                throw new ArgumentException("The list of ranges must contain at least one item", nameof(ranges));
            }

            this.m_minMaxIndex = this.GetMinMax();
            this.m_sparseIndex = calendar.m_sparseIndex;
            // The ranges are converted into start and end offsets from the source calendar's own
            // range.
            this.AdjustCalendar(calendar, minStart - calendar.StartIndex, maxEnd - calendar.StartIndex - calendar.Count);
        }

        private void AdjustCalendar(SeriesCalendar calendar, int adjustStart, int adjustEnd)
        {
            // The new count is the old one widened by the end adjustment and narrowed by the start
            // adjustment, and never below zero.
            this.Count = calendar.Count + adjustEnd - adjustStart;
            if (this.Count < 0)
            {
                this.Count = 0;
            }

            if (adjustStart == 0)
            {
                this.StartDate = calendar.StartDate;
                this.StartIndex = calendar.StartIndex;
                this.m_startIndexReal = calendar.m_startIndexReal;
                this.m_startIndexSparse = calendar.m_startIndexSparse;
            }
            else
            {
                this.StartIndex = calendar.StartIndex + adjustStart;
                if (this.Frequency == SeriesCalendarFrequency.Ordinal)
                {
                    this.m_startIndexSparse = this.StartIndex;
                }
                else
                {
                    this.StartDate = calendar.GetTimeFromIndex(this.StartIndex);
                    this.m_startIndexReal = this.GetItemFromGenesis(this.StartDate);
                    this.m_startIndexSparse = this.m_sparseIndex.GetSparseFromReal(this.m_startIndexReal);
                }
            }

            if (this.Frequency != SeriesCalendarFrequency.Ordinal)
            {
                // Only called for its side effect: it throws if the new end index cannot be mapped
                // to a date.
                this.GetTimeFromIndex(this.StartIndex + this.Count);
            }
        }

        public DateTime StartDate { get; private set; }

        public int StartIndex { get; private set; }

        public int Count { get; private set; }

        public bool IsWeekly() => this.Frequency == SeriesCalendarFrequency.Weekly;

        public int GetIndexFromTime(DateTime time)
        {
            if (this.Frequency == SeriesCalendarFrequency.Ordinal)
            {
                throw new InvalidOperationException("There are no dates for ordinal series");
            }

            // Inverse of GetTimeFromIndex: real genesis item to sparse position, then rebased so
            // StartIndex lines up with the first used period.
            return this.m_sparseIndex.GetSparseFromReal(this.GetItemFromGenesis(time)) - this.m_startIndexSparse + this.StartIndex;
        }

        public DateTime GetTimeFromIndex(int index)
        {
            if (this.Frequency == SeriesCalendarFrequency.Ordinal)
            {
                throw new InvalidOperationException("There are no dates for ordinal series");
            }

            // The index is shifted into sparse space relative to the start, then mapped back to a
            // real genesis item, so skipped periods are stepped over rather than counted.
            var realIndex = this.m_sparseIndex.GetRealFromSparse((index + this.m_startIndexSparse) - this.StartIndex);
            return this.GetTimeFromGenesis(realIndex);
        }

        public DateTime GetTimeFromIndexWeeklyAsThursday(int index)
        {
            if (this.IsWeekly())
            {
                return this.GetTimeFromIndex(index).ToThursday();
            }

            return this.GetTimeFromIndex(index);
        }

        public DateTime GetEndTimeFromIndex(int index)
        {
            if (this.Frequency == SeriesCalendarFrequency.Daily)
            {
                return this.GetTimeFromIndex(index);
            }

            if (this.Frequency == SeriesCalendarFrequency.Ordinal)
            {
                throw new InvalidOperationException("There are no dates for ordinal series");
            }

            var realIndex = this.m_sparseIndex.GetRealFromSparse((index + this.m_startIndexSparse) - this.StartIndex);
            return this.GetTimeFromGenesis(realIndex + 1).AddDays(-1);
        }

        public DateTime GetNextDateFromIndex(int index)
        {
            if (this.Frequency == SeriesCalendarFrequency.Daily)
            {
                return this.GetTimeFromIndex(index).AddDays(1);
            }

            if (this.Frequency == SeriesCalendarFrequency.Ordinal)
            {
                throw new InvalidOperationException("There are no dates for ordinal series");
            }

            var realIndex = this.m_sparseIndex.GetRealFromSparse((index + this.m_startIndexSparse) - this.StartIndex);
            return this.GetTimeFromGenesis(realIndex + 1);
        }

        public bool IsIndexValid(int index)
        {
            if (this.Frequency == SeriesCalendarFrequency.Ordinal)
            {
                return true;
            }

            var (item1, item2) = this.m_minMaxIndex.Value;
            return index >= item1 && index <= item2;
        }

        public System.Tuple<int, int> ValidIndexRange => this.m_minMaxIndex.Value;

        /// <summary>
        /// Counts in the days of this calendar's day mask.
        /// </summary>
        public double GetObservationCountInOtherFrequency(SeriesCalendarFrequency otherFrequency) => this.GetObservationCountInOtherFrequency(otherFrequency, this.DayMask);

        public double GetObservationCountInOtherFrequency(SeriesCalendarFrequency otherFrequency, Weekdays dayMask)
        {
            if (otherFrequency == SeriesCalendarFrequency.Ordinal || otherFrequency > SeriesCalendarFrequency.Daily)
            {
                throw new ArgumentOutOfRangeException(nameof(otherFrequency), otherFrequency.ToString());
            }

            // The Days table is indexed by the enum value, so its order must match
            // SeriesCalendarFrequency from Ordinal to Daily.
            var otherDays = Days[(int)otherFrequency];
            if (otherFrequency >= SeriesCalendarFrequency.Daily)
            {
                int dayCount = CountDaysInDayMask(dayMask);
                if (dayCount == 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(dayMask), dayMask, "At least one day must be specified");
                }

                // A daily period is scaled by 7 / active days; with a five-day mask, 24 × 7 / 5 =
                // 33.6.
                otherDays *= 7d / dayCount;
            }

            var days = Days[(int)this.Frequency];
            if (this.Frequency >= SeriesCalendarFrequency.Daily)
            {
                days *= 7d / this.DaysInWeek;
            }

            // This is a ratio of period lengths, e.g. Monthly against Quarterly gives 2191.44 /
            // 730.48 = 3.
            return otherDays / days;
        }

        public (int Start, int Count) GetRangeOfOtherSeries(SeriesCalendar otherCalendar, int startIndex, int count, bool rangeShouldCover)
        {
            ArgumentNullExceptionEx.ThrowIfNull(otherCalendar, nameof(otherCalendar));

            // Ordinal, make it easy for us
            if (this.Frequency == SeriesCalendarFrequency.Ordinal || otherCalendar.Frequency == SeriesCalendarFrequency.Ordinal)
            {
                return (startIndex, count);
            }

            // With equal non-daily frequencies and no skips on either side, positions map one to
            // one, so only the start needs converting.
            if (this.Frequency == otherCalendar.Frequency && this.Frequency != SeriesCalendarFrequency.Daily && !this.IsAnyTimeSkipped && !otherCalendar.IsAnyTimeSkipped)
            {
                return (this.GetIndexFromTime(otherCalendar.GetTimeFromIndex(startIndex)), count);
            }

            var seriesStart = this.FindNextUsedDate(otherCalendar.GetTimeFromIndex(startIndex));
            var seriesEnd = otherCalendar.GetTimeFromIndex(startIndex + count);

            // Adds three days to both ends so a weekly date lines up with the periods of a coarser
            // calendar.
            if (otherCalendar.Frequency == SeriesCalendarFrequency.Weekly && this.Frequency < otherCalendar.Frequency)
            {
                // Weekly get dated with Friday, and non weeklies get dated with the start of the week (Monday) for weekly series or the exact day for daily.
                seriesStart = seriesStart.AddDays(3);
                seriesEnd = seriesEnd.AddDays(3);
            }

            var start = this.GetIndexFromTime(seriesStart);
            var end = this.GetIndexFromTime(seriesEnd);

            // The exclusive end moves up by one when the period at end starts before the real end,
            // so the partly covered last period is included.
            if ((rangeShouldCover || this.Frequency >= otherCalendar.Frequency) && this.GetTimeFromIndex(end) < seriesEnd)
            {
                end++;
            }

            if (!rangeShouldCover)
            {
                var minDate = otherCalendar.FindNextUsedDate(this.GetTimeFromIndex(start));
                if (otherCalendar.Frequency == SeriesCalendarFrequency.Weekly && this.Frequency < otherCalendar.Frequency)
                {
                    minDate = minDate.AddDays(6);
                }

                // Without coverage, a first period that starts before the source range is partial
                // and is dropped.
                if (minDate < seriesStart)
                {
                    start++;
                }
            }

            // Count is clamped at zero because the start and end adjustments can cross.
            return (start, Math.Max(0, end - start));
        }

        public bool GetIndexInTimeSpan(DateTime start, DateTime end, bool findFirst, out int index)
        {
            if (start > end)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "The end date must be after the start date ({0} > {1})", start, end));
            }

            // Search for the first index within the time range... return false if we go outside the time range
            if (findFirst)
            {
                index = this.GetIndexFromTime(start);

                // These loops end only when a date passes the bound; the result is false when the
                // found index lies outside [start, end).
                for (; ;)
                {
                    var found = this.GetTimeFromIndex(index);
                    if (found >= start)
                    {
                        return found < end;
                    }

                    index++;
                }
            }
            else
            {
                // Search for the last index within the time range... return false if we go outside the time range
                index = this.GetIndexFromTime(end);

                for (; ;)
                {
                    var found = this.GetTimeFromIndex(index);
                    if (found < end)
                    {
                        return found >= start;
                    }

                    index--;
                }
            }
        }

        public bool IsTimeSkipped(DateTime time)
        {
            if (this.Frequency == SeriesCalendarFrequency.Ordinal)
            {
                throw new InvalidOperationException("There are no dates for ordinal series");
            }

            if (this.Frequency == SeriesCalendarFrequency.Daily && !this.IsValidDay(time))
            {
                return true;
            }

            return this.m_sparseIndex.IsRealItemSkipped(this.GetItemFromGenesis(time));
        }

        public bool IsAnyTimeSkipped => this.m_sparseIndex.SkipCount > 0;

        public bool AreThereSkippedTimeBefore(int index)
        {
            // Work out the nearest used index
            int newIndex = index + this.m_startIndexSparse - this.StartIndex;

            // If no periods are skipped, the sparse and real positions are equal; any difference
            // means a gap lies before this index.
            return this.m_sparseIndex.GetRealFromSparse(newIndex) != newIndex;
        }

        public bool AreThereSkippedTimeBetween(int index1, int index2)
        {
            if (index1 >= index2)
            {
                throw new ArgumentOutOfRangeException(nameof(index1), "Item1 should be less than item2");
            }

            // Work out the nearest used index
            int newIndex1 = index1 + this.m_startIndexSparse - this.StartIndex;
            int newIndex2 = index2 + this.m_startIndexSparse - this.StartIndex;

            // A gap between the indices makes the real distance larger than the sparse distance.
            return this.m_sparseIndex.GetRealFromSparse(newIndex2) - this.m_sparseIndex.GetRealFromSparse(newIndex1) != newIndex2 - newIndex1;
        }

        /// <summary>
        /// Does not include index2.
        /// </summary>
        public System.Collections.Generic.IEnumerable<int> GetSkippedGenesisIndicesBetween(int index1, int index2)
        {
            int newIndex1 = index1 + this.m_startIndexSparse - this.StartIndex;
            int newIndex2 = index2 + this.m_startIndexSparse - this.StartIndex;

            return this.m_sparseIndex.GetSkippedItemsBetween(newIndex1, newIndex2);
        }

        /// <summary>
        /// Get the array of all skip dates.
        /// </summary>
        public System.Collections.Generic.IEnumerable<DateTime> GetSkippedDates()
        {
            var items = this.m_sparseIndex.GetSkippedItems();
            return items.Select(this.GetTimeFromGenesis);
        }

        public static void GetOrdinalWithinYear(DateTime dateTime, SeriesCalendarFrequency frequency, out int year, out int ordinal)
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

        public static DateTime GetDateFromOrdinalWithinYear(SeriesCalendarFrequency frequency, int year, int ordinal)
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

                    var start = new DateTime(year, 1, 1);
                    // Weeks start on the first Monday of the year, the same rule GetOrdinalWeek
                    // uses.
                    var adjustedStart = start.DayOfWeek != DayOfWeek.Monday ? start.AddDays(7 - start.GetDayNumber()) : start;
                    return adjustedStart.AddDays(ordinal * 7);

                case SeriesCalendarFrequency.Daily:
                    ArgumentOutOfRangeExceptionEx.ThrowIfGreaterThan(ordinal, 365, nameof(ordinal));
                    // Ordinal 365 is accepted; in a non-leap year it gives 1 January of the next
                    // year.
                    return new DateTime(year, 1, 1) + new TimeSpan(ordinal, 0, 0, 0);

                default:
                    throw new ArgumentOutOfRangeException(nameof(frequency), frequency, "Invalid frequency for this function");
            }
        }

        /// <summary>
        /// Serialize a calendar to XML by using all the skip dates.
        /// </summary>
        public XElement SaveToXml()
        {
            XNamespace xmlSchemaNamespace = "http://schemas.example/2010/seriescalendar";
            var result = new XElement(xmlSchemaNamespace + "SeriesCalendar", new XAttribute(XNamespace.Xmlns + "cal", xmlSchemaNamespace),
                                 new XAttribute(
                                     xmlSchemaNamespace + "StartDate",
                                     this.StartDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)),
                                 new XAttribute(
                                     xmlSchemaNamespace + "Count",
                                     this.Count),
                                 new XAttribute(
                                     xmlSchemaNamespace + "StartIndex",
                                     this.StartIndex),
                                 new XAttribute(
                                     xmlSchemaNamespace + "Frequency",
                                     this.Frequency));
            result.Add(new XAttribute(
                                  xmlSchemaNamespace + "DayMask",
                                  this.DayMask));

            // Only explicit skips are written; days excluded by the day mask are rebuilt from
            // DayMask when the calendar is loaded.
            foreach (int skipItem in this.m_sparseIndex.GetSkippedItems())
            {
                var date = this.GetTimeFromGenesis(skipItem);
                result.Add(new XElement(xmlSchemaNamespace + "SkipDate", date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)));
            }

            return result;
        }

        /// <summary>
        /// Deserialize a calendar from XML.
        /// </summary>
        public static SeriesCalendar LoadFromXml(XElement element)
        {
            ArgumentNullExceptionEx.ThrowIfNull(element, nameof(element));

            if (element.Name.LocalName != "SeriesCalendar")
            {
                throw new ArgumentException("Cannot deserialize SeriesCalendar expected element SeriesCalendar found " + element.Name);
            }

            XNamespace xmlSchemaNamespace = "http://schemas.example/2010/seriescalendar";
            XAttribute? attribute;

            DateTime startDate;
            attribute = element.Attribute(xmlSchemaNamespace + "StartDate");
            if (!string.IsNullOrEmpty(attribute?.Value))
            {
                startDate = DateTime.Parse(attribute.Value, CultureInfo.InvariantCulture);
            }
            else
            {
                throw new ArgumentException("Cannot deserialize SeriesCalendar expected attribute StartDate not found");
            }

            int count;
            attribute = element.Attribute(xmlSchemaNamespace + "Count");
            if (!string.IsNullOrEmpty(attribute?.Value))
            {
                count = int.Parse(attribute.Value, CultureInfo.InvariantCulture);
            }
            else
            {
                throw new ArgumentException("Cannot deserialize SeriesCalendar expected attribute Count not found");
            }

            int startIndex;
            attribute = element.Attribute(xmlSchemaNamespace + "StartIndex");
            if (!string.IsNullOrEmpty(attribute?.Value))
            {
                startIndex = int.Parse(attribute.Value, CultureInfo.InvariantCulture);
            }
            else
            {
                throw new ArgumentException("Cannot deserialize SeriesCalendar expected attribute StartIndex not found");
            }

            SeriesCalendarFrequency frequency;
            attribute = element.Attribute(xmlSchemaNamespace + "Frequency");
            if (!string.IsNullOrEmpty(attribute?.Value))
            {
                frequency = EnumPoly.Parse<SeriesCalendarFrequency>(attribute.Value);
            }
            else
            {
                throw new ArgumentException("Cannot deserialize SeriesCalendar expected attribute Frequency not found");
            }

            Weekdays dayMask;
            attribute = element.Attribute(xmlSchemaNamespace + "DayMask");
            if (!string.IsNullOrEmpty(attribute?.Value))
            {
                dayMask = EnumPoly.Parse<Weekdays>(attribute.Value);
            }
            else
            {
                throw new ArgumentException("Cannot deserialize SeriesCalendar expected attribute DayMask not found");
            }

            // Skip dates are parsed lazily and must be in ascending order, which SaveToXml
            // produces by writing them in GetSkippedItems order.
            var skipDates = element.Elements(xmlSchemaNamespace + "SkipDate").Select(s => DateTime.Parse(s.Value, CultureInfo.InvariantCulture));
            return new SeriesCalendar(frequency, dayMask, startDate, startIndex, count, skipDates);
        }

        /// <summary>
        /// Get the local index as used in another calendar.
        /// </summary>
        public int GetIndexInOtherCalendar(SeriesCalendar otherCalendar, int index) => otherCalendar.GetIndexFromTime(this.GetTimeFromIndex(index));

        public static bool IsLengthWithinBounds(int seriesLength, SeriesCalendarFrequency frequency) => seriesLength <= MaxLengthForFrequency(frequency);

        public static int MaxLengthForFrequency(SeriesCalendarFrequency frequency) =>
            frequency switch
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

        private static Weekdays MergeDayMasks(SeriesCalendarMergeMode mergeMode, System.Collections.Generic.List<SeriesCalendar> calendars)
        {
            Weekdays? resultWeekdays = null;
            foreach (var calendar in calendars.Where(c => c.Frequency == SeriesCalendarFrequency.Daily))
            {
                if (resultWeekdays is null)
                {
                    resultWeekdays = calendar.DayMask;
                }
                else
                {
                    resultWeekdays = mergeMode == SeriesCalendarMergeMode.AvailableInAll ? resultWeekdays & calendar.DayMask : resultWeekdays | calendar.DayMask;
                }
            }

            return resultWeekdays.GetValueOrDefault();
        }

        /// <summary>
        /// Basically reads in the entire first calendar then starts merging in all the other calendars, before adjusting the
        /// start/count to effectively remove any items the merge mode has failed to match.
        /// </summary>
        private void MergeSkipped(System.Collections.Generic.List<SeriesCalendar> calendars, SeriesCalendarMergeMode mergeMode, System.Collections.Generic.List<DataRange<DateTime>>? skipDateRanges)
        {
            int skipDateRangeCount = skipDateRanges?.Count ?? 0;
            var calendarCount = calendars.Count;

            var anySkippedTimes = false;
            var calendarRanges = new System.Collections.Generic.List<DataRange<DateTime>>();

            int skippedCount;
            int removed;
            int t;

            for (t = 0; t < calendarCount; t++)
            {
                var calendar = calendars[t];
                if (calendar.Frequency != SeriesCalendarFrequency.Ordinal)
                {
                    if (calendar.m_sparseIndex.SkipCount > 0)
                    {
                        anySkippedTimes = true;
                    }

                    var start = calendar.GetTimeFromIndex(calendar.StartIndex);
                    var end = calendar.GetTimeFromIndex(calendar.StartIndex + calendar.Count);
                    calendarRanges.Add(new DataRange<DateTime>(start, end));
                }
            }

            // With no skipped periods in any source and no explicit skip ranges, the merged
            // calendar has no gaps and the loop is avoided.
            if (!anySkippedTimes && skipDateRangeCount == 0)
            {
                return;
            }

            skippedCount = 0;
            removed = 0;

            var startReal = this.m_startIndexReal;
            var nextPeriodStart = this.GetTimeFromGenesis(startReal);
            for (var i = 0; i < this.Count; i++)
            {
                var periodStart = nextPeriodStart;
                // The half-open span [periodStart, nextPeriodStart) is tested against finer
                // calendars.
                nextPeriodStart = this.GetTimeFromGenesis(startReal + 1);

                var skip = false;

                for (var pos = 0; pos < skipDateRangeCount; pos++)
                {
                    if (skipDateRanges![pos].Contains(periodStart))
                    {
                        skip = true;
                        break;
                    }
                }

                if (!skip)
                {
                    var calendarPos = 0;
                    int numSkipped;
                    int numApplicable;
                    numSkipped = numApplicable = 0;

                    for (var q = 0; q < calendarCount; q++)
                    {
                        var calendar = calendars[q];
                        if (calendar.Frequency != SeriesCalendarFrequency.Ordinal)
                        {
                            // calendarRanges holds only non-ordinal calendars, so calendarPos
                            // advances separately from q to stay aligned with them.
                            var range = calendarRanges[calendarPos];
                            calendarPos++;

                            // ReSharper disable once InvertIf
                            if (range.ContainsMaximumExclusive(periodStart))
                            {
                                numApplicable++;
                                if (this.Frequency < calendar.Frequency)
                                {
                                    // When this calendar is coarser than the other one, the period
                                    // is kept if the other calendar has at least one observation
                                    // between its start and the start of the next period.
                                    if (!calendar.GetIndexInTimeSpan(periodStart, nextPeriodStart, true, out _))
                                    {
                                        numSkipped++;
                                        if (mergeMode == SeriesCalendarMergeMode.AvailableInAll)
                                        {
                                            break;
                                        }

                                        continue;
                                    }
                                }
                                else if (calendar.IsTimeSkipped(periodStart))
                                {
                                    numSkipped++;
                                    if (mergeMode == SeriesCalendarMergeMode.AvailableInAll)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // AvailableInAll drops a period if any applicable calendar lacks it;
                    // AvailableInAny drops it only if every applicable calendar lacks it, and
                    // never if no calendar covers the date.
                    skip = (mergeMode == SeriesCalendarMergeMode.AvailableInAll && numSkipped != 0) || (mergeMode == SeriesCalendarMergeMode.AvailableInAny && numSkipped == numApplicable && numApplicable != 0);
                }

                if (skip)
                {
                    skippedCount++;
                    removed++;
                }
                else if (skippedCount != 0)
                {
                    // Runs are appended only once a kept period follows them, so startReal here is
                    // one past the last skipped item, matching the end-of-run convention used in
                    // ProcessSkipDates.
                    this.m_sparseIndex.AppendSkippedRealItems(startReal, skippedCount);
                    skippedCount = 0;
                }

                startReal++;
            }

            // Flushes a run of skipped periods that reaches the end of the calendar.
            if (skippedCount != 0)
            {
                this.m_sparseIndex.AppendSkippedRealItems(startReal, skippedCount);
            }

            this.Count -= removed;

            // Update the start dat/index if we may have been limited by missing date(s)
            if (this.Count > 0 && removed > 0)
            {
                var start = this.m_startIndexReal;
                while (this.m_sparseIndex.IsRealItemSkipped(start))
                {
                    start++;
                }

                if (this.m_startIndexReal != start)
                {
                    this.m_startIndexReal = start;
                    this.StartDate = this.GetTimeFromGenesis(this.m_startIndexReal);
                }
            }

            // The sparse start is recomputed even when the start did not move, because appended
            // skips change the real-to-sparse mapping.
            this.m_startIndexSparse = this.m_sparseIndex.GetSparseFromReal(this.m_startIndexReal);
        }

        private DateTime FindNextUsedDate(DateTime time)
        {
            if (this.m_sparseIndex.SkipCount > 0)
            {
                var index = this.GetIndexFromTime(time);
                if (this.GetTimeFromIndex(index) < time)
                {
                    return this.GetTimeFromIndex(index + 1);
                }
            }
            else if (this.Frequency == SeriesCalendarFrequency.Daily)
            {
                while (!this.IsValidDay(time))
                {
                    time = time.AddDays(1);
                }
            }

            return time;
        }

        /// <summary>
        /// Exclude any date that has its DayOfWeek not marked in the day mask.
        /// Note: The dates are expected to be in order and there should not be duplicate skip dates.
        /// </summary>
        private void ProcessSkipDates(System.Collections.Generic.IEnumerable<DateTime> skipDates)
        {
            int skipStart = 0, skipCount = 0;

            foreach (var date in skipDates)
            {
                // For daily series, dates already excluded by the day mask are ignored, since
                // those days are never part of the genesis sequence.
                if (this.Frequency != SeriesCalendarFrequency.Daily || this.IsValidDay(date))
                {
                    int skip = this.GetItemFromGenesis(date);
                    if (skipCount == 0)
                    {
                        skipCount = 1;
                        skipStart = skip;
                    }
                    else
                    {
                        // Input must be ascending with no duplicates; a repeated or earlier date
                        // lands inside the current run and throws.
                        if (skip < skipStart + skipCount)
                        {
                            throw new ArgumentOutOfRangeException(nameof(skipDates), date, "Dates must be in order");
                        }

                        if (skip == skipStart + skipCount)
                        {
                            skipCount++;
                        }
                        else
                        {
                            // A run is recorded by its end item (one past the last skipped item)
                            // and its length; for skips 10, 11, 12 this appends (13, 3).
                            this.m_sparseIndex.AppendSkippedRealItems(skipStart + skipCount, skipCount);
                            skipCount = 1;
                            skipStart = skip;
                        }
                    }
                }
            }

            if (skipCount > 0)
            {
                this.m_sparseIndex.AppendSkippedRealItems(skipStart + skipCount, skipCount);
            }
        }

        private void SetupRanges(System.Collections.Generic.List<(SeriesCalendar Calendar, bool IsWeekendOnly)> calendarData)
        {
            if (this.Frequency == SeriesCalendarFrequency.Ordinal)
            {
                if (calendarData.Count == 0)
                {
                    throw new ArgumentException("There must be one or more calendars", nameof(calendarData));
                }

                // Ordinal merges take the union of index ranges: smallest StartIndex to largest
                // StartIndex + Count.
                var (minIndex, maxIndex) = calendarData.Select(d => d.Item1).Aggregate((int.MaxValue, int.MinValue), (v, calendar) => (Math.Min(calendar.StartIndex, v.Item1), Math.Max(calendar.StartIndex + calendar.Count, v.Item2)));
                this.StartIndex = minIndex;
                this.Count = maxIndex - minIndex;
                return;
            }

            var calendarList = calendarData.Where(c => c.Item1.Frequency != SeriesCalendarFrequency.Ordinal).ToList();
            if (calendarList.Count == 0)
            {
                throw new ArgumentException("There must be one or more calendars that are not ordinal", nameof(calendarData));
            }

            var start = calendarList.First().Item1.StartDate;

            this.StartIndex = 0;
            // The sparse start equals the real start here because no skips have been added yet;
            // MergeSkipped adjusts it later.
            this.m_startIndexReal = this.GetItemFromGenesis(this.FindNextUsedDate(start));
            this.StartDate = this.GetTimeFromGenesis(this.m_startIndexReal);
            this.m_startIndexSparse = this.m_startIndexReal;

            var calendarDateRanges = calendarList.Select(c => this.GetRangeInThisFrequency(c.Calendar, c.IsWeekendOnly)).ToList();
            var combined = calendarDateRanges.Aggregate(new DataRange<DateTime>(), (current, range) => current.Union(range));
            var newStart = this.GetIndexFromTime(combined.Minimum);
            var newEnd = this.GetIndexFromTime(combined.Maximum);
            // When the combined range begins before the first calendar's start, newStart is
            // negative and moves the real start back by that many periods.
            if (combined.Minimum != start)
            {
                this.m_startIndexReal += newStart;
                this.StartDate = this.GetTimeFromGenesis(this.m_startIndexReal);
                this.m_startIndexSparse = this.m_startIndexReal;
            }

            this.Count = newEnd - newStart;
        }

        /// <summary>
        /// Find the real date / index of another calendar within this calendar.
        /// </summary>
        private DataRange<DateTime> GetRangeInThisFrequency(SeriesCalendar calendar, bool rangeShouldCover)
        {
            // Adds three days only when a weekly calendar is compared with a coarser one, to match
            // the date shift used in GetRangeOfOtherSeries.
            int WeeklyAdjustment() => calendar.Frequency != SeriesCalendarFrequency.Weekly || this.Frequency >= calendar.Frequency ? 0 : 3;

            var minimum = calendar.GetTimeFromIndex(calendar.StartIndex);
            var start = this.GetStartOfPeriod(minimum);
            if (!rangeShouldCover)
            {
                // Without coverage, a partial first period is dropped and the range starts at the
                // next period of this calendar.
                if (calendar.FindNextUsedDate(start) != minimum)
                {
                    start = this.FindNextUsedDate(this.GetTimeFromIndex(this.GetIndexFromTime(start) + 1));
                }
            }

            var end = calendar.GetTimeFromIndex(calendar.StartIndex + calendar.Count);
            if (rangeShouldCover)
            {
                // With coverage, an end that falls inside a period is pushed out to the start of
                // the following used period.
                if (end != this.GetStartOfPeriod(end))
                {
                    end = this.FindNextUsedDate(this.GetEndOfPeriod(end).AddDays(1));
                }
            }
            else
            {
                var upper = end.AddDays(WeeklyAdjustment() - 1);
                var nextEnd = this.GetEndOfPeriod(upper);
                end = nextEnd <= upper ? this.FindNextUsedDate(nextEnd.AddDays(1)) : this.GetStartOfPeriod(upper);
            }

            // Keeps the range at least one period long when rounding moved the end before the
            // start.
            if (end < start)
            {
                end = this.FindNextUsedDate(start.AddDays(1));
            }

            return new DataRange<DateTime>(start, end);
        }

        private DateTime GetStartOfPeriod(DateTime time) => this.GetTimeFromIndex(this.GetIndexFromTime(time));

        private DateTime GetEndOfPeriod(DateTime time)
        {
            var result = this.GetTimeFromIndex(this.GetIndexFromTime(time) + 1).AddDays(-1);
            if (this.Frequency != SeriesCalendarFrequency.Daily)
            {
                return result;
            }

            // Moves back to the last allowed weekday, then to the last used period if any are
            // skipped.
            while (!this.IsValidDay(result))
            {
                result = result.AddDays(-1);
            }

            if (this.m_sparseIndex.SkipCount > 0)
            {
                var index = this.GetIndexFromTime(result);
                return this.GetTimeFromIndex(index);
            }

            return result;
        }

        private bool IsValidDay(DateTime day)
        {
            // The day mask has one bit per DayOfWeek, Sunday being bit 0, so Monday is 1 << 1.
            var bit = (Weekdays)(1 << (int)day.DayOfWeek);
            return (this.DayMask & bit) != 0;
        }

        private Lazy<System.Tuple<int, int>> GetMinMax()
        {
            // The valid range stops one period inside the dates reachable from DateTime.MinValue
            // and MaxValue so neighbouring periods can still be computed.
            return this.Frequency != SeriesCalendarFrequency.Ordinal
                       ? new Lazy<System.Tuple<int, int>>(() => Tuple.Create(this.GetIndexFromTime(DateTime.MinValue) + 1, this.GetIndexFromTime(DateTime.MaxValue) - 1))
                       : new Lazy<System.Tuple<int, int>>(() => Tuple.Create(-1000000000, 1000000000));
        }

        private string DebuggerDisplay => FormattableStringPoly.CurrentCulture(FormattableStringFactory.Create("Calendar: {0} [{1:d}, {2:d})", this.Frequency, this.StartDate, this.GetTimeFromIndex(this.StartIndex + this.Count)));

        private static (int Year, int Week) GetOrdinalWeek(DateTime date)
        {
            DateTime start, adjustedStart;
            for (; ; )
            {
                start = new DateTime(date.Year, 1, 1);
                adjustedStart = start.DayOfWeek != DayOfWeek.Monday ? start.AddDays(7 - start.GetDayNumber()) : start;
                if (date >= adjustedStart)
                {
                    break;
                }

                // A date before the first Monday of its year belongs to the last week of the
                // previous year, so the search restarts from 31 December of that year.
                date = new DateTime(date.Year - 1, 12, 31);
            }

            // Weeks are counted from 0 starting at the first Monday; 14 days after it gives week
            // 2.
            return (date.Year, (date - adjustedStart).Days / 7);
        }
    }
}
