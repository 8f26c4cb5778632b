/*
 * Supplies the fixed choice lists that an Excel output settings view model offers for orientation,
 * target sheet, title, missing values, frequency and conversion methods. Each array entry pairs an
 * option value with two strings, a short label and a longer description. Each public property
 * hands one array out through the Wrap extension. The orientation, target, title and missing-cell
 * lists are instance fields, so each view model holds its own arrays. The frequency mode and
 * conversion method lists are static and shared by every instance. AllFrequencyModes joins the
 * frequency modes with the calendar frequencies into one mixed sequence.
 */
namespace Belnetor.Excel.Modules.SelectSeriesBrowser
{
    using ZallaRen.AnalyticsProperties;
    using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
    using ZallaRen.Common.Entities;
    using ZallaRen.Common.Extensions;
    using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;
    using ZallaRen.WpfClient.ViewModels;

    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Abstract, so these lists reach callers only through derived view models, apart from the two
    /// static properties, CurrencyConversionMethods and AllFrequencyModes, which need no instance.
    /// </summary>
    public abstract class OutputSetting : ViewModelBase
    {
        #region Private Fields

        /// <summary>
        /// Two orientations, Column and Row, decide whether the exported data runs down columns or
        /// across rows.
        /// </summary>
        private readonly ValueDescription<ExcelOutputOrientation>[] m_outputs =
        {
            new ValueDescription<ExcelOutputOrientation>(ExcelOutputOrientation.Column, "Column", "The data will be organized in columns"),
            new ValueDescription<ExcelOutputOrientation>(ExcelOutputOrientation.Row, "Row", "The data will be organized in rows")
        };

        /// <summary>
        /// The bound value is a bool, not an enum: false selects the currently active sheet and
        /// true selects a new sheet, so code reading the choice must keep that mapping.
        /// </summary>
        private readonly ValueDescription<bool>[] m_targets =
        {
            new ValueDescription<bool>(false, "Current sheet", "Export the data to the currently active sheet"),
            new ValueDescription<bool>(true, "New sheet", "Export the data to a new sheet")
        };

        /// <summary>
        /// This static getter reads AllCurrencyConversionMethods, which is declared further down,
        /// on each access rather than at type initialization. Static field initializers have run by
        /// the time any static member is accessed, so the array is already set when this getter
        /// runs.
        /// </summary>
        public static IEnumerable<ValueDescription<CurrencyConversionMethod>> CurrencyConversionMethods => AllCurrencyConversionMethods.Wrap();

        /// <summary>
        /// Four title modes: Automatic drops the text the series share from the title, Long keeps
        /// the full title, Hidden shows none, and Custom allows a user-set title.
        /// </summary>
        private readonly ValueDescription<TitleMode>[] m_titleModes =
        {
            new ValueDescription<TitleMode>(TitleMode.Automatic, "Automatic", "The common text for the series will be excluded from the title"),
            new ValueDescription<TitleMode>(TitleMode.Long, "Long", "The complete title will be used"),
            new ValueDescription<TitleMode>(TitleMode.Hidden, "Hidden", "No title will be used"),
            new ValueDescription<TitleMode>(TitleMode.Custom, "Custom", "A customized title can be set")
        };

        /// <summary>
        /// Picks how a missing value appears in a cell: Empty leaves the cell blank, NotAvailable
        /// writes the #N/A text.
        /// </summary>
        private readonly ValueDescription<ExcelMissingValueOutput>[] m_excelMissingValueOutput =
        {
            new ValueDescription<ExcelMissingValueOutput>(ExcelMissingValueOutput.Empty, "Empty", "Missing values will be represented with an empty cell"),
            new ValueDescription<ExcelMissingValueOutput>(ExcelMissingValueOutput.NotAvailable, "#N/A", "Missing values will be represented with #N/A")
        };

        /// <summary>
        /// Static and shared. FrequencyModes exposes this array on its own, and AllFrequencyModes
        /// yields it ahead of the calendar frequencies.
        /// </summary>
        private static readonly ValueDescription<FrequencyMode>[] FrequencyModesPairs =
        {
            new ValueDescription<FrequencyMode>(FrequencyMode.Highest, "Highest", "The highest frequency of all series included in the document"),
            new ValueDescription<FrequencyMode>(FrequencyMode.Lowest, "Lowest", "The lowest frequency of all series included in the document")
        };

        /// <summary>
        /// Six fill methods, starting with Auto. They run from leaving gaps as nulls to filling
        /// with the previous value, the next value, a linear interpolation or zero.
        /// </summary>
        private static readonly ValueDescription<MissingValueMethod>[] AllMissingValueMethods =
        {
            new ValueDescription<MissingValueMethod>(MissingValueMethod.Auto, "Automatic", "Automatically select method based on series properties"),
            new ValueDescription<MissingValueMethod>(MissingValueMethod.None, "Do not fill in", "Leave missing values as null values"),
            new ValueDescription<MissingValueMethod>(MissingValueMethod.PreviousValue, "Previous value", "Replace missing values with the previous value"),
            new ValueDescription<MissingValueMethod>(MissingValueMethod.NextValue, "Next value", "Replace missing values with the next value"),
            new ValueDescription<MissingValueMethod>(MissingValueMethod.LinearInterpolation, "Linear interpolation", "Replace missing values with a liniear interpolation of the previous and next valid value"),
            new ValueDescription<MissingValueMethod>(MissingValueMethod.ZeroValue, "Zero value", "Replace missing values with zero")
        };

        /// <summary>
        /// Used when converting to a lower frequency: each method reduces the values of one period
        /// to a single value, for example its average, first, last, highest or lowest value, or its
        /// aggregate.
        /// </summary>
        private static readonly ValueDescription<ToLowerFrequencyConversionMethod>[] AllToLowerFrequencyConversionMethods =
        {
            new ValueDescription<ToLowerFrequencyConversionMethod>(ToLowerFrequencyConversionMethod.Auto, "Automatic", "Automatically select method based on series properties"),
            new ValueDescription<ToLowerFrequencyConversionMethod>(ToLowerFrequencyConversionMethod.Average, "Average", "Use the average value of the period"),
            new ValueDescription<ToLowerFrequencyConversionMethod>(ToLowerFrequencyConversionMethod.First, "First", "Use the first value of the period"),
            new ValueDescription<ToLowerFrequencyConversionMethod>(ToLowerFrequencyConversionMethod.Flow, "Flow", "Aggregate the value of the period"),
            new ValueDescription<ToLowerFrequencyConversionMethod>(ToLowerFrequencyConversionMethod.Highest, "Highest", "Use the highest value of the period"),
            new ValueDescription<ToLowerFrequencyConversionMethod>(ToLowerFrequencyConversionMethod.Last, "Last", "Use the last value of the period"),
            new ValueDescription<ToLowerFrequencyConversionMethod>(ToLowerFrequencyConversionMethod.Lowest, "Lowest", "Use the lowest value of the period"),
            new ValueDescription<ToLowerFrequencyConversionMethod>(ToLowerFrequencyConversionMethod.PercentageChange, "Percentage change", "Aggregate percentage change of the period")
        };

        /// <summary>
        /// Used when converting to a higher frequency: each method spreads one value over the
        /// shorter periods, for example by interpolation, by distributing it, by repeating it, or
        /// by setting only the first observation.
        /// </summary>
        private static readonly ValueDescription<ToHigherFrequencyConversionMethod>[] AllToHigherFrequencyConversionMethods =
        {
            new ValueDescription<ToHigherFrequencyConversionMethod>(ToHigherFrequencyConversionMethod.Auto, "Automatic", "Automatically select method based on series properties"),
            new ValueDescription<ToHigherFrequencyConversionMethod>(ToHigherFrequencyConversionMethod.CubicInterpolation, "Cubic interpolation", "Use cubic interpolation over the period"),
            new ValueDescription<ToHigherFrequencyConversionMethod>(ToHigherFrequencyConversionMethod.Distribute, "Distribute", "Distribute the value over the period"),
            new ValueDescription<ToHigherFrequencyConversionMethod>(ToHigherFrequencyConversionMethod.LinearInterpolation, "Linear interpolation", "Use linear interpolation over the period"),
            new ValueDescription<ToHigherFrequencyConversionMethod>(ToHigherFrequencyConversionMethod.PercentageChange, "Percentage change", "Distribute percentage change over the period"),
            new ValueDescription<ToHigherFrequencyConversionMethod>(ToHigherFrequencyConversionMethod.Pulse, "Pulse", "Sets only the value for the first observation in the period"),
            new ValueDescription<ToHigherFrequencyConversionMethod>(ToHigherFrequencyConversionMethod.QuadraticInterpolation, "Quadratic distribution", "Use quadratic interpolation to distribute the value over the period"),
            new ValueDescription<ToHigherFrequencyConversionMethod>(ToHigherFrequencyConversionMethod.Same, "Same", "Use the original value for all periods")
        };

        /// <summary>
        /// None is listed before Auto here, while the other method arrays start with Auto. Any code
        /// that reads the first entry as a default gets a different option from this list.
        /// </summary>
        private static readonly ValueDescription<PartialPeriodsToLowerMethod>[] AllPartialPeriodsToLowerMethods =
        {
            new ValueDescription<PartialPeriodsToLowerMethod>(PartialPeriodsToLowerMethod.None, "Do not extend", "Only include full periods of the lower frequency"),
            new ValueDescription<PartialPeriodsToLowerMethod>(PartialPeriodsToLowerMethod.Auto, "Automatic", "Automatically select method based on series properties"),
            new ValueDescription<PartialPeriodsToLowerMethod>(PartialPeriodsToLowerMethod.RepeatLastValue, "Repeat", "Use the last (or first) value to extend incomplete periods"),
            new ValueDescription<PartialPeriodsToLowerMethod>(PartialPeriodsToLowerMethod.FlowCurrentSum, "Flow", "Use the last (or first) partial average to extend incomplete periods"),
            new ValueDescription<PartialPeriodsToLowerMethod>(PartialPeriodsToLowerMethod.PastRateOfChange, "Rate of change", "Use the previous (or next) year's rate of change to extend incomplete periods"),
            new ValueDescription<PartialPeriodsToLowerMethod>(PartialPeriodsToLowerMethod.Zero, "Zero", "Extend incomplete periods with zeroes")
        };

        /// <summary>
        /// In the code shown, only the static CurrencyConversionMethods property reads this array.
        /// </summary>
        private static readonly ValueDescription<CurrencyConversionMethod>[] AllCurrencyConversionMethods =
        {
            new ValueDescription<CurrencyConversionMethod>(CurrencyConversionMethod.Auto, "Automatic", "Automatically select method based on series properties"),
            new ValueDescription<CurrencyConversionMethod>(CurrencyConversionMethod.Legacy, "Legacy", "Use old behavior"),
            new ValueDescription<CurrencyConversionMethod>(CurrencyConversionMethod.First, "First", "Use first value in exchange period"),
            new ValueDescription<CurrencyConversionMethod>(CurrencyConversionMethod.First5DayMedian, "First 5d median", "Use median of first 5 values in exchange period"),
            new ValueDescription<CurrencyConversionMethod>(CurrencyConversionMethod.Last, "Last", "Use last value in exchange period"),
            new ValueDescription<CurrencyConversionMethod>(CurrencyConversionMethod.Last5DayMedian, "Last 5d median", "Use median of last 5 values in exchange period"),
            new ValueDescription<CurrencyConversionMethod>(CurrencyConversionMethod.Average, "Average", "Use the average of the exchange period")
        };

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// Each property below passes its backing array to Wrap and returns the result. The result
        /// is typed as IEnumerable, so callers see a sequence rather than the array type.
        /// </summary>
        public IEnumerable<ValueDescription<ExcelOutputOrientation>> OutputOrientations => m_outputs.Wrap();

        public IEnumerable<ValueDescription<bool>> Targets => m_targets.Wrap();

        public IEnumerable<ValueDescription<TitleMode>> TitleModes => m_titleModes.Wrap();

        public IEnumerable<ValueDescription<ExcelMissingValueOutput>> ExcelMissingValueOutputs => m_excelMissingValueOutput.Wrap();

        /// <summary>
        /// Reads its entries from CommonValueDescriptions rather than from a field of this class,
        /// so this list and AllFrequencyModes share that one source.
        /// </summary>
        public IEnumerable<ValueDescription<SeriesCalendarFrequency>> Frequencies => CommonValueDescriptions.SeriesCalendarFrequencies.Wrap();

        public IEnumerable<ValueDescription<FrequencyMode>> FrequencyModes => FrequencyModesPairs.Wrap();

        public IEnumerable<ValueDescription<MissingValueMethod>> MissingValueMethods => AllMissingValueMethods.Wrap();

        public IEnumerable<ValueDescription<ToLowerFrequencyConversionMethod>> ToLowerFrequencyConversionMethods => AllToLowerFrequencyConversionMethods.Wrap();

        public IEnumerable<ValueDescription<ToHigherFrequencyConversionMethod>> ToHigherFrequencyConversionMethods => AllToHigherFrequencyConversionMethods.Wrap();

        public IEnumerable<ValueDescription<PartialPeriodsToLowerMethod>> PartialPeriodsToLowerMethods => AllPartialPeriodsToLowerMethods.Wrap();

        /// <summary>
        /// Non-generic because it yields two different ValueDescription types, frequency modes and
        /// calendar frequencies, in one sequence. It is an iterator, so the items are produced
        /// again on each enumeration.
        /// </summary>
        public static IEnumerable AllFrequencyModes
        {
            get
            {
                // The two frequency modes come first, Highest and then Lowest. With N calendar
                // frequencies the sequence therefore holds 2 + N items, and the calendar
                // frequencies start at index 2.
                foreach (var modesPair in FrequencyModesPairs)
                    yield return modesPair;

                // The calendar frequencies follow in the order CommonValueDescriptions gives them.
                foreach (var modesPair in CommonValueDescriptions.SeriesCalendarFrequencies)
                    yield return modesPair;
            }
        }

        #endregion Public Properties
    }
}
