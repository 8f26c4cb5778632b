using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Belnetor.ComApi
{
    #region exposed types
    /// <summary>
    /// Missing value methods.
    /// </summary>
    [Guid("79BFFDA8-F4C5-423A-B1AC-CB7BF6446C5E")]
    [ComVisible(true)]
    [Description("Missing value methods.")]
    public enum SeriesMissingValueMethod
    {
        /// <summary>
        /// The numeric values are part of the COM contract, so clients may hold them as raw
        /// integers. New members must be appended at the end, and existing members must never be
        /// reordered or removed. None = 0 is the default for an unset field.
        /// </summary>
        None = 0,
        Auto,
        PreviousValue,
        ZeroValue,
        LinearInterpolation,
    }

    /// <summary>
    /// Methods for converting to lower frequency.
    /// </summary>
    [Guid("65EA833E-F3D2-49F3-A430-88FCA21040E5")]
    [ComVisible(true)]
    [Description("Methods for converting to lower frequency.")]
    public enum SeriesToLowerFrequencyMethod
    {
        /// <summary>
        /// Auto = 0 makes the automatic method the default when a client never sets this property.
        /// Members that follow are numbered implicitly, so inserting one in the middle would shift
        /// every later value seen by COM clients.
        /// </summary>
        Auto = 0,
        Last,
        First,
        Flow,
        PercentageChange,
        Highest,
        Lowest,
        Average,
        ConditionalPercentageChange
    }

    /// <summary>
    /// Methods for converting to higer frequency.
    /// </summary>
    [Guid("8F812349-F66C-489C-85DC-17EE404DAF9D")]
    [ComVisible(true)]
    [Description("Methods for converting to higer frequency.")]
    public enum SeriesToHigherFrequencyMethod
    {
        /// <summary>
        /// Auto = 0 is the default here as well. PercentageChange and ConditionalPercentageChange
        /// also appear in SeriesToLowerFrequencyMethod, but under different numbers (3 and 8 there,
        /// versus 7 and 8 here), so values must not be cast from one enum to the other.
        /// </summary>
        Auto = 0,
        Same,
        Distribute,
        PercentageChange,
        LinearInterpolation,
        Pulse,
        QuadraticDistribution,
        CubicInterpolation,
        ConditionalPercentageChange,
    }

    /// <summary>
    /// Type of partial period method when converting to lower frequency.
    /// </summary>
    [Guid("E6DF5CCB-0090-4395-8F84-8C08EC0BDB8B")]
    [ComVisible(true)]
    [Description("Type of partial period method when converting to lower frequency.")]
    public enum SeriesPartialPeriodsMethod
    {
        /// <summary>
        /// None = 0 is the default, so no partial-period handling happens unless a client chooses a
        /// method. This differs from the conversion enums, where Auto is 0.
        /// </summary>
        None = 0,
        Auto,
        RepeatLastValue,
        FlowCurrentSum,
        PastRateOfChange,
        Zero
    }

    /// <summary>
    /// The frequency of a Quanovel series.
    /// </summary>
    [Guid("D6FF1070-1222-4CEB-AC33-849E06F5AAF4")]
    [ComVisible(true)]
    [Description("The frequency of a Quanovel series.")]
    public enum SeriesFrequency
    {
        /// <summary>
        /// The concrete frequencies run from 1 (Annual) to 8 (Daily) in order of growing frequency,
        /// so a larger value means more observations per year. There is no member with value 0, so
        /// a default-initialised field of this type holds no named frequency.
        /// </summary>
        Annual = 1,
        SemiAnnual = 2,
        QuadMonthly = 3,
        Quarterly = 4,
        BiMonthly = 5,
        Monthly = 6,
        Weekly = 7,
        Daily = 8,

        /// <summary>
        /// Lowest and Highest sit at 100 and 101, far from the concrete frequencies 1 to 8, so new
        /// concrete frequencies can be added below 100 without renumbering them. Their values cross
        /// the COM boundary, so existing numbers must never change.
        /// </summary>
        Lowest = 100,
        Highest = 101,
    }


    /// <summary>
    /// A bitmask for the weekday used in a Quanovel daily time series.
    /// </summary>
    [Guid("AC56280B-7D74-4D3D-B825-3FF15C496B09")]
    [ComVisible(true)]
    [Description("A bitmask for the weekday used in a Quanovel daily time series.")]
    [Flags()]
    public enum SeriesWeekdays
    {
        /// <summary>
        /// Each weekday owns one bit, from Sunday = 1 up to Saturday = 64, so any set of days fits
        /// in the low seven bits. For example, MondayToFriday is 2 + 4 + 8 + 16 + 32 = 62.
        /// </summary>
        Sunday = 1,
        Monday = 2,
        Tuesday = 4,
        Wednesday = 8,
        Thursday = 16,
        Friday = 32,
        Saturday = 64,

        /// <summary>
        /// The combined members are plain unions of the single-day bits. FullWeek is 127,
        /// SaturdayToThursday is 95 (all days but Friday), and SundayToThursday is 31. Callers may
        /// also pass any other combination, since the enum carries the Flags attribute.
        /// </summary>
        FullWeek = Sunday | Monday | Tuesday | Wednesday | Thursday | Friday | Saturday,
        MondayToFriday = Monday | Tuesday | Wednesday | Thursday | Friday,
        /// <summary>
        /// SaturdayToThursday and SaturdayToWednesday list Saturday first, but bit order does not
        /// matter. SaturdayToWednesday = 64 + 1 + 2 + 4 + 8 = 79.
        /// </summary>
        SaturdayToThursday = Saturday | Sunday | Monday | Tuesday | Wednesday | Thursday,
        SaturdayToWednesday = Saturday | Sunday | Monday | Tuesday | Wednesday,
        SundayToThursday = Sunday | Monday | Tuesday | Wednesday | Thursday,
        /// <summary>
        /// MondayToThursdayAndSaturday is not a contiguous range. It equals 2 + 4 + 8 + 16 + 64 =
        /// 94.
        /// </summary>
        MondayToThursdayAndSaturday = Monday | Tuesday | Wednesday | Thursday | Saturday
    }

    /// <summary>
    /// The type of a metadata value. These values corresponds to the COM VARIANT data types.
    /// </summary>
    [Guid("159BB455-95A1-4D4C-A72D-CB1724BEDFE7")]
    [ComVisible(true)]
    [Description("The type of a metadata value. These values corresponds to the COM VARIANT data types.")]
    public enum MetadataValueType
    {
        /// <summary>
        /// A 32-bit signed integer. VT_I4.
        /// </summary>
        [Description("A 32-bit signed integer. VT_I4.")]
        Int = 3,

        /// <summary>
        /// A 64-bit floating point number. VT_R8.
        /// </summary>
        [Description("A 64-bit floating point number. VT_R8.")]
        Double = 5,

        /// <summary>
        /// A date. VT_DATE.
        /// </summary>
        [Description("A date. VT_DATE.")]
        Date = 7,

        /// <summary>
        /// A unicode string. VT_BSTR.
        /// </summary>
        [Description("A unicode string. VT_BSTR.")]
        String = 8,

        /// <summary>
        /// A boolean value where -1 is True and 0 is False. VT_BOOL.
        /// </summary>
        [Description("A boolean value where -1 is True and 0 is False. VT_BOOL.")]
        Bool = 11,

    }

    /// <summary>
    /// Interface for a Quanovel series request.
    /// </summary>
    [Guid("C4846506-04FE-42FA-895D-71DD25EB8845")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Description("Interface for a Quanovel series request.")]
    public interface ISeriesRequest
    {
        /// <summary>
        /// Add a series to the list.
        /// </summary>
        [Description("Add a series to the list.")]
        [DispId(0)]
        ISeriesExpression AddSeries(string name);

        /// <summary>
        /// A list of the added series.
        /// </summary>
        [Description("A list of the added series.")]
        [DispId(1)]
        ISeriesExpression[] AddedSeries { get; }

        /// <summary>
        /// The calendar frequency.
        /// </summary>
        [Description("The calendar frequency.")]
        [DispId(2)]
        SeriesFrequency Frequency { get; set; }

        /// <summary>
        /// The calendar merge mode.
        /// </summary>
        [Description("The calendar merge mode.")]
        [DispId(3)]
        CalendarMergeMode CalendarMergeMode { get; set; }

        /// <summary>
        /// The days of the week used for daily series when the calendar merge mode is set to FullCalendar.
        /// </summary>
        [Description("The days of the week used for daily series when the calendar merge mode is set to FullCalendar.")]
        [DispId(4)]
        SeriesWeekdays Weekdays { get; set; }

        /// <summary>
        /// The currency to use for currency conversion or an empty string for no conversion.
        /// </summary>
        [Description("The currency to use for currency conversion or an empty string for no conversion.")]
        [DispId(5)]
        string Currency { get; set; }

        /// <summary>
        /// The start date mode
        /// </summary>
        [Description("The start date mode")]
        [DispId(6)]
        CalendarDateMode StartDateMode { get; set; }

        /// <summary>
        /// The start date of the series or empty for automatically selection according to mode.
        /// </summary>
        [Description("The start date of the series or empty for automatically selection according to mode.")]
        [DispId(7)]
        object StartDate { get; set; }

        /// <summary>
        /// The end date mode
        /// </summary>
        [Description("The end date mode")]
        [DispId(8)]
        CalendarDateMode EndDateMode { get; set; }

        /// <summary>
        /// The end date of the series or empty for automatically selection according to mode.
        /// </summary>
        [Description("The end date of the series or empty for automatically selection according to mode.")]
        [DispId(9)]
        object EndDate { get; set; }
    }

    /// <summary>
    /// Interface for a Quanovel series expression.
    /// </summary>
    [Guid("112FFF28-5D4D-4CB3-B7DC-25304B01CCA9")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Description("Interface for a Quanovel series expression.")]
    public interface ISeriesExpression
    {
        /// <summary>
        /// The name of the series.
        /// </summary>
        [Description("The name of the series.")]
        [DispId(0)]
        string Name { get; set; }

        /// <summary>
        /// The method for filling in missing values.
        /// </summary>
        [Description("The method for filling in missing values.")]
        [DispId(1)]
        SeriesMissingValueMethod MissingValueMethod { get; set; }

        /// <summary>
        /// The method to converting to lower frequency.
        /// </summary>
        [Description("The method to converting to lower frequency.")]
        [DispId(2)]
        SeriesToLowerFrequencyMethod ToLowerFrequencyMethod { get; set; }

        /// <summary>
        /// The method to converting to higher frequency.
        /// </summary>
        [Description("The method to converting to higher frequency.")]
        [DispId(3)]
        SeriesToHigherFrequencyMethod ToHigherFrequencyMethod { get; set; }

        /// <summary>
        /// The method to use for converting partial periods to lower frequency.
        /// </summary>
        [Description("The method to use for converting partial periods to lower frequency.")]
        [DispId(4)]
        SeriesPartialPeriodsMethod PartialPeriodsMethod { get; set; }

        /// <summary>
        /// The vintage date of the series.
        /// </summary>
        [Description("The vintage date of the series.")]
        [DispId(5)]
        object Vintage { get; set; }
    }

    /// <summary>
    /// Interface for a Quanovel time series.
    /// </summary>
    [Guid("14375FA8-7B1D-43E5-8A37-F77C1084C33F")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Description("Interface for a Quanovel time series.")]
    public interface ISeries
    {
        /// <summary>
        /// The name of the series.
        /// </summary>
        [Description("The name of the series.")]
        [DispId(0)]
        string Name { get; }

        /// <summary>
        /// The primary name of the entity.
        /// </summary>
        [Description("The primary name of the entity.")]
        [DispId(1)]
        string PrimaryName { get; }

        /// <summary>
        /// Is true if the request resulted in an error. The ErrorMessage property contains the error message.
        /// </summary>
        [Description("Is true if the request resulted in an error. The ErrorMessage property contains the error message.")]
        [DispId(2)]
        bool IsError { get; }

        /// <summary>
        /// The error message if IsError is true. Otherwise it is empty.
        /// </summary>
        [Description("The error message if IsError is true. Otherwise it is empty.")]
        [DispId(3)]
        string ErrorMessage { get; }

        /// <summary>
        /// The title of the series.
        /// </summary>
        [Description("The title of the series.")]
        [DispId(4)]
        string Title { get; }

        /// <summary>
        /// The metadata for the series.
        /// </summary>
        [Description("The metadata for the series.")]
        [DispId(5)]
        IMetadata Metadata { get; }

        /// <summary>
        /// The values of the series.
        /// </summary>
        [Description("The values of the series.")]
        [DispId(100)]
        double[] Values { get; }

        /// <summary>
        /// The dates of of the observations at the start of each period.
        /// </summary>
        [Description("The dates of of the observations at the start of each period.")]
        [DispId(101)]
        object[] DatesAtStartOfPeriod { get; }

        /// <summary>
        /// The dates of of the observations at the end of each period.
        /// </summary>
        [Description("The dates of of the observations at the end of each period.")]
        [DispId(102)]
        object[] DatesAtEndOfPeriod { get; }

        /// <summary>
        /// A vector with a flag for each value indicating if this is a forecast or not.
        /// </summary>
        [Description("A vector with a flag for each value indicating if this is a forecast or not.")]
        [DispId(103)]
        bool[] ForecastFlags { get; }

        /// <summary>
        /// The start date.
        /// </summary>
        [Description("The start date.")]
        [DispId(104)]
        DateTime StartDate { get; }

        /// <summary>
        /// The end date.
        /// </summary>
        [Description("The end date.")]
        [DispId(105)]
        DateTime EndDate { get; }

        /// <summary>
        /// The calendar frequency.
        /// </summary>
        [Description("The calendar frequency.")]
        [DispId(106)]
        SeriesFrequency Frequency { get; }

        /// <summary>
        /// The days of the week used for daily series.
        /// </summary>
        [Description("The days of the week used for daily series.")]
        [DispId(107)]
        SeriesWeekdays Weekdays { get; }

        /// <summary>
        /// Get the value at or preceding a specific date.
        /// </summary>
        [Description("Get the value at or preceding a specific date.")]
        [DispId(108)]
        double GetValueAtDate(DateTime dateTime);

        /// <summary>
        /// Get the index in the value vector at the specified date. Zero based.
        /// </summary>
        [Description("Get the index in the value vector at the specified date. Zero based.")]
        [DispId(109)]
        int GetIndexAtDate(DateTime dateTime);

        /// <summary>
        /// The typical number of observations per year.
        /// </summary>
        [Description("The typical number of observations per year.")]
        [DispId(110)]
        double TypicalObservationCountPerYear { get; }

        /// <summary>
        /// Get the meta data for the values.
        /// </summary>
        [Description("Get the meta data for the values.")]
        [DispId(111)]
        IMetadata[] ValuesMetadata { get; }
    }
    #endregion

    #region exposed types for revisions


    /// <summary>
    /// Interface for a Quanovel series with revisions.
    /// </summary>
    [Guid("E17BC186-5FA7-4179-81F7-2F521BBF48AD")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Description("Interface for a Quanovel series with revisions.")]
    public interface ISeriesWithRevisions
    {
        /// <summary>
        /// Gets a value indicating whether the series request resulted in an error.
        /// </summary>
        [Description("Gets a value indicating whether the series request resulted in an error.")]
        [DispId(0)]
        bool IsError { get; }

        /// <summary>
        /// Gets the error message.
        /// </summary>
        [Description("Gets the error message.")]
        [DispId(1)]
        string ErrorMessage { get; }

        /// <summary>
        /// Check is there are any revisions.
        /// </summary>
        [Description("Check is there are any revisions.")]
        [DispId(2)]
        bool HasRevisions { get; }

        /// <summary>
        /// Check if underlying series stores revisions.
        /// </summary>
        [Description("Check if underlying series stores revisions.")]
        [DispId(3)]
        bool StoresRevisions { get; }

        /// <summary>
        /// Get the time of the last revision.
        /// </summary>
        [Description("Get the time of the last revision.")]
        [DispId(4)]
        DateTime TimeOfLastRevision { get; }

        /// <summary>
        /// Get the series with the latest revisions.
        /// </summary>
        [Description("Get the series with the latest revisions.")]
        [DispId(5)]
        ISeries Head { get; }

        /// <summary>
        /// Get the series at the specified release.
        /// </summary>
        [Description("Get the series at the specified release.")]
        [DispId(6)]
        ISeries GetNthRelease(int n);

        /// <summary>
        /// Get the series at the specified time.
        /// </summary>
        [Description("Get the series at the specified time.")]
        [DispId(7)]
        ISeries GetVintage(DateTime date);

        /// <summary>
        /// Get the times for all revisions.
        /// </summary>
        [Description("Get the times for all revisions.")]
        [DispId(8)]
        object[] GetVintageDates();

        /// <summary>
        /// Get the values over time for a specific point in time.
        /// </summary>
        [Description("Get the values over time for a specific point in time.")]
        [DispId(9)]
        ISeries GetObservationHistory(DateTime pointInTime);

        /// <summary>
        /// Get all the revisions as a separate complete series.
        /// </summary>
        [Description("Get all the revisions as a separate complete series.")]
        [DispId(10)]
        ISeries[] GetCompleteHistory();
    }
    #endregion
}
