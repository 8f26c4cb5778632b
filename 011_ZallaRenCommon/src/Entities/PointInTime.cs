/*
 * Models a point in time as one of several kinds: empty, an absolute or relative calendar index, a
 * full date, a year and month, a year with a period, or a bare year. Flags record which kind an
 * instance is and which fields hold data. Instances come from constructors that parse text through
 * ParseString or read a SeriesCalendar, and from Create factory methods that build an empty parse
 * and then overwrite fields in an object initializer. GetCalendarIndex turns any kind into an
 * index of a given calendar by checking the kind flags in a fixed precedence. ToString writes the
 * forms ParseString accepts, and Equals and GetHashCode follow the same kind precedence.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text.Json.Serialization;

namespace ZallaRen.Common.Entities
{
    /// <summary>
    /// A specific point in time
    /// </summary>
    [TypeConverter(typeof(PointInTimeConverter))]
    public sealed class PointInTime : IEquatable<PointInTime>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public PointInTime(string text)
            : this(text, CultureInfo.CurrentCulture)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public PointInTime(string text, CultureInfo cultureInfo)
        {
            // A null culture, or one with an empty name such as the invariant culture, is swapped
            // for the culture numbered c_swedishCultureId. ToInvariantString formats with that
            // same culture, so FromInvariantString and the JSON reader, which pass
            // InvariantCulture, parse text with the patterns it was written with.
            ParseString(text, String.IsNullOrEmpty(cultureInfo?.Name) ? CultureInfo.GetCultureInfo(c_swedishCultureId) : cultureInfo);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public PointInTime(string text, IFormatProvider formatProvider)
        {
            // Unlike the CultureInfo overload, the provider is used exactly as given, with no
            // substitution for the invariant culture.
            ParseString(text, formatProvider);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="calendar"></param>
        /// <param name="index"></param>
        public PointInTime(SeriesCalendar calendar, int index)
        {
            // How much of the calendar's date is kept depends on its frequency. Ordinal calendars
            // keep only the raw index, month-based frequencies keep year and month, Annual keeps
            // only the year, and every other frequency keeps the full date.
            ArgumentNullExceptionEx.ThrowIfNull(calendar, nameof(calendar));
            if (calendar.Frequency == SeriesCalendarFrequency.Ordinal)
            {
                // The index is stored as given, with no clamping here; GetCalendarIndex later
                // clamps it to the calendar's ValidIndexRange.
                m_isAbsoluteOrRelativeIndex = true;
                m_index = index;
            }
            else if (calendar.Frequency == SeriesCalendarFrequency.Monthly
                || calendar.Frequency == SeriesCalendarFrequency.Quarterly
                || calendar.Frequency == SeriesCalendarFrequency.QuadMonthly
                || calendar.Frequency == SeriesCalendarFrequency.BiMonthly
                || calendar.Frequency == SeriesCalendarFrequency.SemiAnnual)
            {
                // m_date is filled even though m_isDate stays false, because the month branch of
                // ToString formats m_date to write the year and month.
                m_date = calendar.GetTimeFromIndex(index);
                m_isMonth = true;
                m_year = m_date.Year;
                m_month = m_date.Month;
            }
            else if (calendar.Frequency == SeriesCalendarFrequency.Annual)
            {
                // Only the year is kept, so Equals, ToString and GetCalendarIndex treat this as a
                // bare year even though m_date is set.
                m_date = calendar.GetTimeFromIndex(index);
                m_year = m_date.Year;
            }
            else
            {
                // This branch sets the same fields as the DateTime constructor, except that the
                // year check is not applied.
                m_date = calendar.GetTimeFromIndex(index);
                m_isDate = true;
                m_isMonth = true;
                m_year = m_date.Year;
                m_month = m_date.Month;
                m_day = m_date.Day;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="date"></param>
        public PointInTime(DateTime date)
        {
            m_date = date;
            m_isDate = true;
            m_isMonth = true;
            m_year = m_date.Year;
            m_month = m_date.Month;
            m_day = m_date.Day;
            // The check runs after the fields are assigned, but the exception stops the caller
            // from receiving the instance. Years of 1000 and above pass, and no upper bound is
            // checked here.
            if (m_year < MinimumAllowedYear)
            {
                throw new ArgumentOutOfRangeException(
                    nameof(date),
                    $"The year must be > {MinimumAllowedYear}");
            }
        }

        /// <summary>
        /// Create a PointInTime instance that represents a (+-)relative PointInTime.
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="index"></param>
        public static PointInTime CreateRelativePointInTime(PointInTimeRelativeUnit unit, int index)
        {
            // Parsing String.Empty leaves m_isEmpty true. The object initializer runs after the
            // constructor, so it clears that flag and fills in the relative fields. The same
            // pattern is used by every Create method.
            return new PointInTime(String.Empty, CultureInfo.InvariantCulture)
            {
                m_isEmpty = false,
                m_isRelative = true,
                m_isAbsoluteOrRelativeIndex = true,
                m_relativeUnit = unit,
                m_index = index
            };
        }

        /// <summary>
        /// Create a PointInTime instance that indicates a range with year start and year end indication.
        /// Assumes 100% alignment within year (BOY to EOY)
        /// </summary>
        /// <param name="year"></param>
        public static PointInTime CreateYearRangePointInTime(int year)
        {
            if (year < 0)
                throw new ArgumentOutOfRangeException(nameof(year), year, "The year must be >= 0");
            // The year goes through AdjustYear before it is stored, so
            // CreateYearRangePointInTime(24) holds 2024 and CreateYearRangePointInTime(1994) holds
            // 1994.
            return new PointInTime(String.Empty, CultureInfo.InvariantCulture)
            {
                m_isEmpty = false,
                m_year = AdjustYear(year)
            };
        }

        /// <summary>
        /// Create a PointInTime for specified calendar index
        /// </summary>
        /// <param name="index"></param>
        public static PointInTime CreateIndexPointInTime(int index)
        {
            // The index is stored as given; no relative flag is set, so GetCalendarIndex uses it
            // directly after clamping.
            return new PointInTime(String.Empty, CultureInfo.InvariantCulture)
            {
                m_isEmpty = false,
                m_isAbsoluteOrRelativeIndex = true,
                m_index = index
            };
        }

        /// <summary>
        /// Create a range of points in time for the specified month in a year (each day in the month for daily data).
        /// If the month is specified assumes 100% alignment within the month. The end-of-interval option is used
        /// when assuming BOM vs EOM.
        /// </summary>
        /// <param name="year"></param>
        /// <param name="month"></param>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        public static PointInTime CreateYearMonthRangePointInTime(int year, int month)
        {
            if (year < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(year), year, "The year must be >= 0");
            }

            if (month < 1 || month > 12)
            {
                throw new ArgumentOutOfRangeException(nameof(month), month, "The month must be in the range 1-12");
            }

            // A negative year is rejected above, while small years are widened by AdjustYear. For
            // example, year 7 becomes 2007 and year 75 becomes 1975.
            var pointInTime = new PointInTime(String.Empty, CultureInfo.InvariantCulture)
            {
                m_isEmpty = false,
                m_year = AdjustYear(year),
                m_isMonth = true,
                m_month = month
            };
            // m_date must be set afterwards because m_year is only known once the initializer has
            // run. ToString formats this date for month points.
            pointInTime.m_date = new DateTime(pointInTime.m_year, month, 1);
            return pointInTime;
        }

        /// <summary>
        /// Create a PointInTime instance that represents the Nth period in the specified year.
        /// </summary>
        /// <param name="year"></param>
        /// <param name="period"></param>
        public static PointInTime CreatePeriodInYearPointInTime(int year, int period)
        {
            if (year < 0)
                throw new ArgumentOutOfRangeException(nameof(year), year, "The year must be >= 0");
            if (period < 0)
                throw new ArgumentOutOfRangeException(nameof(period), period, "The period must be >= 0");
            // period is zero-based and has no upper bound here. GetCalendarIndex caps it per
            // frequency, so period 20 in a Quarterly calendar becomes 3.
            return new PointInTime(String.Empty, CultureInfo.InvariantCulture)
            {
                m_isEmpty = false,
                m_hasPeriod = true,
                m_period = period,
                m_year = AdjustYear(year)
            };
        }

        /// <summary>
        /// Determine whether this point in time is empty
        /// </summary>
        public bool IsEmpty => m_isEmpty;

        /// <summary>
        /// Determine whether this point in time contains a date
        /// </summary>
        public bool HasDate => m_isDate;

        /// <summary>
        /// Determine whether this point in time contains a month
        /// </summary>
        public bool HasMonth => m_isMonth;

        /// <summary>
        /// Determine whether this point in time contains a year
        /// </summary>
        public bool HasYear => !m_isEmpty && !m_isAbsoluteOrRelativeIndex;

        /// <summary>
        /// Determine whether this point in time contains a period
        /// </summary>
        public bool HasPeriod => m_hasPeriod;

        /// <summary>
        /// Determine whether this point in time contains an index
        /// </summary>
        public bool HasIndex => m_isAbsoluteOrRelativeIndex;

        /// <summary>
        /// Determine whether this point in time is a relative index
        /// </summary>
        public bool IsRelative => m_isAbsoluteOrRelativeIndex && m_isRelative;

        /// <summary>
        /// Get the relative unit
        /// </summary>
        public PointInTimeRelativeUnit RelativeUnit => m_relativeUnit;

        /// <summary>
        /// Determine whether this point in time converts to an ordinal index with no conversion.
        /// </summary>
        public bool WorksWithOrdinal => IsEmpty || HasIndex && RelativeUnit == PointInTimeRelativeUnit.Observation;

        /// <summary>
        /// Get the date
        /// </summary>
        [JsonIgnore]
        public DateTime Date
        {
            get
            {
                // Only date points (from a DateTime, a parsed date, or a daily-style calendar)
                // pass this guard. A year-month point throws even though it holds an m_date.
                if (!m_isDate)
                {
                    throw new InvalidOperationException("There is no date");
                }

                return m_date;
            }
        }

        /// <summary>
        /// Get the day
        /// </summary>
        [JsonIgnore]
        public int Day
        {
            get
            {
                // m_day is written only when m_isDate is set, so the date flag guards it too.
                if (!m_isDate)
                {
                    throw new InvalidOperationException("There is no date");
                }

                return m_day;
            }
        }

        /// <summary>
        /// Get the month
        /// </summary>
        [JsonIgnore]
        public int Month
        {
            get
            {
                // m_isMonth is true both for year-month points and for full dates, so Month works
                // for either.
                if (!m_isMonth)
                {
                    throw new InvalidOperationException("There is no month");
                }

                return m_month;
            }
        }

        /// <summary>
        /// Get the year
        /// </summary>
        [JsonIgnore]
        public int Year
        {
            get
            {
                // Every kind that is neither empty nor an index has a year, including period
                // points and dates.
                if (m_isEmpty || m_isAbsoluteOrRelativeIndex)
                {
                    throw new InvalidOperationException("There is no year");
                }

                // AdjustYear is applied when the value is read because text such as "94" stores
                // m_year as 94; the reader gets 1994. Years of 100 and above come back unchanged.
                return AdjustYear(m_year);
            }
        }

        /// <summary>
        /// Get the period in the year (zero-based)
        /// </summary>
        [JsonIgnore]
        public int Period
        {
            get
            {
                // Only text such as "1994:7" or CreatePeriodInYearPointInTime sets a period. The
                // value is zero-based, so "1994:7" returns 6.
                if (!HasPeriod)
                {
                    throw new InvalidOperationException("There is no period");
                }
                return m_period;
            }
        }

        /// <summary>
        /// Get the calendar index
        /// </summary>
        [JsonIgnore]
        public int Index
        {
            get
            {
                // For relative points this is the signed offset (for example -2 for "-2q"), not a
                // resolved calendar index.
                if (!HasIndex)
                {
                    throw new InvalidOperationException("There is no index.");
                }
                return m_index;
            }
        }

        /// <summary>
        /// Get calendar index within the specified calendar
        /// </summary>
        /// <param name="calendar">Calendar to use as the basis of the calculation</param>
        /// <param name="endOfInterval">end of interval indicator (BOM/EOM, BOY/EOY)</param>
        /// <returns>Calendar calculated index</returns>
        /// <remarks>When <paramref name="endOfInterval"/> is <c>false</c>, an empty POINTINTIME returns
        /// the first possible value of the calendar, while a date with a given frequency returns the first index
        /// for the specified frequency. When <paramref name="endOfInterval"/> is <c>true</c>, an empty POINTINTIME
        /// returns the last possible value of the calendar, while a date with a given frequency returns the last
        /// index for the specified frequency.</remarks>
        public int GetCalendarIndex(SeriesCalendar calendar, bool endOfInterval = false) =>
            GetCalendarIndex(calendar, calendar.Frequency, endOfInterval);

        /// <summary>
        /// Gets the calendar index.
        /// </summary>
        /// <param name="calendar">The calendar.</param>
        /// <param name="originalFrequency">The original frequency.</param>
        /// <param name="endOfInterval">if set to <c>true</c> [end of interval].</param>
        /// <returns>System.Int32.</returns>
        /// <exception cref="System.ArgumentException">Only absolute indices and relative references can be used with an ordinal time series</exception>
        /// <exception cref="InvalidOperationException"></exception>
        public int GetCalendarIndex(SeriesCalendar calendar, SeriesCalendarFrequency originalFrequency, bool endOfInterval)
        {
            // The checks below run in order: index, empty, ordinal rejection, date, clamped year,
            // month, period, and finally the bare year. Date and month points both have m_isMonth
            // set, so the date test must come before the month test.
            ArgumentNullExceptionEx.ThrowIfNull(calendar, nameof(calendar));

            if (m_isAbsoluteOrRelativeIndex)
            {
                var validIndexRange = calendar.ValidIndexRange;
                // A relative offset is resolved against the calendar's last observation, while an
                // absolute index is taken as is.
                int result = m_isRelative ? GetRelativeIndex(calendar, originalFrequency) : m_index;
                // The result is clamped into ValidIndexRange, where Item1 is the lowest and Item2
                // the highest allowed index. With a range of (0, 99), an index of 150 gives 99 and
                // -5 gives 0.
                return Math.Min(Math.Max(result, validIndexRange.Item1), validIndexRange.Item2);
            }

            if (m_isEmpty)
            {
                // With no point given, the result is the first index or the last index of the
                // calendar, chosen by endOfInterval. For StartIndex 10 and Count 5, that is 10 or
                // 14.
                return endOfInterval ? calendar.StartIndex + calendar.Count - 1 : calendar.StartIndex;
            }

            // Past this point every kind needs a date to be mapped, which an ordinal calendar
            // cannot supply.
            if (calendar.Frequency == SeriesCalendarFrequency.Ordinal)
            {
                throw new ArgumentException("Only absolute indices and relative references can be used with an ordinal time series");
            }

            // A full date maps straight to the calendar, with no interval search.
            if (m_isDate)
            {
                return calendar.GetIndexFromTime(m_date);
            }

            // Years are pulled one year inside the allowed limits. For example, a stored 1000
            // becomes 1001 and 2600 becomes 2499. This keeps the DateTime values built below,
            // including year + 1 for end-of-interval, valid.
            int adjustedYear = AdjustYear(m_year);

            if (adjustedYear <= MinimumAllowedYear)
            {
                adjustedYear = MinimumAllowedYear + 1;
            }
            else if (adjustedYear >= MaximumAllowedYear)
            {
                adjustedYear = MaximumAllowedYear - 1;
            }

            if (m_isMonth)
            {
                return GetIndexFromMonth(calendar, endOfInterval, adjustedYear);
            }

            if (m_hasPeriod)
            {
                int period;
                // The period is capped at the last period a year has at this frequency. For
                // example, Monthly caps at 11, so "2020:15" is read as December.
                switch (calendar.Frequency)
                {
                    case SeriesCalendarFrequency.Annual:
                        period = 0;
                        break;

                    case SeriesCalendarFrequency.SemiAnnual:
                        period = Math.Min(m_period, 1);
                        break;

                    case SeriesCalendarFrequency.QuadMonthly:
                        period = Math.Min(m_period, 2);
                        break;

                    case SeriesCalendarFrequency.Quarterly:
                        period = Math.Min(m_period, 3);
                        break;

                    case SeriesCalendarFrequency.BiMonthly:
                        period = Math.Min(m_period, 5);
                        break;

                    case SeriesCalendarFrequency.Monthly:
                        period = Math.Min(m_period, 11);
                        break;

                    case SeriesCalendarFrequency.Weekly:
                        period = Math.Min(m_period, 52);
                        break;

                    case SeriesCalendarFrequency.Daily:
                        period = Math.Min(m_period, 365);
                        break;

                    default:
                        throw new InvalidOperationException("Unknown frequency for this function " + calendar.Frequency);
                }

                // The capped zero-based period is turned into a date in the adjusted year, which
                // the calendar then maps to its index.
                DateTime date = SeriesCalendarFormatter.GetDateFromOrdinalWithinYear(calendar.Frequency, adjustedYear, period);
                return calendar.GetIndexFromTime(date);
            }

            // Only a bare year reaches this line.
            return GetIndexFromYear(calendar, endOfInterval, adjustedYear);
        }

        /// <summary>
        /// Maps a year-month point to a calendar index. For frequencies ordered at or below Monthly
        /// in the enum, it uses the first of the month. For the rest, it searches calendar weeks,
        /// using the Thursday date of each week to decide which month and year the week belongs to.
        /// </summary>
        private int GetIndexFromMonth(SeriesCalendar calendar, bool endOfInterval, int adjustedYear)
        {
            if (calendar.Frequency == SeriesCalendarFrequency.Ordinal)
            {
                throw new ArgumentException("A date cannot be used with an ordinal time series");
            }

            int year;
            int month;

            // This comparison depends on the declared order of SeriesCalendarFrequency values.
            if (calendar.Frequency <= SeriesCalendarFrequency.Monthly)
            {
                return calendar.GetIndexFromTime(new DateTime(adjustedYear, m_month, 1));
            }

            if (endOfInterval)
            {
                year = adjustedYear;
                // The end-of-interval search starts at the first day of the following month. For
                // December this rolls over, so 2019-12 starts from 2020-01-01.
                month = m_month + 1;
                if (month > 12)
                {
                    year++;
                    month = 1;
                }
            }
            else
            {
                year = adjustedYear;
                month = m_month;
            }

            // The weekly calendar is Tuesday->Monday, with the year of the Thursday in the week.
            // The results of this code are based on the observation that the days of a
            // week in a time series and the index of the Monday in that week are the same, i.e.
            // 
            // Ind Date         Day
            // 145 1/01/19      Tue
            // 146 8/01/19      Tue
            // 147 15/01/19     Tue
            // 148 22/01/19     Tue
            // 149 29/01/19     Tue <- 29/1 was a Tue
            // 150 5/02/19      Tue
            // 151 12/02/19     Tue

            var dt = new DateTime(year, month, 1);
            // index is both the starting point of the search and the fallback result when no
            // week's Thursday falls in the target month.
            var index = calendar.GetIndexFromTime(dt);

            // Walks backwards from the start index until a week's Thursday lands in the target
            // month of the adjusted year. It returns the fallback index once it reaches an earlier
            // month of that year or a year before the search year.
            int GetForEndOfInterval(int ind)
            {
                // The loop ends only through one of the returns. Weeks whose Thursday falls in a
                // later month of the same year are skipped.
                while (true)
                {
                    dt = calendar.GetTimeFromIndexWeeklyAsThursday(ind);
                    int dateYear = dt.Year;
                    if (dateYear == adjustedYear)
                    {
                        int dateMonth = dt.Month;
                        if (dateMonth < m_month)
                        {
                            return index;
                        }

                        if (dateMonth == m_month)
                        {
                            return ind;
                        }
                    }

                    // year is the year of the search start. For a December target it is the
                    // following year, so weeks of the adjusted year are still walked until a match
                    // or an earlier month stops the search.
                    if (dateYear < year)
                    {
                        return index;
                    }

                    ind--;
                }
            }

            // Mirrors the end-of-interval search. It walks forward from the first of the target
            // month until a week's Thursday is in that month, and falls back to the start index
            // once a later month or later year is reached.
            int GetForStartOfInterval(int ind)
            {
                while (true)
                {
                    dt = calendar.GetTimeFromIndexWeeklyAsThursday(ind);
                    int dateYear = dt.Year;
                    if (dateYear == adjustedYear)
                    {
                        int dateMonth = dt.Month;
                        // Reaching a later month means no week of the target month was found after
                        // the start. In that case the index of the month's first day is returned
                        // instead.
                        if (dateMonth > m_month)
                        {
                            return index;
                        }

                        if (dateMonth == m_month)
                        {
                            return ind;
                        }
                    }

                    if (dateYear > year)
                    {
                        return index;
                    }

                    ind++;
                }
            }

            // Both local functions use the captured dt, index, year and adjustedYear. dt is
            // overwritten as they walk.
            return endOfInterval ? GetForEndOfInterval(index) : GetForStartOfInterval(index);
        }

        /// <summary>
        /// Maps a bare year to a calendar index, using the same Thursday rule as the month search.
        /// The start-of-interval search begins at January 1 of the year. The end-of-interval search
        /// begins at January 1 of the next year and walks backwards.
        /// </summary>
        private static int GetIndexFromYear(SeriesCalendar calendar, bool endOfInterval, int adjustedYear)
        {
            // See month comment regarding the way weekly dates in a time series map into calendar indices.
            var dt = new DateTime(endOfInterval ? adjustedYear + 1 : adjustedYear, 1, 1);
            // As in the month search, this index is returned unchanged when the walk passes the
            // target year without a match.
            var index = calendar.GetIndexFromTime(dt);

            // Moves to earlier weeks until one whose Thursday is in the adjusted year is found.
            // For example, the week holding 2020-01-01 has its Thursday on 2020-01-02, so it is
            // skipped before the walk reaches a week whose Thursday is in 2019.
            int GetForEndOfInterval(int ind)
            {
                while (true)
                {
                    dt = calendar.GetTimeFromIndexWeeklyAsThursday(ind);
                    int dateYear = dt.Year;
                    if (adjustedYear == dateYear)
                    {
                        return ind;
                    }

                    // The search stops once the walk is before the target year, because no week
                    // matched.
                    if (dateYear < adjustedYear)
                    {
                        return index;
                    }

                    ind--;
                }
            }

            // Moves forward until a week's Thursday falls in the target year, and returns the
            // start index if the walk reaches a later year first.
            int GetForStartOfInterval(int ind)
            {
                while (true)
                {
                    dt = calendar.GetTimeFromIndexWeeklyAsThursday(ind);
                    int dateYear = dt.Year;
                    if (adjustedYear == dateYear)
                    {
                        return ind;
                    }

                    if (dateYear > adjustedYear)
                    {
                        return index;
                    }

                    ind++;
                }
            }

            return endOfInterval ? GetForEndOfInterval(index) : GetForStartOfInterval(index);
        }

        /// <summary>
        /// Export as a string in the current culture
        /// </summary>
        public override string ToString()
        {
            // The current culture goes through the public overload, so a current culture with an
            // empty name also produces the invariant form.
            return ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Export as a string in the invariant format
        /// </summary>
        public string ToInvariantString()
        {
            // The output is not written with CultureInfo.InvariantCulture. It uses the culture
            // numbered c_swedishCultureId together with the invariant formats chosen inside the
            // private ToString.
            return ToString(CultureInfo.GetCultureInfo(c_swedishCultureId), true);
        }

        /// <summary>
        /// Export as a string in the specified culture
        /// </summary>
        public string ToString(IFormatProvider provider)
        {
            var cultureInfo = provider as CultureInfo;
            // Only a CultureInfo can be recognised as invariant here. Any other IFormatProvider is
            // formatted as a local, non-invariant string.
            if (cultureInfo != null && String.IsNullOrEmpty(cultureInfo.Name))
            {
                return ToInvariantString();
            }
            return ToString(provider, false);
        }

        /// <summary>
        /// Return an instance from the specified string.
        /// </summary>
        /// <param name="text"></param>
        /// <exception cref="FormatException">The text is not valid for a point-in-time.</exception>
        public static PointInTime FromInvariantString(string text)
        {
            // Blank text returns the shared Empty instance instead of allocating a new empty
            // point.
            if (String.IsNullOrWhiteSpace(text))
            {
                return Empty;
            }

            // Passing InvariantCulture makes the constructor use the culture numbered
            // c_swedishCultureId, the same culture ToInvariantString writes with.
            return new PointInTime(text, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Compare this instance to another instance for equality
        /// </summary>
        /// <param name="other"></param>
        public bool Equals(PointInTime other)
        {
            // The == operator calls this method, so the null check must come before any field
            // access.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Empty points are equal to each other whatever their other fields hold.
            if (m_isEmpty != other.m_isEmpty)
            {
                return false;
            }

            if (m_isEmpty)
            {
                return true;
            }

            // The kinds are compared in the same precedence GetCalendarIndex uses: index, then
            // date, then period, then month, then bare year.
            if (m_isAbsoluteOrRelativeIndex != other.m_isAbsoluteOrRelativeIndex)
            {
                return false;
            }

            if (m_isRelative != other.m_isRelative)
            {
                return false;
            }

            // The unit matters only for relative offsets. An absolute index is compared by its
            // number alone.
            if (m_isAbsoluteOrRelativeIndex && m_isRelative && m_relativeUnit != other.m_relativeUnit)
            {
                return false;
            }

            if (m_isAbsoluteOrRelativeIndex)
            {
                return m_index == other.m_index;
            }

            // A date point and a year-month point for the same month are never equal, because the
            // date flag differs.
            if (m_isDate != other.m_isDate)
            {
                return false;
            }

            if (m_isDate)
            {
                return m_date == other.m_date;
            }

            if (m_hasPeriod != other.m_hasPeriod)
            {
                return false;
            }

            if (m_hasPeriod)
            {
                // Years are compared as stored, not after AdjustYear.
                return (m_year == other.m_year) && (m_period == other.m_period);
            }

            // A year-month point and a bare year with the same year differ here, because m_isMonth
            // differs.
            if (m_isMonth != other.m_isMonth)
            {
                return false;
            }

            if (m_year != other.m_year)
            {
                return false;
            }

            if (m_isMonth)
            {
                return m_month == other.m_month;
            }

            return true;
        }

        /// <summary>
        /// Compare this instance to another instance for equality
        /// </summary>
        /// <param name="obj"></param>
        public override bool Equals(object obj)
        {
            var pointInTime = obj as PointInTime;
            return Equals(pointInTime);
        }

        /// <summary>
        /// Get the hash code for this instance
        /// </summary>
        public override int GetHashCode()
        {
            // Each branch hashes the fields that the matching branch of Equals compares, plus
            // flags that are equal between any two instances reaching that branch.
            if (m_isEmpty)
            {
                return m_isEmpty.GetHashCode();
            }

            // m_relativeUnit is hashed even for absolute indices. Equals ignores it there, so
            // equal absolute indices must carry the same unit for their hashes to agree.
            if (m_isAbsoluteOrRelativeIndex)
            {
                return m_isEmpty.GetHashCode() ^ m_isAbsoluteOrRelativeIndex.GetHashCode() ^
                       m_isRelative.GetHashCode() ^
                       m_index.GetHashCode() ^
                       m_relativeUnit.GetHashCode();
            }
            if (m_isDate)
            {
                return m_isEmpty.GetHashCode() ^ m_isAbsoluteOrRelativeIndex.GetHashCode() ^
                       m_isRelative.GetHashCode() ^
                       m_index.GetHashCode() ^
                       m_isDate.GetHashCode() ^
                       m_date.GetHashCode();
            }
            if (m_hasPeriod)
            {
                return m_isEmpty.GetHashCode() ^ m_isAbsoluteOrRelativeIndex.GetHashCode() ^
                       m_isRelative.GetHashCode() ^
                       m_index.GetHashCode() ^
                       m_isDate.GetHashCode() ^
                       m_hasPeriod.GetHashCode() ^
                       m_year.GetHashCode() ^
                       m_period.GetHashCode();
            }
            if (m_isMonth)
            {
                return m_isEmpty.GetHashCode() ^ m_isAbsoluteOrRelativeIndex.GetHashCode() ^
                       m_isRelative.GetHashCode() ^
                       m_index.GetHashCode() ^
                       m_isDate.GetHashCode() ^
                       m_hasPeriod.GetHashCode() ^
                       m_year.GetHashCode() ^
                       m_month.GetHashCode();
            }
            return m_isEmpty.GetHashCode() ^ m_isAbsoluteOrRelativeIndex.GetHashCode() ^
                   m_isRelative.GetHashCode() ^
                   m_index.GetHashCode() ^
                   m_isDate.GetHashCode() ^
                   m_hasPeriod.GetHashCode() ^
                   m_year.GetHashCode();
        }

        /// <summary>
        /// Compate two instances for equality
        /// </summary>
        public static bool operator ==(PointInTime? pointInTime1, PointInTime? pointInTime2)
        {
            // The is null pattern avoids calling this operator recursively, which a == null check
            // would do.
            if (pointInTime1 is null && pointInTime2 is null)
            {
                return true;
            }

            if (pointInTime1 is null || pointInTime2 is null)
            {
                return false;
            }

            return pointInTime1.Equals(pointInTime2);
        }

        /// <summary>
        /// Compate two instances for inequality
        /// </summary>
        public static bool operator !=(PointInTime? pointInTime1, PointInTime? pointInTime2)
        {
            return !(pointInTime1 == pointInTime2);
        }

        /// <summary>
        /// Tries the forms in order: blank, '#' absolute index, full date, year-month, and finally
        /// a number with an optional ':' period or a leading sign for a relative offset. For
        /// example, "#12" gives index 12, "2019-03" gives a month, "1994:7" gives period 6, and
        /// "-2q" gives a relative quarter offset of -2.
        /// </summary>
        private void ParseString(string text, IFormatProvider formatProvider)
        {
            if (text == null)
            {
                m_isEmpty = true;
                return;
            }
            // Trimming matters because the exact-format parsers below reject surrounding
            // whitespace.
            text = text.Trim();
            if (text.Length == 0)
            {
                m_isEmpty = true;
                return;
            }
            if (text[0] == '#')
            {
                m_isAbsoluteOrRelativeIndex = true;
                // An integer that fails to parse throws a FormatException; nothing after the '#'
                // is stripped or checked.
                m_index = int.Parse(text.Substring(1), NumberStyles.Integer, formatProvider);
                return;
            }

            // The provider's short date pattern ("d") is tried before ISO yyyy-MM-dd. m_date
            // receives DateTime.MinValue when no format matches.
            if (DateTime.TryParseExact(text, LocalOrIsoFormat, formatProvider, DateTimeStyles.None, out m_date))
            {
                // The allowed range is 1000 to 2499, and the check runs before any field is set.
                VerifyValidYear(m_date.Year);
                m_year = m_date.Year;
                m_month = m_date.Month;
                m_day = m_date.Day;
                m_isDate = true;
                m_isMonth = true;
                return;
            }

            string yearMonthPattern = GetYearMonthPattern(formatProvider);
            // The formats tried are the provider's year-month pattern ("Y"), the pattern derived
            // from its short date, and ISO yyyy-MM. For example, "2019-03" matches the last one.
            string[] monthFormat = { "Y", yearMonthPattern, "yyyy'-'MM" };
            if (DateTime.TryParseExact(text, monthFormat, formatProvider, DateTimeStyles.None, out m_date))
            {
                VerifyValidYear(m_date.Year);
                m_year = m_date.Year;
                m_month = m_date.Month;
                m_isMonth = true;
                return;
            }

            // For example, "1994:7" splits into two items, "1994" alone into one, and "1:2:3" is
            // rejected.
            string[] items = text.Split(':');
            if (items.Length > 2)
            {
                throw new ArgumentOutOfRangeException(nameof(text), text, "Text cannot contain more than one ':'");
            }

            string firstItem = items[0];
            // A leading sign marks relative text. The sign stays in the number, so int.Parse keeps
            // it negative or positive.
            bool hasUnit = (firstItem[0] == '-') || (firstItem[0] == '+');

            if (hasUnit)
            {
                (m_relativeUnit, firstItem) = SplitRelativeUnit(firstItem);
            }

            // The value parsed here is a year for absolute text and a signed offset for relative
            // text. The same ±100000 bound below applies to both.
            int year = int.Parse(firstItem, NumberStyles.Integer, formatProvider);
            if (year < -100000 || year > 100000)
            {
                throw new ArgumentOutOfRangeException(nameof(text), text, "Relative point in time out of range");
            }

            // A relative offset ignores anything after ':'.
            if (hasUnit)
            {
                m_index = year;
                m_isAbsoluteOrRelativeIndex = true;
                m_isRelative = true;
                return;
            }

            if (items.Length != 1)
            {
                // Only the period form checks the year range, after widening. For example, "94:3"
                // is checked as 1994, while a bare "94" is stored without a check.
                VerifyValidYear(AdjustYear(year));
                m_hasPeriod = true;
                // The text uses one-based periods and the field is zero-based, so "1994:1" stores
                // 0 and "1994:0" stores -1, which is rejected.
                m_period = int.Parse(items[1], NumberStyles.Integer, formatProvider) - 1;
                if (m_period < 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(text), text, "The period must be greater than zero.");
                }
            }
            // The year is stored as typed, for example 94 rather than 1994. Readers widen it
            // through AdjustYear.
            m_year = year;
        }

        /// <summary>
        /// "d" is the provider's short date pattern, and the second format is ISO year-month-day.
        /// </summary>
        private static readonly string[] LocalOrIsoFormat = { "d", "yyyy'-'MM'-'dd" };
        /// <summary>
        /// This is a one-entry cache keyed by provider reference, so a different provider instance
        /// recomputes the pattern even when its formats are the same.
        /// </summary>
        private static IFormatProvider CachedYearMonthPatternProvider;
        private static string CachedYearMonthPattern;
        private static readonly object CachedYearMonthPatternLock = new object();

        /// <summary>
        /// Get the year and month pattern derived from the short date pattern of the provider
        /// </summary>
        /// <param name="provider"></param>
        public static string GetYearMonthPattern(IFormatProvider provider)
        {
            if (provider == null)
            {
                provider = CultureInfo.CurrentCulture;
            }
            // The lock covers only reading and writing the cache. Two threads may compute the same
            // pattern at once, and the last writer wins.
            lock (CachedYearMonthPatternLock)
            {
                if (CachedYearMonthPatternProvider == provider)
                {
                    return CachedYearMonthPattern;
                }
            }
            var info = System.Globalization.DateTimeFormatInfo.GetInstance(provider);
            string yearMonthPattern = String.Empty;
            // The short date pattern is split on the date separator, and every part containing 'd'
            // is dropped. For example, "yyyy-MM-dd" with "-" gives "yyyy-MM", and "M/d/yyyy" with
            // "/" gives "M/yyyy".
            var patterns = info.ShortDatePattern.Split(new string[] { info.DateSeparator }, StringSplitOptions.None);
            foreach (var pattern in patterns)
            {
                if (!pattern.Contains('d'))
                {
                    if (yearMonthPattern.Length > 0)
                    {
                        yearMonthPattern += info.DateSeparator;
                    }
                    yearMonthPattern += pattern;
                }
            }

            // The pattern is cached only after it is computed, so a failing provider leaves the
            // cache unchanged.
            lock (CachedYearMonthPatternLock)
            {
                CachedYearMonthPatternProvider = provider;
                CachedYearMonthPattern = yearMonthPattern;
            }
            return yearMonthPattern;
        }

        /// <summary>
        /// Export as a string in the specified culture
        /// </summary>
        [SuppressMessage("Warning", "CA1062")]
        private string ToString(IFormatProvider provider, bool isInvariant)
        {
            // An empty point writes "", which ParseString reads back as empty.
            if (IsEmpty)
            {
                return String.Empty;
            }
            if (m_isAbsoluteOrRelativeIndex)
            {
                if (IsRelative)
                {
                    string indexFormat;
                    if (isInvariant)
                    {
                        // The custom format has positive, negative and zero sections. 3 gives
                        // "+3", -3 gives "-3" (the negative section writes its own '-' before the
                        // absolute value), and 0 gives "+0".
                        indexFormat = m_index.ToString("'+'#;'-'#;'+0'", provider);
                    }
                    else
                    {
                        // The local form takes the provider's own negative sign, and a '+' is
                        // added for zero and positive values so that ParseString still sees the
                        // relative marker.
                        indexFormat = m_index.ToString(provider);
                        if (m_index >= 0)
                        {
                            indexFormat = "+" + indexFormat;
                        }
                    }
                    switch (m_relativeUnit)
                    {
                        case PointInTimeRelativeUnit.Year:
                            return indexFormat + "y";

                        case PointInTimeRelativeUnit.Quarter:
                            return indexFormat + "q";

                        case PointInTimeRelativeUnit.Month:
                            return indexFormat + "m";

                        case PointInTimeRelativeUnit.Week:
                            return indexFormat + "w";

                        case PointInTimeRelativeUnit.Day:
                            return indexFormat + "d";

                        case PointInTimeRelativeUnit.OriginalFrequency:
                            return indexFormat + "n";

                        case PointInTimeRelativeUnit.Observation:
                            return indexFormat;

                        default:
                            return indexFormat;
                    }
                }
                else
                {
                    // Absolute indices get the '#' prefix that ParseString checks first. The
                    // invariant format writes 0 as "0" and -4 as "-4".
                    return "#" + (isInvariant ? m_index.ToString("0;'-'#", provider) : m_index.ToString(provider));
                }
            }

            if (m_isDate)
            {
                // Dates use the short date pattern even for invariant output. This pairs with the
                // "d" format ParseString tries first.
                return m_date.ToString("d", provider);
            }
            if (m_isMonth)
            {
                string monthFormat;
                // The invariant form is ISO yyyy-MM. The local form is the derived pattern that
                // ParseString also tries.
                if (isInvariant)
                {
                    monthFormat = "yyyy'-'MM";
                }
                else
                {
                    monthFormat = GetYearMonthPattern(provider);
                }
                return m_date.ToString(monthFormat, provider);
            }

            // The period form writes the widened year and a one-based period, so a stored year 94
            // with period 6 prints "1994:7".
            int year = AdjustYear(m_year);
            if (m_hasPeriod)
            {
                return string.Format(provider, "{0}:{1}", year, m_period + 1);
            }
            return string.Format(provider, "{0}", m_year);
        }

        /// <summary>
        /// Splits a trailing unit letter, case-insensitive, from a signed number. For example,
        /// "+3Q" gives (Quarter, "+3"), and "-2" keeps its text with unit Observation.
        /// </summary>
        internal static (PointInTimeRelativeUnit, string) SplitRelativeUnit(string text)
        {
            int lastCharIndex = text.Length - 1;
            char unit = text[lastCharIndex];
            // A final digit means no unit letter was given, so the whole text is the number.
            if (char.IsDigit(unit))
            {
                return (PointInTimeRelativeUnit.Observation, text);
            }
            switch (char.ToLowerInvariant(unit))
            {
                case 'y':
                    return (PointInTimeRelativeUnit.Year, text.Substring(0, lastCharIndex));
                case 'q':
                    return (PointInTimeRelativeUnit.Quarter, text.Substring(0, lastCharIndex));
                case 'm':
                    return (PointInTimeRelativeUnit.Month, text.Substring(0, lastCharIndex));
                case 'w':
                    return (PointInTimeRelativeUnit.Week, text.Substring(0, lastCharIndex));
                case 'd':
                    return (PointInTimeRelativeUnit.Day, text.Substring(0, lastCharIndex));
                case 'n':
                    return (PointInTimeRelativeUnit.OriginalFrequency, text.Substring(0, lastCharIndex));
                default:
                    throw new ArgumentOutOfRangeException(nameof(text), unit, "Unknown unit for relative reference");
            }
        }

        /// <summary>
        /// Widens short years: values below 50 get 2000 added and values from 50 to 99 get 1900
        /// added. For example, 7 becomes 2007, 49 becomes 2049, 50 becomes 1950 and 94 becomes
        /// 1994. Negative values are below 50 too, so -5 becomes 1995.
        /// </summary>
        private static int AdjustYear(int year)
        {
            if (year < Year1900Break)
            {
                return year + 2000;
            }
            if (year < 100)
            {
                return year + 1900;
            }
            return year;
        }

        /// <summary>
        /// The accepted range is 1000 up to but not including 2500.
        /// </summary>
        private static void VerifyValidYear(int year)
        {
            if (year >= MaximumAllowedYear || year < MinimumAllowedYear)
            {
                throw new ArgumentOutOfRangeException(
                    nameof(year),
                    year,
                    String.Format(CultureInfo.CurrentCulture, "The year must be between {0} and {1}",
                    MinimumAllowedYear,
                    MaximumAllowedYear));
            }
        }

        /// <summary>
        /// Resolves a relative offset against the calendar's last index, StartIndex + Count - 1.
        /// Observation steps through indices directly; every other unit shifts the date of that
        /// last index.
        /// </summary>
        private int GetRelativeIndex(SeriesCalendar calendar, SeriesCalendarFrequency originalFrequency)
        {
            if (m_relativeUnit == PointInTimeRelativeUnit.Observation)
            {
                // For example, StartIndex 10, Count 5 and offset -2 give 10 + 5 - 2 - 1 = 12, two
                // observations before the last.
                return calendar.StartIndex + calendar.Count + m_index - 1;
            }
            if (calendar.Frequency == SeriesCalendarFrequency.Ordinal)
            {
                throw new ArgumentException("Only absolute indices and relative references can be used with an ordinal time series");
            }
            // For example, with the last observation at 2020-06-30, a Quarter offset of -2 moves
            // to 2019-12-30 before mapping back to an index.
            DateTime date = calendar.GetTimeFromIndex(calendar.StartIndex + calendar.Count - 1);
            if (m_relativeUnit == PointInTimeRelativeUnit.Year)
            {
                return calendar.GetIndexFromTime(date.AddYears(m_index));
            }
            if (m_relativeUnit == PointInTimeRelativeUnit.Quarter)
            {
                return calendar.GetIndexFromTime(date.AddMonths(m_index * 3));
            }
            if (m_relativeUnit == PointInTimeRelativeUnit.Month)
            {
                return calendar.GetIndexFromTime(date.AddMonths(m_index));
            }
            if (m_relativeUnit == PointInTimeRelativeUnit.Week)
            {
                return calendar.GetIndexFromTime(date.AddDays(m_index * 7));
            }
            if (m_relativeUnit == PointInTimeRelativeUnit.Day)
            {
                return calendar.GetIndexFromTime(date.AddDays(m_index));
            }
            if (m_relativeUnit == PointInTimeRelativeUnit.OriginalFrequency)
            {
                // OriginalFrequency steps by the frequency passed in, not by the calendar's own
                // frequency. The two-argument GetCalendarIndex passes the calendar's frequency, so
                // they match there.
                switch (originalFrequency)
                {
                    case SeriesCalendarFrequency.Annual:
                        return calendar.GetIndexFromTime(date.AddYears(m_index));

                    case SeriesCalendarFrequency.SemiAnnual:
                        return calendar.GetIndexFromTime(date.AddMonths(m_index * 6));

                    case SeriesCalendarFrequency.QuadMonthly:
                        return calendar.GetIndexFromTime(date.AddMonths(m_index * 4));

                    case SeriesCalendarFrequency.Quarterly:
                        return calendar.GetIndexFromTime(date.AddMonths(m_index * 3));

                    case SeriesCalendarFrequency.BiMonthly:
                        return calendar.GetIndexFromTime(date.AddMonths(m_index * 2));

                    case SeriesCalendarFrequency.Monthly:
                        return calendar.GetIndexFromTime(date.AddMonths(m_index));

                    case SeriesCalendarFrequency.Weekly:
                        return calendar.GetIndexFromTime(date.AddDays(m_index * 7));

                    case SeriesCalendarFrequency.Daily:
                        return calendar.GetIndexFromTime(date.AddDays(m_index));

                    default:
                        throw new InvalidOperationException("Unexpected relative unit: " + originalFrequency);
                }
            }
            throw new InvalidOperationException("Unexpected relative unit: " + m_relativeUnit);
        }

        /// <summary>
        /// The maximum allowable year for a point-in-time that has a fixed year (as opposed to a relative point-in-time).
        /// </summary>
        [SuppressMessage("Warning", "CA1062")]
        public const int MaximumAllowedYear = 2500;

        /// <summary>
        /// The minimum allowable year for a point-in-time that has a fixed year (as opposed to a relative point-in-time).
        /// </summary>
        [SuppressMessage("Warning", "CA1062")]
        public const int MinimumAllowedYear = 1000;

        /// <summary>
        /// The minimum year to display, because DateTimePicker asserts
        /// if you attempt to set a DateTime that is lower than 1000 and
        /// causes it to throw an exception when converting it to OLE
        /// </summary>
        [SuppressMessage("Warning", "CA1062")]
        public const double MinimumAllowedSelectableYear = 1000;

        /// <summary>
        /// The minimum DateTime that can be displayed in a time series
        /// </summary>
        public static readonly DateTime MinimumAllowedSelectableDate = new DateTime(MinimumAllowedYear, 1, 1);

        /// <summary>
        /// Exactly one kind is meant to hold at a time: empty, index, date, period, month, or bare
        /// year. m_isMonth is also set for dates.
        /// </summary>
        private bool m_isEmpty;
        private bool m_isMonth;
        private bool m_isDate;
        // store these to preserve precision and for display purposes
        // Year and month are redundant with Date, but are kept for display purposes
        // so that 1994:7 remains 1994:7 and does not return 7/1994
        private int m_year;
        private int m_month;
        /// <summary>
        /// m_day is filled only alongside m_isDate.
        /// </summary>
        private int m_day;
        private bool m_hasPeriod;
        /// <summary>
        /// m_period is a zero-based period within m_year and is meaningful only when m_hasPeriod is
        /// set.
        /// </summary>
        private int m_period;
        private bool m_isAbsoluteOrRelativeIndex;
        private bool m_isRelative;
        /// <summary>
        /// m_index holds an absolute calendar index, or a signed offset when m_isRelative is set.
        /// m_relativeUnit gives the step size for the offset.
        /// </summary>
        private int m_index;
        private PointInTimeRelativeUnit m_relativeUnit;
        private DateTime m_date;
        /// <summary>
        /// Parsing String.Empty sets m_isEmpty and returns before anything else is read. This
        /// shared instance is what FromInvariantString returns for blank text.
        /// </summary>
        public static readonly PointInTime Empty = new PointInTime(String.Empty, CultureInfo.InvariantCulture);

        /// <summary>
        /// The text of <see cref="Empty"/>, for attribute arguments.
        /// </summary>
        public const string EmptyString = "";

        /// <summary>
        /// This is the cutoff AdjustYear uses: two-digit years below it are placed in the 2000s,
        /// and the rest up to 99 in the 1900s.
        /// </summary>
        private const int Year1900Break = 50;
        /// <summary>
        /// This culture number is resolved through CultureInfo.GetCultureInfo wherever an invariant
        /// or unnamed culture has to be replaced.
        /// </summary>
        private const int c_swedishCultureId = 1053;
    }
}
