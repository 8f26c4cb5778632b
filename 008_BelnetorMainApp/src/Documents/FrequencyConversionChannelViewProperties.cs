/*
 * Presents one channel of a frequency conversion analysis to the view, adding display state and
 * three option lists for the conversion methods to the inherited channel settings. Each list is
 * built lazily from the shared lists in SeriesListInputViewProperties. Only its Auto entry is
 * relabelled, with the concrete method that Auto resolved to, as text from one of the private
 * lookup methods. The resolved methods sit in three nullable properties that the owning analysis
 * fills after a calculation. Setting one announces both itself and its option list, and the
 * IListChannel members forward to the inherited properties.
 */
using System;
using System.Collections.ObjectModel;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.FrequencyConversion;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Documents
{
    public sealed class FrequencyConversionChannelViewProperties : FrequencyConversionChannelProperties, IStandardChannelView, IListChannel
    {
        /// <summary>
        /// Key under which the owning analysis looks up this channel's calculation result when it
        /// fills the three automatic methods.
        /// </summary>
        public string AnalysisChannelId { get; set; }

        private string m_description;

        public string Description
        {
            get { return m_description; }
            set { UpdateProperty(ref m_description, value); }
        }

        private bool m_hasInputError;

        public bool HasInputError
        {
            get { return m_hasInputError; }
            set { UpdateProperty(ref m_hasInputError, value); }
        }

        /// <summary>
        /// Options for converting to a lower frequency. Only the Auto entry is rebuilt, with its
        /// resolved method appended (for example "Auto (flow)" when AutomaticToLowerFrequencyMethod
        /// is Flow), and it keeps its value and help text. Every other entry passes through as
        /// given, in the same order.
        /// </summary>
        public System.Collections.Generic.IEnumerable<ZallaRen.AnalyticsProperties.ValueDescription<ZallaRen.AnalyticsProperties.Analyses.SeriesList.ToLowerFrequencyConversionMethod>> ChannelToLowerFrequencyConversionMethods
        {
            get
            {
                // Because this getter is an iterator, the list is rebuilt on every enumeration, so
                // each fresh read picks up the current AutomaticToLowerFrequencyMethod.
                foreach (var value in SeriesListInputViewProperties.AllToLowerFrequencyConversionMethods)
                {
                    if (value.Value ==
                        ZallaRen.AnalyticsProperties.Analyses.SeriesList.ToLowerFrequencyConversionMethod.Auto)
                    {
                        // While nothing has been resolved, the Auto entry falls through and is
                        // yielded unchanged by the pass-through below.
                        if (AutomaticToLowerFrequencyMethod.HasValue)
                        {
                            var description = string.Format(
                                System.Globalization.CultureInfo.CurrentCulture,
                                "{0} ({1})",
                                value.Description,
                                GetToLowerFrequencyConversionMethod(AutomaticToLowerFrequencyMethod.Value));
                            yield return new ValueDescription<ToLowerFrequencyConversionMethod>(
                                value.Value,
                                description,
                                value.DescriptionWithHelpText?.HelpText);
                            // Skips the pass-through yield so that Auto is not listed twice.
                            continue;
                        }
                    }

                    yield return value;
                }
            }
        }

        /// <summary>
        /// Turns a resolved method into the lowercase text shown in brackets after Auto. Auto
        /// cannot itself be a resolved method and throws, as does any value not listed here.
        /// </summary>
        private static string GetToLowerFrequencyConversionMethod(ToLowerFrequencyConversionMethod method)
        {
            switch (method)
            {
                case ToLowerFrequencyConversionMethod.Auto:
                    throw new ArgumentException("Auto should be replaced.", nameof(method));

                case ToLowerFrequencyConversionMethod.Flow:
                case ToLowerFrequencyConversionMethod.Average:
                case ToLowerFrequencyConversionMethod.Lowest:
                case ToLowerFrequencyConversionMethod.Highest:
                case ToLowerFrequencyConversionMethod.First:
                case ToLowerFrequencyConversionMethod.Last:
                    // Single-word names are lowercased as they stand, so Average gives "average".
                    // The two-word names below need their own text because ToString would run the
                    // words together, giving "percentagechange".
                    return method.ToString().ToLowerInvariant();
                    
                case ToLowerFrequencyConversionMethod.PercentageChange:
                    return "percentage change";

                case ToLowerFrequencyConversionMethod.ConditionalPercentageChange:
                    return "conditional percentage change";

                default:
                    throw new ArgumentOutOfRangeException(nameof(method));
            }
        }

        /// <summary>
        /// Same pattern for the partial-period options: only Auto is relabelled, and only once
        /// AutomaticPartialPeriodsToLowerMethod has a value. For example, RepeatLastValue gives the
        /// Auto entry's description followed by " (repeat)", and every other entry passes through
        /// in order.
        /// </summary>
        public System.Collections.Generic.IEnumerable<ZallaRen.AnalyticsProperties.ValueDescription<ZallaRen.AnalyticsProperties.Analyses.SeriesList.PartialPeriodsToLowerMethod>> ChannelToPartialPeriodsMethods
        {
            get
            {
                foreach (var value in SeriesListInputViewProperties.AllPartialPeriodsToLowerMethods)
                {
                    if (value.Value ==
                        ZallaRen.AnalyticsProperties.Analyses.SeriesList.PartialPeriodsToLowerMethod.Auto)
                    {
                        if (AutomaticPartialPeriodsToLowerMethod.HasValue)
                        {
                            var description = string.Format(
                                System.Globalization.CultureInfo.CurrentCulture,
                                "{0} ({1})",
                                value.Description,
                                GetPartialPeriodsToLowerMethod(AutomaticPartialPeriodsToLowerMethod.Value));
                            yield return new ValueDescription<PartialPeriodsToLowerMethod>(
                                value.Value,
                                description,
                                value.DescriptionWithHelpText?.HelpText);
                            continue;
                        }
                    }

                    yield return value;
                }
            }
        }

        /// <summary>
        /// Text for a resolved partial-period method. These labels are written out per value rather
        /// than derived from the enum names, so None reads "do not extend" and FlowCurrentSum reads
        /// "flow". Auto and unlisted values throw.
        /// </summary>
        private static string GetPartialPeriodsToLowerMethod(PartialPeriodsToLowerMethod method)
        {
            switch (method)
            {
                case PartialPeriodsToLowerMethod.Auto:
                    throw new ArgumentException("Auto should be replaced.", nameof(method));

                case PartialPeriodsToLowerMethod.None:
                    return "do not extend";

                case PartialPeriodsToLowerMethod.RepeatLastValue:
                    return "repeat";

                case PartialPeriodsToLowerMethod.FlowCurrentSum:
                    return "flow";

                case PartialPeriodsToLowerMethod.PastRateOfChange:
                    return "rate of change";

                case PartialPeriodsToLowerMethod.Zero:
                    return "zero";

                default:
                    throw new ArgumentOutOfRangeException(nameof(method));
            }
        }

        /// <summary>
        /// Same pattern again for conversion to a higher frequency, driven by
        /// AutomaticToHigherFrequencyMethod. For example, Auto resolved to LinearInterpolation
        /// reads as the Auto description followed by " (linear interpolation)".
        /// </summary>
        public System.Collections.Generic.IEnumerable<ZallaRen.AnalyticsProperties.ValueDescription<ZallaRen.AnalyticsProperties.Analyses.SeriesList.ToHigherFrequencyConversionMethod>> ChannelToHigherFrequencyConversionMethods
        {
            get
            {
                foreach (var value in SeriesListInputViewProperties.AllToHigherFrequencyConversionMethods)
                {
                    if (value.Value ==
                        ZallaRen.AnalyticsProperties.Analyses.SeriesList.ToHigherFrequencyConversionMethod.Auto)
                    {
                        if (AutomaticToHigherFrequencyMethod.HasValue)
                        {
                            var description = string.Format(
                                System.Globalization.CultureInfo.CurrentCulture,
                                "{0} ({1})",
                                value.Description,
                                GetToHigherFrequencyConversionMethod(AutomaticToHigherFrequencyMethod.Value));
                            yield return new ValueDescription<ToHigherFrequencyConversionMethod>(
                                value.Value,
                                description,
                                value.DescriptionWithHelpText?.HelpText);
                            continue;
                        }
                    }

                    yield return value;
                }
            }
        }

        /// <summary>
        /// Text for a resolved higher-frequency method, written out per value. Auto throws
        /// ArgumentException, and any value not listed throws ArgumentOutOfRangeException.
        /// </summary>
        private static string GetToHigherFrequencyConversionMethod(ToHigherFrequencyConversionMethod method)
        {
            switch (method)
            {
                case ToHigherFrequencyConversionMethod.Auto:
                    throw new ArgumentException("Auto should be replaced.", nameof(method));

                case ToHigherFrequencyConversionMethod.Same:
                    return "same";

                case ToHigherFrequencyConversionMethod.Distribute:
                    return "distribute";

                case ToHigherFrequencyConversionMethod.PercentageChange:
                    return "percentage change";

                case ToHigherFrequencyConversionMethod.LinearInterpolation:
                    return "linear interpolation";

                case ToHigherFrequencyConversionMethod.Pulse:
                    return "pulse";

                case ToHigherFrequencyConversionMethod.QuadraticInterpolation:
                    return "quadratic interpolation";

                case ToHigherFrequencyConversionMethod.CubicInterpolation:
                    return "cubic interpolation";

                case ToHigherFrequencyConversionMethod.ConditionalPercentageChange:
                    return "conditional percentage change";

                default:
                    throw new ArgumentOutOfRangeException(nameof(method));
            }
        }

        /// <summary>
        /// Null until the owning analysis resolves, from this channel's calculation metadata, what
        /// Auto means.
        /// </summary>
        private ToHigherFrequencyConversionMethod? m_automaticToHigherFrequencyMethod;

        public ToHigherFrequencyConversionMethod? AutomaticToHigherFrequencyMethod
        {
            get { return m_automaticToHigherFrequencyMethod; }
            set
            {
                // Equals on the two nullables compares their values, so null to null, or an
                // unchanged method, raises nothing.
                if (!Equals(value, m_automaticToHigherFrequencyMethod))
                {
                    m_automaticToHigherFrequencyMethod = value;
                    OnPropertyChanged(nameof(AutomaticToHigherFrequencyMethod));
                    // The option list is derived from this value, so it is announced too;
                    // otherwise a bound list would keep showing the old Auto label.
                    OnPropertyChanged(nameof(ChannelToHigherFrequencyConversionMethods));
                }
            }
        }

        private ToLowerFrequencyConversionMethod? m_automaticToLowerFrequencyMethod;

        public ToLowerFrequencyConversionMethod? AutomaticToLowerFrequencyMethod
        {
            get { return m_automaticToLowerFrequencyMethod; }
            set
            {
                if (!Equals(value, m_automaticToLowerFrequencyMethod))
                {
                    m_automaticToLowerFrequencyMethod = value;
                    OnPropertyChanged(nameof(AutomaticToLowerFrequencyMethod));
                    // Same reason as for AutomaticToHigherFrequencyMethod: the lower-frequency
                    // option list embeds this value in its Auto label.
                    OnPropertyChanged(nameof(ChannelToLowerFrequencyConversionMethods));
                }
            }
        }

        private PartialPeriodsToLowerMethod? m_automaticPartialPeriodsToLowerMethod;

        public PartialPeriodsToLowerMethod? AutomaticPartialPeriodsToLowerMethod
        {
            get { return m_automaticPartialPeriodsToLowerMethod; }
            set
            {
                if (!Equals(value, m_automaticPartialPeriodsToLowerMethod))
                {
                    m_automaticPartialPeriodsToLowerMethod = value;
                    OnPropertyChanged(nameof(AutomaticPartialPeriodsToLowerMethod));
                    // The partial-period option list embeds this value in its Auto label, so it is
                    // announced as well.
                    OnPropertyChanged(nameof(ChannelToPartialPeriodsMethods));
                }
            }
        }

        /// <summary>
        /// Created once with a get-only property, so bindings to it always see the same instance.
        /// </summary>
        public ObservableCollection<IListChannel> ListChannels { get; } = new ObservableCollection<IListChannel>();

        /// <summary>
        /// The IListChannel members are implemented explicitly and forward to the inherited
        /// properties of the same names, so callers going through the interface read and write the
        /// same state as the base class.
        /// </summary>
        bool IListChannel.IsList
        {
            get { return IsList; }
            set { IsList = value; }
        }

        string IListChannel.ListId
        {
            get { return ListId; }
            set { ListId = value; }
        }

        bool IListChannel.IsExpanded
        {
            get { return IsExpanded; }
            set { IsExpanded = value; }
        }

        bool IListChannel.IsCustom
        {
            get { return IsCustom; }
            set { IsCustom = value; }
        }

        /// <summary>
        /// Read-only through the interface: no setter is exposed here.
        /// </summary>
        bool IListChannel.LoadPropertiesFromList => LoadPropertiesFromList;

        string IListChannel.SortString
        {
            get { return SortString; }
            set { SortString = value; }
        }
    }
}
