using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using ZallaRen.Utilities;

namespace ZallaRen.DataSeries
{
    /// <summary>
    /// Represents a point in time, which may be exact, specified relative to another point, or the time period 
    /// from a given point.
    /// </summary>
    /// <remarks>
    /// The following strings may be parsed as relative time ranges:
    /// <list type="bullet">
    /// <item><description>-#y - minus y years</description></item>
    /// <item><description>-#q - minus q quarters</description></item>
    /// <item><description>-#m - minus m months</description></item>
    /// <item><description>-#w - minus w weeks</description></item>
    /// <item><description>-#d - minus d days</description></item>
    /// <item><description>-#n - minus n periods of the original frequency</description></item>
    /// <item><description>-# - minus n points</description></item>
    /// <item><description>#n - starting nth point, equivalent to #</description></item>
    /// </list>
    /// The following strings may be parsed as exact times:
    /// <list type="bullet">
    /// <item><description>As a full date expression - using either the local short date format in the current culture, or the ISO one.</description></item>
    /// <item><description>As a year / month expression - the 4 digit year, followed by a date separator, followed by a two digit month.</description></item>
    /// <item><description>As a 2/4 digit year only.</description></item>
    /// <item><description>As a 2/4 digit year, followed by a ':', followed by a 1 indexed number of the period within the year.</description></item>
    /// </list>
    /// <para>
    /// All year expressions using digits may have up to 5 digits, with any year less than 50 being adjusted to being 
    /// in the 21st century, and any year less than 100 being adjusted to being in the 20th century.  The allowed range 
    /// of actual years is from 1000 to 2500.
    /// </para>
    /// </remarks>
    [TypeConverter(typeof(PointInTimeConverter))]
    public sealed class PointInTime : IEquatable<PointInTime>
    {
        #region Static and Constant Fields

        /// <summary>
        /// The point in time that represents empty.
        /// </summary>
        public static readonly PointInTime Empty = new PointInTime(string.Empty, CultureInfo.InvariantCulture);

        /// <summary>
        /// The maximum allowed year; years since this may not be represented.
        /// </summary>
        public const int MaximumAllowedYear = 2500;

        /// <summary>
        /// The minimum allowed 2 or 4 digit year.
        /// </summary>
        public const int MinimumAllowedYear = 1000;

        /// <summary>
        /// The minimum allowed year when you are selecting a year from a drop down of years.
        /// </summary>
        public const double MinimumAllowedSelectableYear = MinimumAllowedYear;

        /// <summary>
        /// The minimum allowed date when you are selecting a date from a date portlet.
        /// </summary>
        public static readonly DateTime MinimumAllowedSelectableDate = new DateTime(MinimumAllowedYear, 1, 1);

        /// <summary>
        /// "d" is the provider's short date pattern. The quoted ISO layout is fixed, so text like
        /// 2020-03-31 parses under any culture.
        /// </summary>
        private static readonly string[] LocalOrIsoFormat = new[] { "d", "yyyy'-'MM'-'dd" };

        /// <summary>
        /// The provider the cached year month pattern was computed for.
        /// </summary>
        private static IFormatProvider CachedYearMonthPatternProvider;

        /// <summary>
        /// The year month pattern computed for <see cref="CachedYearMonthPatternProvider"/>.
        /// </summary>
        private static string CachedYearMonthPattern;

        private static readonly object CachedYearMonthPatternLock = new object();

        /// <summary>
        /// Two digit years below this are taken to be in the 21st century.
        /// </summary>
        private const int Year1900Break = 50;

        #endregion

        #region Private Instance Fields

        /// <summary>
        /// True if the point in time is empty.
        /// </summary>
        private bool m_isEmpty;

        /// <summary>
        /// True if the month part of the date (and optional day) are relevant.  If false, then it is just a year reference.
        /// </summary>
        private bool m_isMonth;

        /// <summary>
        /// True if the date is an exact date, not just a part of a date.  If false then <see cref="m_day"/> is not relevant.
        /// </summary>
        private bool m_isDate;

        /// <summary>
        /// The year, only valid if <see cref="m_isEmpty"/> and <see cref="m_isAbsoluteOrRelativeIndex"/> are false.
        /// </summary>
        private int m_year;

        /// <summary>
        /// The month, only valid if <see cref="m_isMonth"/> is true.
        /// </summary>
        private int m_month;

        /// <summary>
        /// The day, only valid if <see cref="m_isDate"/> is true.
        /// </summary>
        private int m_day;

        /// <summary>
        /// True if the <see cref="m_period"/> field is relevant.
        /// </summary>
        private bool m_hasPeriod;

        /// <summary>
        /// The period in the year, only valid if <see cref="m_hasPeriod"/> is true.
        /// </summary>
        private int m_period;

        /// <summary>
        /// True if this is a reference to an index.
        /// </summary>
        /// <remarks>
        /// If true, <see cref="m_isRelative"/> may be either true or false.
        /// </remarks>
        private bool m_isAbsoluteOrRelativeIndex;

        /// <summary>
        /// If <see cref="m_isAbsoluteOrRelativeIndex"/> is true, this says whether the index is relative or absolute.
        /// </summary>
        private bool m_isRelative;

        /// <summary>
        /// If <see cref="m_isAbsoluteOrRelativeIndex"/> is true, this is the index.
        /// </summary>
        private int m_index;

        /// <summary>
        /// If <see cref="m_isAbsoluteOrRelativeIndex"/> and <see cref="m_isRelative"/> are true, this is the unit of <see cref="m_index"/>
        /// </summary>
        private PointInTimeRelativeUnit m_relativeUnit;

        /// <summary>
        /// The date, only valid if <see cref="m_isDate"/> and <see cref="m_isMonth"/> are true.
        /// </summary>
        private DateTime m_date;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PointInTime" /> class.
        /// </summary>
        /// <param name="text">The text to parse.</param>
        /// <remarks>
        /// This uses the <see cref="CultureInfo"/> format provider.  To reload the exact same time later, you should use the same
        /// culture info to keep the culture formatting constant.  Can be null or blank to denote an empty point in time.
        /// </remarks>
        public PointInTime(string text)
            : this(text, CultureInfo.CurrentCulture)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PointInTime" /> class.
        /// </summary>
        /// <param name="text">The text to parse.</param>
        /// <param name="cultureInfo">The culture info to use in parsing.</param>
        /// <remarks>
        /// To reload exactly the same point in time later, you should use the same culture info in 
        /// <see cref="PointInTime.ToString(IFormatProvider)" />.  If the <paramref name="cultureInfo"/> is null or has 
        /// an empty name, then we will use the default format provider as specified in 
        /// <see cref="PointInTime.ToInvariantString()" />.
        /// </remarks>
        public PointInTime(string text, CultureInfo cultureInfo)
        {
            // A null culture, or one with an empty name such as the invariant culture, is replaced
            // by culture 1053. ToInvariantString formats with that same culture, so invariant text
            // parses back to an equal value.
            ParseString(text, string.IsNullOrEmpty(cultureInfo?.Name) ? CultureInfo.GetCultureInfo(1053) : cultureInfo);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PointInTime" /> class.
        /// </summary>
        /// <param name="text">The text to parse.</param>
        /// <param name="formatProvider">The format provider: will be used to correctly format dates.</param>
        public PointInTime(string text, IFormatProvider formatProvider)
        {
            // The provider is used as given. An empty-named culture is swapped only when the
            // argument's static type is CultureInfo, which selects the other overload.
            ParseString(text, formatProvider);
        }

        /// <summary>
        /// Creates a point in time given a series calendar and index of that calendar.
        /// </summary>
        /// <param name="calendar">The calendar the <paramref name="index"/> uses.</param>
        /// <param name="index">The index of the calendar.</param>
        /// <exception cref="System.ArgumentNullException">The calendar must not be null.</exception>
        public PointInTime(SeriesCalendar calendar, int index)
        {
            ArgumentNullExceptionEx.ThrowIfNull(calendar, nameof(calendar));
            // On an ordinal calendar the value is kept as an absolute index with no date.
            if (calendar.Frequency == SeriesCalendarFrequency.Ordinal)
            {
                m_isAbsoluteOrRelativeIndex = true;
                m_index = index;
            }
            else if (calendar.Frequency == SeriesCalendarFrequency.Monthly ||
                calendar.Frequency == SeriesCalendarFrequency.Quarterly ||
                calendar.Frequency == SeriesCalendarFrequency.QuadMonthly ||
                calendar.Frequency == SeriesCalendarFrequency.BiMonthly ||
                calendar.Frequency == SeriesCalendarFrequency.SemiAnnual)
            {
                // Month-based frequencies keep only year and month. m_isDate stays false, so Date
                // and Day throw.
                m_date = calendar.GetTimeFromIndex(index);
                m_isMonth = true;
                m_year = m_date.Year;
                m_month = m_date.Month;
            }
            else if (calendar.Frequency == SeriesCalendarFrequency.Annual)
            {
                // Annual calendars keep only the year. m_date is filled, but no month or date flag
                // is set.
                m_date = calendar.GetTimeFromIndex(index);
                m_year = m_date.Year;
            }
            else
            {
                // All other frequencies keep the exact date.
                m_date = calendar.GetTimeFromIndex(index);
                m_isDate = true;
                m_isMonth = true;
                m_year = m_date.Year;
                m_month = m_date.Month;
                m_day = m_date.Day;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PointInTime" /> class.
        /// </summary>
        /// <param name="date">The date to use. This is an exactly specified date.</param>
        public PointInTime(DateTime date)
        {
            // Any time of day stays in m_date and takes part in Equals.
            m_date = date;
            m_isDate = true;
            m_isMonth = true;
            m_year = m_date.Year;
            m_month = m_date.Month;
            m_day = m_date.Day;
        }

        /// <summary>
        /// Creates a new point in time that is relative to another point in time.
        /// </summary>
        /// <param name="unit">The relative unit.</param>
        /// <param name="index">The index from the reference point.</param>
        /// <returns>A relative point in time.</returns>
        public static PointInTime CreateRelativePointInTime(PointInTimeRelativeUnit unit, int index)
        {
            // Parsing empty text clears every field. The initializer runs after the constructor,
            // so it can reset m_isEmpty. The unit and index are not validated.
            return new PointInTime(string.Empty, CultureInfo.InvariantCulture)
            {
                m_isEmpty = false,
                m_isRelative = true,
                m_isAbsoluteOrRelativeIndex = true,
                m_relativeUnit = unit,
                m_index = index
            };
        }

        /// <summary>
        /// Creates a point in time for a given year.
        /// </summary>
        /// <param name="year">The year.</param>
        /// <returns>A point in time representing that year.</returns>
        public static PointInTime CreateYearRangePointInTime(int year)
        {
            if (year < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(year), year, "The year must be >= 0");
            }

            // 0 to 49 become 2000 to 2049 and 50 to 99 become 1950 to 1999, so 7 gives 2007.
            // Unlike parsed years, the 1000 to 2499 range is not checked.
            return new PointInTime(string.Empty, CultureInfo.InvariantCulture) { m_isEmpty = false, m_year = AdjustYear(year) };
        }

        /// <summary>
        /// Creates a point in time for a given year and month.
        /// </summary>
        /// <param name="year">The year.</param>
        /// <param name="month">The month.</param>
        /// <returns>A point in time representing that year and month.</returns>
        public static PointInTime CreateYearMonthRangePointInTime(int year, int month)
        {
            if (year < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(year), year, "The year must be >= 0");
            }

            if ((month < 1) || (month > 12))
            {
                throw new ArgumentOutOfRangeException(nameof(month), month, "The month must be in the range 1-12");
            }

            PointInTime pit = new PointInTime(string.Empty, CultureInfo.InvariantCulture)
            {
                m_isEmpty = false,
                m_year = AdjustYear(year),
                m_isMonth = true,
                m_month = month
            };
            // m_date lets ToString use the year-month pattern. Adjusted years above 9999 make this
            // DateTime constructor throw.
            pit.m_date = new DateTime(pit.m_year, month, 1);
            return pit;
        }

        /// <summary>
        /// Creates a point in time for a given index, which is relative to the start of an ordinal time series.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>A point in time representing that index.</returns>
        public static PointInTime CreateIndexPointInTime(int index)
        {
            return new PointInTime(string.Empty, CultureInfo.InvariantCulture)
            {
                m_isEmpty = false,
                m_isAbsoluteOrRelativeIndex = true,
                m_index = index
            };
        }

        /// <summary>
        /// Creates a point in time for a nth month/period of the given year, 0 indexed.
        /// </summary>
        /// <param name="year">The year.</param>
        /// <param name="period">The 0-indexed month in that year.</param>
        /// <returns>A point in time representing that period for that year.</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// The year cannot be less than zero.
        /// or
        /// The period cannot be less than zero.
        /// </exception>
        public static PointInTime CreatePeriodInYearPointInTime(int year, int period)
        {
            if (year < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(year), year, "The year must be >= 0");
            }

            if (period < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(period), period, "The period must be >= 0");
            }

            // The period is 0-based here, while parsed text is 1-based. The year is stored raw and
            // adjusted on read.
            return new PointInTime(string.Empty, CultureInfo.InvariantCulture)
            {
                m_isEmpty = false,
                m_hasPeriod = true,
                m_period = period,
                m_year = year
            };
        }

        #endregion
        #region Properties

        /// <summary>
        /// Gets a value indicating whether this instance is empty.
        /// </summary>
        /// <value><c>true</c> if this instance is empty; otherwise, <c>false</c>.</value>
        public bool IsEmpty
        {
            get
            {
                return m_isEmpty;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has a date component.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has a date component; otherwise, <c>false</c>.
        /// </value>
        public bool HasDate
        {
            get 
            {
                return m_isDate;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has month component.
        /// </summary>
        /// <value><c>true</c> if this instance has month component; otherwise, <c>false</c>.</value>
        public bool HasMonth
        {
            get 
            {
                return m_isMonth;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has year component.
        /// </summary>
        /// <value><c>true</c> if this instance has year component; otherwise, <c>false</c>.</value>
        public bool HasYear
        {
            get 
            {
                // This is true for exact dates, months, periods and plain years, and false for
                // empty points and indices.
                return !m_isEmpty && !m_isAbsoluteOrRelativeIndex;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has a period component.
        /// </summary>
        /// <value><c>true</c> if this instance has period component; otherwise, <c>false</c>.</value>
        public bool HasPeriod
        {
            get 
            {
                return m_hasPeriod;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has index component.
        /// </summary>
        /// <value><c>true</c> if this instance has index component; otherwise, <c>false</c>.</value>
        public bool HasIndex
        {
            get 
            {
                return m_isAbsoluteOrRelativeIndex;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has a relative index.
        /// </summary>
        public bool IsRelative
        { 
            get 
            {
                return m_isAbsoluteOrRelativeIndex && m_isRelative;
            }
        }

        /// <summary>
        /// Gets the index relative unit, if this instance has a relative index.
        /// </summary>
        public PointInTimeRelativeUnit RelativeUnit
        {
            get 
            {
                return m_relativeUnit;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance should be applied on an ordinal series.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is empty or has an index; otherwise, <c>false</c>.
        /// </value>
        public bool WorksWithOrdinal
        { 
            get 
            {
                // Absolute indices never set m_relativeUnit, so they qualify only when the enum's
                // default value is Observation.
                return this.IsEmpty || (this.HasIndex && this.RelativeUnit == PointInTimeRelativeUnit.Observation);
            }
        }

        /// <summary>
        /// Gets the date.
        /// </summary>
        /// <value>The date.</value>
        /// <exception cref="System.InvalidOperationException">There is no date</exception>
        public DateTime Date
        {
            get 
            {
                if (!m_isDate)
                {
                    throw new InvalidOperationException("There is no date");
                }

                return m_date;
            }
        }

        /// <summary>
        /// Gets the day, if it is a real date.
        /// </summary>
        /// <value>The day.</value>
        /// <exception cref="System.InvalidOperationException">There is no date</exception>
        public int Day
        {
            get 
            {
                if (!m_isDate)
                {
                    throw new InvalidOperationException("There is no date");
                }

                return m_day;
            }
        }

        /// <summary>
        /// Gets the month of the year, if there is one.
        /// </summary>
        /// <value>The month.</value>
        /// <exception cref="System.InvalidOperationException">There is no month</exception>
        public int Month
        {
            get 
            {
                if (!m_isMonth)
                {
                    throw new InvalidOperationException("There is no month");
                }

                return m_month;
            }
        }

        /// <summary>
        /// Gets the year, if there is one.
        /// </summary>
        /// <value>The year.</value>
        /// <exception cref="System.InvalidOperationException">There is no year</exception>
        public int Year
        {
            get 
            {
                if (m_isEmpty || m_isAbsoluteOrRelativeIndex)
                {
                    throw new InvalidOperationException("There is no year");
                }

                // The year is adjusted on read because years from parsing and
                // CreatePeriodInYearPointInTime are stored as given, so a stored 7 reads as 2007.
                return AdjustYear(m_year);
            }
        }

        /// <summary>
        /// Gets the period as a 0-indexed number (e.g. 0 for JAN, 1 for FEB, ....).
        /// </summary>
        /// <value>The month.</value>
        /// <exception cref="System.InvalidOperationException">There is no period</exception>
        public int Period
        {
            get 
            {
                if (!HasPeriod)
                {
                    throw new InvalidOperationException("There is no period");
                }

                return m_period;
            }
        }

        /// <summary>
        /// Gets the index (possibly relative to the reference date).
        /// </summary>
        /// <value>The index.</value>
        /// <exception cref="System.InvalidOperationException">There is no index.</exception>
        public int Index
        {
            get
            {
                if (!HasIndex)
                {
                    throw new InvalidOperationException("There is no index.");
                }
                
                return m_index;
            }
        }

        #endregion
        #region Calendar Evaluation

        /// <summary>
        /// Gets the calendar index given the calendar.
        /// </summary>
        /// <param name="calendar">The calendar.</param>
        /// <param name="endOfInterval">True if we're evaluating a point in time at the end of the interval; false if at the start.</param>
        /// <returns>The index into the calendar.</returns>
        /// <exception cref="System.ArgumentNullException">The calendar must not be null.</exception>
        /// <exception cref="System.ArgumentException">Absolute indices and relative references can only be used with an ordinal time series.</exception>
        public int GetCalendarIndex(SeriesCalendar calendar, bool endOfInterval)
        {
            // The calendar's own frequency serves as the original frequency for "n" offsets.
            return this.GetCalendarIndex(calendar, calendar.Frequency, endOfInterval);
        }
        
        /// <summary>
        /// Gets the calendar index given the calendar.
        /// </summary>
        /// <param name="calendar">The calendar.</param>
        /// <param name="originalFrequency">The frequency of the time series the calendar is for.  This is useful for ordinal calendars
        /// with unit "Orginal Frequency" evaluation.</param>
        /// <param name="endOfInterval">True if we're evaluating a point in time at the end of the interval; false if at the start.</param>
        /// <returns>The index into the calendar.</returns>
        /// <exception cref="System.ArgumentNullException">The calendar must not be null.</exception>
        /// <exception cref="System.ArgumentException">Absolute indices and relative references can only be used with an ordinal time series.</exception>
        public int GetCalendarIndex(SeriesCalendar calendar, SeriesCalendarFrequency originalFrequency, bool endOfInterval)
        {
            ArgumentNullExceptionEx.ThrowIfNull(calendar, nameof(calendar));

            // Index points are resolved before the empty and ordinal checks, so they work with
            // every frequency. The result is clamped to ValidIndexRange: with range (0, 99), an
            // index of 150 gives 99 and -4 gives 0.
            if (m_isAbsoluteOrRelativeIndex)
            {
                Tuple<int, int> validRange = calendar.ValidIndexRange;
                return Math.Min(
                    Math.Max(m_isRelative ? GetRelativeIndex(calendar, originalFrequency) : m_index, validRange.Item1),
                    validRange.Item2);
            }

            // An empty point stands for the whole series. The start of the interval is the first
            // index, and the end is StartIndex + Count - 1, the last observation.
            if (m_isEmpty)
            {
                if (endOfInterval)
                {
                    return calendar.StartIndex + calendar.Count - 1;
                }
                else
                {
                    return calendar.StartIndex;
                }
            }

            // Everything left from here on is year or date based and has no position in an ordinal
            // calendar.
            if (calendar.Frequency == SeriesCalendarFrequency.Ordinal)
            {
                throw new ArgumentException("Only absolute indices and relative references can be used with an ordinal time series");
            }

            // An exact date goes straight to the calendar and skips the year clamping below.
            if (m_isDate)
            {
                return calendar.GetIndexFromTime(m_date);
            }

            // The year is forced strictly inside the allowed range. 1000 or lower becomes 1001,
            // and 2500 or higher becomes 2499, so the DateTime values built later stay valid.
            int adjustedYear = AdjustYear(m_year);
            if (adjustedYear <= PointInTime.MinimumAllowedYear)
            {
                adjustedYear = MinimumAllowedYear + 1;
            }
            else if (adjustedYear >= MaximumAllowedYear)
            {
                adjustedYear = MaximumAllowedYear - 1;
            }

            // Parsing never sets both a month and a period, so the order of these two checks only
            // matters for hand-built points.
            if (m_isMonth)
            {
                return GetIndexFromMonth(calendar, endOfInterval, adjustedYear);
            }

            // The period is clamped to the last ordinal of the year for the calendar's frequency.
            // For example, period 7 on a quarterly calendar becomes 3, the fourth quarter.
            if (m_hasPeriod)
            {
                int month;
                switch (calendar.Frequency)
                {
                    case SeriesCalendarFrequency.Annual:
                        month = 0;
                        break;
                    case SeriesCalendarFrequency.SemiAnnual:
                        month = Math.Min(m_period, 1);
                        break;
                    case SeriesCalendarFrequency.QuadMonthly:
                        month = Math.Min(m_period, 2);
                        break;
                    case SeriesCalendarFrequency.Quarterly:
                        month = Math.Min(m_period, 3);
                        break;
                    case SeriesCalendarFrequency.BiMonthly:
                        month = Math.Min(m_period, 5);
                        break;
                    case SeriesCalendarFrequency.Monthly:
                        month = Math.Min(m_period, 11);
                        break;
                    case SeriesCalendarFrequency.Weekly:
                        month = Math.Min(m_period, 52);
                        break;
                    case SeriesCalendarFrequency.Daily:
                        month = Math.Min(m_period, 365);
                        break;
                    default:
                        // Ordinal has already thrown above, so only frequencies outside this list
                        // reach here.
                        throw new InvalidOperationException("Unknown frequency for this function " + calendar.Frequency.ToString());
                }

                DateTime time = SeriesCalendarFormatter.GetDateFromOrdinalWithinYear(calendar.Frequency, adjustedYear, month);
                return calendar.GetIndexFromTime(time);
            }

            // A plain year picks the first or last period of that year.
            return GetIndexFromYear(calendar, endOfInterval, adjustedYear);
        }

        #endregion
        #region Formatting

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents this instance.</returns>
        public override string ToString()
        {
            return this.ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance using the invariant format.</returns>
        public string ToInvariantString()
        {
            // The isInvariant flag selects fixed sign formats for indices, and 1053 is the culture
            // the constructor uses for empty-named cultures.
            return this.ToString(CultureInfo.GetCultureInfo(1053), true);
        }

        /// <summary>
        /// Returns a value that represents this instance.  This will use the short date format for dates, and the 
        /// year / ordinal for other dates.  A culture with an empty name gives the invariant format.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public string ToString(IFormatProvider provider)
        {
            // An empty-named culture such as the invariant culture gets the invariant form,
            // matching what the constructor does when parsing.
            if (provider is CultureInfo info && string.IsNullOrEmpty(info.Name))
            {
                return this.ToInvariantString();
            }

            return this.ToString(provider, false);
        }
        /// <summary>
        /// Returns a value that represents this instance.
        /// </summary>
        /// <param name="provider">The format provider.  This may be a <see cref="CultureInfo"/>, or a date format info.</param>
        /// <param name="isInvariant">if set to <c>true</c> if the text is to be represented in its invariant format.</param>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        private string ToString(IFormatProvider provider, bool isInvariant)
        {
            if (m_isEmpty)
            {
                return string.Empty;
            }

            if (m_isAbsoluteOrRelativeIndex)
            {
                if (m_isRelative)
                {
                    string number;
                    if (isInvariant)
                    {
                        // The quoted signs keep the text independent of the culture's sign
                        // symbols. 5 gives "+5", -5 gives "-5" and 0 gives "+0".
                        number = m_index.ToString("'+'#;'-'#;'+0'", provider);
                    }
                    else
                    {
                        // A leading "+" is added for zero and positive offsets because ParseString
                        // treats text as relative only when it starts with '+' or '-'. Without it,
                        // "+5y" would be written as "5y", which fails to parse.
                        number = m_index.ToString(provider);
                        if (m_index >= 0)
                        {
                            number = "+" + number;
                        }
                    }

                    switch (m_relativeUnit)
                    {
                        case PointInTimeRelativeUnit.Year: return number + "y";
                        case PointInTimeRelativeUnit.Quarter: return number + "q";
                        case PointInTimeRelativeUnit.Month: return number + "m";
                        case PointInTimeRelativeUnit.Week: return number + "w";
                        case PointInTimeRelativeUnit.Day: return number + "d";
                        case PointInTimeRelativeUnit.OriginalFrequency: return number + "n";
                        // Observation has no suffix. ParseRelativeUnit returns Observation
                        // whenever the text ends in a digit.
                        case PointInTimeRelativeUnit.Observation: return number;
                        default: return number;
                    }
                }
                else
                {
                    // The '#' prefix is what ParseString uses to recognise an absolute index. The
                    // invariant format writes 0 as "0" and -5 as "-5".
                    return '#' + (isInvariant ? m_index.ToString("0;'-'#", provider) : m_index.ToString(provider));
                }
            }

            if (m_isDate)
            {
                // This uses the provider's short date pattern, which parses back through
                // LocalOrIsoFormat when the same provider is used.
                return m_date.ToString("d", provider);
            }

            if (m_isMonth)
            {
                // Every path that sets m_isMonth also sets m_date, so it can be formatted here.
                string pattern = GetYearMonthPattern(provider);
                return m_date.ToString(pattern, provider);
            }

            int adjustedYear = AdjustYear(m_year);
            if (m_hasPeriod)
            {
                // The period is stored 0-based and written 1-based. Year 7 with period 0 gives
                // "2007:1".
                return string.Format(provider, "{0}:{1}", adjustedYear, m_period + 1);
            }

            return string.Format(provider, "{0}", m_year);
        }

        /// <summary>
        /// From invariant string.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns>The point in time.</returns>
        public static PointInTime FromInvariantString(string text)
        {
            // Blank text returns the shared Empty instance instead of parsing.
            if (string.IsNullOrWhiteSpace(text))
            {
                return PointInTime.Empty;
            }

            // The constructor maps the invariant culture to 1053, the same culture
            // ToInvariantString formats with.
            return new PointInTime(text, CultureInfo.InvariantCulture);
        }
        #endregion
        #region Parsing
        /// <summary>
        /// Parses a relative unit into the string by stripping off the unit character from the end, and determing the unit
        /// it pointed at.
        /// </summary>
        /// <param name="text">The text.  If this ends in a digit, no processing is done and <see cref="PointInTimeRelativeUnit.Observation"/> is
        /// returned.</param>
        /// <returns>The relative unit, and the text with the unit character stripped off.</returns>
        internal static (PointInTimeRelativeUnit Unit, string Text) ParseRelativeUnit(string text)
        {
            // The text must be non-empty; an empty string throws on the index below. ParseString
            // only calls this with text that starts with a sign.
            int end = text.Length - 1;
            char unit = text[end];
            if (char.IsDigit(unit))
            {
                return (PointInTimeRelativeUnit.Observation, text);
            }

            // The suffix is case-insensitive: "-3Y" gives (Year, "-3").
            switch (char.ToLowerInvariant(unit))
            {
                case 'y':
                    return (PointInTimeRelativeUnit.Year, text.Substring(0, end));
                case 'q':
                    return (PointInTimeRelativeUnit.Quarter, text.Substring(0, end));
                case 'm':
                    return (PointInTimeRelativeUnit.Month, text.Substring(0, end));
                case 'w':
                    return (PointInTimeRelativeUnit.Week, text.Substring(0, end));
                case 'd':
                    return (PointInTimeRelativeUnit.Day, text.Substring(0, end));
                case 'n':
                    return (PointInTimeRelativeUnit.OriginalFrequency, text.Substring(0, end));
                default:
                    // Any other trailing letter is rejected.
                    throw new ArgumentOutOfRangeException(nameof(text), unit, "Unknown unit for relative reference");
            }
        }
        #endregion
        /// <summary>
        /// Parses a single string argument.
        /// </summary>
        /// <param name="text">The text to parse. Null or empty strings are considered empty.</param>
        /// <param name="formatProvider">The format provider.  This may either be a <see cref="CultureInfo"/>, or a <see cref="DateTimeFormatInfo"/>.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// Text cannot contain more than one ':'
        /// or
        /// Relative point in time out of range
        /// </exception>
        private void ParseString(string text, IFormatProvider formatProvider)
        {
            // Null, empty and all-blank text give an empty point, and every other flag stays
            // false.
            if (text == null)
            {
                m_isEmpty = true;
                return;
            }

            text = text.Trim();
            if (string.IsNullOrEmpty(text))
            {
                m_isEmpty = true;
                return;
            }

            // The rest of the text must be a bare integer. A lone "#" or any suffix makes
            // int.Parse throw.
            if (text[0] == '#')
            {
                m_isAbsoluteOrRelativeIndex = true;
                this.m_index = int.Parse(text.Substring(1, text.Length - 1), NumberStyles.Integer, formatProvider);
                return;
            }

            // The full date is tried before year and month, so short-date text is never read as a
            // month. Dates must fall in years 1000 to 2499.
            if (DateTime.TryParseExact(text, LocalOrIsoFormat, formatProvider, DateTimeStyles.None, out m_date))
            {
                VerifyValidYear(this.m_date.Year);
                m_year = m_date.Year;
                m_month = m_date.Month;
                m_day = m_date.Day;
                m_isDate = true;
                m_isMonth = true;
                return;
            }

            string yearMonthPattern = GetYearMonthPattern(formatProvider);
            // "Y" is the culture's own year-month pattern. The second pattern is the short date
            // pattern with its day sections removed.
            if (DateTime.TryParseExact(text, new[] { "Y", yearMonthPattern }, formatProvider, DateTimeStyles.None, out m_date))
            {
                VerifyValidYear(this.m_date.Year);
                this.m_year = m_date.Year;
                this.m_month = m_date.Month;
                this.m_isMonth = true;
                return;
            }

            // This is only reached for text that is neither a date nor a year and month. A single
            // ':' separates the year from a 1-based period.
            string[] periodSplit = text.Split(StringUtilities.ColonSeparator);
            if (periodSplit.Length > 2)
            {
                throw new ArgumentOutOfRangeException(nameof(text), text, "Text cannot contain more than one ':'");
            }

            string yearText = periodSplit[0];
            // A leading sign marks an offset from the last observation: "+5" is relative, while
            // "5" is a plain year. Text beginning with ':' leaves yearText empty, and the index
            // access throws.
            bool isRelative = yearText[0] == '-' || yearText[0] == '+';
            if (isRelative)
            {
                (PointInTimeRelativeUnit unit, string txt) = ParseRelativeUnit(yearText);
                m_relativeUnit = unit;
                yearText = txt;
            }

            // The ±100000 bound applies both to relative offsets and to plain years.
            int year = int.Parse(yearText, NumberStyles.Integer, formatProvider);
            if (year < -100000 || year > 100000)
            {
                throw new ArgumentOutOfRangeException(nameof(text), text, "Relative point in time out of range");
            }

            // A relative value stores its signed number as the index. The unit was already taken
            // from its suffix.
            if (isRelative)
            {
                m_index = year;
                m_isAbsoluteOrRelativeIndex = true;
                m_isRelative = true;
                return;
            }

            // With a period, the year is range-checked after two-digit adjustment. "7:2" checks
            // 2007 and stores period 1. A plain year has no range check here.
            if (periodSplit.Length != 1)
            {
                VerifyValidYear(AdjustYear(year));
                m_hasPeriod = true;
                // "0" becomes -1 and is rejected. There is no upper bound here; GetCalendarIndex
                // clamps it per frequency.
                m_period = int.Parse(periodSplit[1], NumberStyles.Integer, formatProvider) - 1;
                if (m_period < 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(text), text, "The period must be greater than zero.");
                }
            }

            // The year is stored as typed, for example 7. Year, GetCalendarIndex and
            // ToString(period) apply AdjustYear when they read it.
            m_year = year;
        }

        /// <summary>
        /// Gets the year month pattern from the culture info.  This is just the short date pattern with the day 
        /// sections stripped off.
        /// </summary>
        /// <param name="provider">The format provider; the current culture is used if this is null.</param>
        /// <returns>
        /// The year and month formatting pattern in the current culture.
        /// </returns>
        public static string GetYearMonthPattern(IFormatProvider provider)
        {
            if (provider == null)
            {
                provider = CultureInfo.CurrentCulture;
            }

            // This is a single-entry cache compared by reference. Another provider instance for
            // the same culture recomputes and replaces it.
            lock (CachedYearMonthPatternLock)
            {
                if (CachedYearMonthPatternProvider == provider)
                {
                    return CachedYearMonthPattern;
                }
            }

            // The provider must supply a DateTimeFormatInfo for this cast and the member accesses
            // below.
            DateTimeFormatInfo cultureFormat = (DateTimeFormatInfo)provider.GetFormat(typeof(DateTimeFormatInfo));
            string pattern = string.Empty;
            // Sections containing 'd' are dropped whole. "dd/MM/yyyy" with "/" gives "MM/yyyy",
            // and "yyyy-MM-dd" with "-" gives "yyyy-MM".
            string[] sections = cultureFormat.ShortDatePattern.Split(new[] { cultureFormat.DateSeparator }, StringSplitOptions.None);
            foreach (string section in sections)
            {
                if (!section.Contains("d"))
                {
                    if (pattern.Length > 0)
                    {
                        pattern += cultureFormat.DateSeparator;
                    }

                    pattern += section;
                }
            }

            lock (CachedYearMonthPatternLock)
            {
                CachedYearMonthPatternProvider = provider;
                CachedYearMonthPattern = pattern;
            }
            return pattern;
        }

        /// <summary>
        /// Gets the index from month.
        /// </summary>
        /// <param name="calendar">The calendar.</param>
        /// <param name="endOfInterval">True if endOfInterval.</param>
        /// <param name="adjustedYear">The year.</param>
        /// <returns>The index from the month part of this point in time.</returns>
        /// <exception cref="System.ArgumentException">A date cannot be used with an ordinal time series.</exception>
        private int GetIndexFromMonth(SeriesCalendar calendar, bool endOfInterval, int adjustedYear)
        {
            // For monthly or coarser calendars, the first day of the month falls in the period
            // that contains it.
            switch (calendar.Frequency)
            {
                case SeriesCalendarFrequency.Ordinal:
                    throw new ArgumentException("A date cannot be used with an ordinal time series");
                case SeriesCalendarFrequency.Annual:
                case SeriesCalendarFrequency.SemiAnnual:
                case SeriesCalendarFrequency.Quarterly:
                case SeriesCalendarFrequency.QuadMonthly:
                case SeriesCalendarFrequency.BiMonthly:
                case SeriesCalendarFrequency.Monthly:
                    {
                        DateTime day = new DateTime(adjustedYear, m_month, 1);
                        return calendar.GetIndexFromTime(day);
                    }

                // For finer calendars, the answer is the first or last period whose Thursday, from
                // GetTimeFromIndexWeeklyAsThursday, falls in the month.
                default:
                    {
                        int year = adjustedYear;
                        int month = m_month;

                        // The end of the interval starts at the first day of the next month and
                        // walks back. March 2020 starts at 1 April 2020, and December wraps to 1
                        // January of the next year.
                        if (endOfInterval)
                        {
                            ++month;
                            if (month > 12)
                            {
                                ++year;
                                month = 1;
                            }
                        }

                        DateTime firstMonth = new DateTime(year, month, 1);
                        int index = calendar.GetIndexFromTime(firstMonth);
                        int candidateIndex;
                        DateTime candidateTime;
                        int candidateYear;
                        int candidateMonth;

                        if (endOfInterval)
                        {
                            candidateIndex = index;

                            // Each step moves one period earlier, so the Thursday's year
                            // eventually drops below year and the loop ends.
                            while (true)
                            {
                                candidateTime = calendar.GetTimeFromIndexWeeklyAsThursday(candidateIndex);
                                candidateYear = candidateTime.Year;

                                if (candidateYear == adjustedYear)
                                {
                                    candidateMonth = candidateTime.Month;
                                    if (candidateMonth < m_month)
                                    {
                                        // If no Thursday falls in the month, the fallback is the
                                        // period containing the first day of the following month.
                                        return index;
                                    }
                                    else if (candidateMonth == m_month)
                                    {
                                        return candidateIndex;
                                    }
                                }

                                if (candidateYear < year)
                                {
                                    return index;
                                }

                                candidateIndex--;
                            }
                        }
                        else
                        {
                            // The start of the interval walks forward from the period containing
                            // the 1st of the month until a Thursday lands in it.
                            candidateIndex = index;
                            while (true)
                            {
                                candidateTime = calendar.GetTimeFromIndexWeeklyAsThursday(candidateIndex);
                                candidateYear = candidateTime.Year;

                                if (candidateYear == adjustedYear)
                                {
                                    candidateMonth = candidateTime.Month;
                                    if (candidateMonth > m_month)
                                    {
                                        // If the Thursday has already passed the month, the
                                        // fallback is the period containing the 1st.
                                        return index;
                                    }
                                    else if (candidateMonth == m_month)
                                    {
                                        return candidateIndex;
                                    }
                                }

                                if (candidateYear > year)
                                {
                                    return index;
                                }

                                candidateIndex++;
                            }
                        }
                    }
            }
        }

        /// <summary>
        /// Gets the index from year.
        /// </summary>
        /// <param name="calendar">The calendar.</param>
        /// <param name="endOfInterval">True if endOfInterval.</param>
        /// <param name="adjustedYear">The year.</param>
        /// <returns>The index from the year part of this point in time.</returns>
        private static int GetIndexFromYear(SeriesCalendar calendar, bool endOfInterval, int adjustedYear)
        {
            // The end of the interval starts from 1 January of the following year and walks back,
            // so 2020 starts at 1 January 2021.
            DateTime firstMonth = new DateTime(endOfInterval? adjustedYear + 1 : adjustedYear, 1, 1);
            int index = calendar.GetIndexFromTime(firstMonth);
            int candidateIndex;
            DateTime candidateTime;
            int candidateYear;

            if (endOfInterval)
            {
                candidateIndex = index;

                while (true)
                {
                    candidateTime = calendar.GetTimeFromIndexWeeklyAsThursday(candidateIndex);
                    candidateYear = candidateTime.Year;

                    if (adjustedYear == candidateYear)
                    {
                        return candidateIndex;
                    }

                    if (candidateYear < adjustedYear)
                    {
                        // If no period's Thursday falls in the year, the fallback is the period
                        // containing 1 January of the next year.
                        return index;
                    }

                    candidateIndex--;
                }
            }
            else
            {
                // The start of the interval walks forward from the period containing 1 January
                // until its Thursday is in the year.
                candidateIndex = index;
                while (true)
                {
                    candidateTime = calendar.GetTimeFromIndexWeeklyAsThursday(candidateIndex);
                    candidateYear = candidateTime.Year;
                    if (adjustedYear == candidateYear)
                    {
                        return candidateIndex;
                    }

                    if (candidateYear > adjustedYear)
                    {
                        return index;
                    }

                    candidateIndex++;
                }
            }
        }

        /// <summary>
        /// Adjusts the year.
        /// </summary>
        /// <param name="year">The year.</param>
        /// <returns>If the year is in the range 00 to 49, then we will return 2000 to 2049.  If it is 
        /// 50 to 99 inclusive, then we return 1950 to 1999 inclusive.</returns>
        private static int AdjustYear(int year)
        {
            // Negative values also land here, so -3 gives 1997.
            if (year < Year1900Break)
            {
                return year + 2000;
            }

            if (year < 100)
            {
                return year + 1900;
            }

            // Years 100 to 999 pass through unchanged, below MinimumAllowedYear.
            return year;
        }

        /// <summary>
        /// Verifies the valid year.
        /// </summary>
        /// <param name="year">The year.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">The year must be at least 1000 and below 2500.</exception>
        private static void VerifyValidYear(int year)
        {
            // The lower bound is inclusive and the upper bound exclusive: 1000 and 2499 pass, 999
            // and 2500 throw.
            if (year >= PointInTime.MaximumAllowedYear || year < MinimumAllowedYear)
            {
                throw new ArgumentOutOfRangeException(nameof(year), year, string.Format(CultureInfo.CurrentCulture, "The year must be between {0} and {1}", MinimumAllowedYear, MaximumAllowedYear));
            }
        }

        /// <summary>
        /// Gets the calendar index that the relative index refers to.
        /// </summary>
        /// <param name="calendar">The calendar.</param>
        /// <param name="originalFrequency">The frequency used for the original frequency unit.</param>
        /// <returns>The index into the calendar.</returns>
        private int GetRelativeIndex(SeriesCalendar calendar, SeriesCalendarFrequency originalFrequency)
        {
            // This counts from the last observation, where 0 is the last index. With StartIndex
            // 10, Count 5 and index -2, the result is 12. It works on ordinal calendars too.
            if (m_relativeUnit == PointInTimeRelativeUnit.Observation)
            {
                return calendar.StartIndex + calendar.Count + m_index - 1;
            }

            if (calendar.Frequency == SeriesCalendarFrequency.Ordinal)
            {
                throw new ArgumentException("Only absolute indices and relative references can be used with an ordinal time series");
            }

            // Date units are measured from the time of the last observation.
            DateTime lastTime = calendar.GetTimeFromIndex(calendar.StartIndex + calendar.Count - 1);
            if (m_relativeUnit == PointInTimeRelativeUnit.Year)
            {
                // AddYears and AddMonths clamp the day to the target month's length, so 31 March
                // minus one month gives the last day of February.
                return calendar.GetIndexFromTime(lastTime.AddYears(m_index));
            }

            if (m_relativeUnit == PointInTimeRelativeUnit.Quarter)
            {
                return calendar.GetIndexFromTime(lastTime.AddMonths(m_index * 3));
            }

            if (m_relativeUnit == PointInTimeRelativeUnit.Month)
            {
                return calendar.GetIndexFromTime(lastTime.AddMonths(m_index));
            }

            if (m_relativeUnit == PointInTimeRelativeUnit.Week)
            {
                return calendar.GetIndexFromTime(lastTime.AddDays(m_index * 7));
            }

            if (m_relativeUnit == PointInTimeRelativeUnit.Day)
            {
                return calendar.GetIndexFromTime(lastTime.AddDays(m_index));
            }

            if (m_relativeUnit == PointInTimeRelativeUnit.OriginalFrequency)
            {
                // One step is one period of the series' own frequency. For example, -2n on a
                // quarterly series moves back six months.
                switch (originalFrequency)
                {
                    case SeriesCalendarFrequency.Annual:
                        return calendar.GetIndexFromTime(lastTime.AddYears(m_index));
                    case SeriesCalendarFrequency.SemiAnnual:
                        return calendar.GetIndexFromTime(lastTime.AddMonths(m_index * 6));
                    case SeriesCalendarFrequency.QuadMonthly:
                        return calendar.GetIndexFromTime(lastTime.AddMonths(m_index * 4));
                    case SeriesCalendarFrequency.Quarterly:
                        return calendar.GetIndexFromTime(lastTime.AddMonths(m_index * 3));
                    case SeriesCalendarFrequency.BiMonthly:
                        return calendar.GetIndexFromTime(lastTime.AddMonths(m_index * 2));
                    case SeriesCalendarFrequency.Monthly:
                        return calendar.GetIndexFromTime(lastTime.AddMonths(m_index));
                    case SeriesCalendarFrequency.Weekly:
                        return calendar.GetIndexFromTime(lastTime.AddDays(m_index * 7));
                    case SeriesCalendarFrequency.Daily:
                        return calendar.GetIndexFromTime(lastTime.AddDays(m_index));
                    default:
                        throw new InvalidOperationException("Unexpected relative unit: " + originalFrequency.ToString());
                }
            }

            throw new InvalidOperationException("Unexpected relative unit: " + m_relativeUnit.ToString());
        }

        #region IEquatable<PointInTime> Members
        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
        /// </returns>
        public bool Equals(PointInTime other)
        {
            if (other == null)
            {
                return false;
            }

            if (object.ReferenceEquals(this, other))
            {
                return true;
            }

            // An empty point equals only another empty point.
            if (m_isEmpty != other.m_isEmpty)
            {
                return false;
            }

            if (m_isEmpty)
            {
                return true;
            }

            if (m_isAbsoluteOrRelativeIndex != other.m_isAbsoluteOrRelativeIndex)
            {
                return false;
            }

            if (m_isRelative != other.m_isRelative)
            {
                return false;
            }

            // The unit is compared only for relative indices, since absolute indices never set it.
            if (m_isAbsoluteOrRelativeIndex && m_isRelative && m_relativeUnit != other.m_relativeUnit)
            {
                return false;
            }

            if (m_isAbsoluteOrRelativeIndex)
            {
                return m_index == other.m_index;
            }

            if (m_isDate != other.m_isDate)
            {
                return false;
            }

            // Exact dates compare the whole DateTime, including any time of day kept by the
            // DateTime constructor.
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
                return m_year == other.m_year && m_period == other.m_period;
            }
            
            // Month points compare year and month only; m_date is not compared.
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
        #endregion
        #region Derived from Object Overriden Methods
        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns><c>true</c> if the specified object  is equal to the current object; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as PointInTime);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
        /// </returns>
        public override int GetHashCode()
        {
            // The branches follow the same order as Equals, so each kind hashes the fields that
            // distinguish it.
            if (m_isEmpty)
            {
                return m_isEmpty.GetHashCode();
            }

            if (m_isAbsoluteOrRelativeIndex)
            {
                return m_isEmpty.GetHashCode() ^ m_isAbsoluteOrRelativeIndex.GetHashCode() ^ m_isRelative.GetHashCode() ^ m_index.GetHashCode()
                    ^  m_relativeUnit.GetHashCode();
            }

            if (m_isDate)
            {
                return m_isEmpty.GetHashCode() ^ m_isAbsoluteOrRelativeIndex.GetHashCode() ^ m_isRelative.GetHashCode() ^ m_index.GetHashCode()
                    ^ m_isDate.GetHashCode() ^ m_date.GetHashCode();
            }

            if (m_hasPeriod)
            {
                return m_isEmpty.GetHashCode() ^ m_isAbsoluteOrRelativeIndex.GetHashCode() ^ m_isRelative.GetHashCode() ^ m_index.GetHashCode()
                    ^ m_isDate.GetHashCode() ^ m_hasPeriod.GetHashCode() ^ m_year.GetHashCode() ^ m_period.GetHashCode(); ;
            }

            if (m_isMonth)
            {
                return m_isEmpty.GetHashCode() ^ m_isAbsoluteOrRelativeIndex.GetHashCode() ^ m_isRelative.GetHashCode() ^ m_index.GetHashCode()
                    ^ m_isDate.GetHashCode() ^ m_hasPeriod.GetHashCode() ^ m_year.GetHashCode() ^ m_month.GetHashCode(); ;
            }

            return m_isEmpty.GetHashCode() ^ m_isAbsoluteOrRelativeIndex.GetHashCode() ^ m_isRelative.GetHashCode() ^ m_index.GetHashCode()
                ^ m_isDate.GetHashCode() ^ m_hasPeriod.GetHashCode() ^ m_year.GetHashCode();
        }
        #endregion
        /// <summary>
        /// Implements the operator ==
        /// </summary>
        /// <param name="pointInTime1">The point in time.</param>
        /// <param name="pointInTime2">The point in time.</param>
        /// <returns>
        /// The result of the operator.
        /// </returns>
        public static bool operator ==(PointInTime pointInTime1, PointInTime pointInTime2)
        {
            // Using 'is null' instead of == keeps these checks from calling this operator again.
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
        /// Implements the operator !=
        /// </summary>
        /// <param name="pointInTime1">The point in time.</param>
        /// <param name="pointInTime2">The point in time.</param>
        /// <returns>
        /// The result of the operator.
        /// </returns>
        public static bool operator !=(PointInTime pointInTime1, PointInTime pointInTime2)
        {
            // This is defined through == so the two operators always agree, including for nulls.
            return !(pointInTime1 == pointInTime2);
        }
    }
}
