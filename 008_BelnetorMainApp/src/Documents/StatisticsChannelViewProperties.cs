/*
 * Channel settings for one channel of a statistics analysis, extended with list binding,
 * validation and editing support. CalculationMethod decides which options are offered: Percentile
 * enables the percentile field, None disables the length settings, and only the two trend methods
 * offer multiplicative removal. OnPropertyChanged re-raises the computed properties whenever
 * CalculationMethod or DisplayMethod changes, so bound controls refresh. The indexer validates
 * ConfidenceInterval and Percentile, and the explicit IListChannel members forward to the
 * inherited list state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Statistics;
using ZallaRen.Common.Extensions;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Documents
{
    public sealed class StatisticsChannelViewProperties : StatisticsChannelProperties, IStandardChannelView, IDataErrorInfo, IListChannel
    {
        /// <summary>
        /// Choices for the calculation method picker, each pairing an enum value with its display
        /// text, shared by all instances through StatisticsMethods.
        /// </summary>
        private static readonly ValueDescription<StatisticsCalculationMethod>[] Methods =
        {
            new ValueDescription<StatisticsCalculationMethod>(StatisticsCalculationMethod.None, "None"),
            new ValueDescription<StatisticsCalculationMethod>(StatisticsCalculationMethod.Mean, "Mean"),
            new ValueDescription<StatisticsCalculationMethod>(StatisticsCalculationMethod.Median, "Median"),
            new ValueDescription<StatisticsCalculationMethod>(StatisticsCalculationMethod.Min, "Min"),
            new ValueDescription<StatisticsCalculationMethod>(StatisticsCalculationMethod.Max, "Max"),
            new ValueDescription<StatisticsCalculationMethod>(StatisticsCalculationMethod.Trend, "Linear trend"),
            new ValueDescription<StatisticsCalculationMethod>(StatisticsCalculationMethod.ExponentialTrend, "Exponential trend"),
            new ValueDescription<StatisticsCalculationMethod>(StatisticsCalculationMethod.Percentile, "Percentile")
        };

        /// <summary>
        /// Display choices for methods other than Trend and ExponentialTrend: the multiplicative
        /// option is left out, so DisplayMethods offers only these two.
        /// </summary>
        private static readonly ValueDescription<DisplayMethod>[] DisplayMethodValuesLimited =
        {
            new ValueDescription<DisplayMethod>(DisplayMethod.Both, "Both", "Output both the original series and the statistics"),
            new ValueDescription<DisplayMethod>(DisplayMethod.RemovedAdditive, "Removed", "Subtract the statistics from the series"),
        };

        /// <summary>
        /// Display choices for Trend and ExponentialTrend, which add division by the statistics as
        /// a third option.
        /// </summary>
        private static readonly ValueDescription<DisplayMethod>[] DisplayMethodValuesComplete =
        {
            new ValueDescription<DisplayMethod>(DisplayMethod.Both, "Both", "Output both the original series and the statistics"),
            new ValueDescription<DisplayMethod>(DisplayMethod.RemovedAdditive, "Removed add.", "Subtract the statistics from the series"),
            new ValueDescription<DisplayMethod>(DisplayMethod.RemovedMultiplicative, "Removed mult.", "Divide the series with the statistics"),
        };

        private string m_description;
        private bool m_hasInputError;

        /// <summary>
        /// Setting it does not go through UpdateProperty, so it raises no change notice of its own.
        /// </summary>
        public string AnalysisChannelId { get; set; }

        public string Description
        {
            get { return m_description; }
            set { UpdateProperty(ref m_description, value); }
        }

        public bool HasInputError
        {
            get { return m_hasInputError; }
            set { UpdateProperty(ref m_hasInputError, value); }
        }

        public bool CanSetPercentile => CalculationMethod == StatisticsCalculationMethod.Percentile;

        public bool CanDoLengthSettings => CalculationMethod != StatisticsCalculationMethod.None;

        public static IEnumerable<ValueDescription<StatisticsCalculationMethod>> StatisticsMethods => Methods.Wrap();

        /// <summary>
        /// Picks the choice list for the current CalculationMethod; OnPropertyChanged re-raises it
        /// whenever CalculationMethod changes, so the picker gets the new list.
        /// </summary>
        public IEnumerable<ValueDescription<DisplayMethod>> DisplayMethods
        {
            get
            {
                switch (CalculationMethod)
                {
                    case StatisticsCalculationMethod.ExponentialTrend:
                    case StatisticsCalculationMethod.Trend:
                        return DisplayMethodValuesComplete.Wrap();

                    default:
                        return DisplayMethodValuesLimited.Wrap();
                }
            }
        }

        /// <summary>
        /// Effective display mode for the current method. A stored RemovedMultiplicative reads as
        /// RemovedAdditive for any method other than Trend or ExponentialTrend: with Mean it reads
        /// RemovedAdditive, and switching back to Trend shows RemovedMultiplicative again, because
        /// the stored DisplayMethod itself is left unchanged.
        /// </summary>
        public DisplayMethod ResultingDisplayMethod
        {
            get
            {
                switch (CalculationMethod)
                {
                    case StatisticsCalculationMethod.ExponentialTrend:
                    case StatisticsCalculationMethod.Trend:
                        return DisplayMethod;

                    default:
                        return DisplayMethod == DisplayMethod.RemovedMultiplicative ? DisplayMethod.RemovedAdditive : DisplayMethod;
                }
            }
            // Writes straight to DisplayMethod, whose change notice then raises
            // ResultingDisplayMethod in OnPropertyChanged.
            set { DisplayMethod = value; }
        }

        /// <summary>
        /// The derived properties have no backing field or setter of their own, so their change
        /// notices are raised here, after the base has handled the source property.
        /// </summary>
        protected override void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            switch (e.PropertyName)
            {
                case nameof(CalculationMethod):
                    OnPropertyChanged(nameof(CanDoLengthSettings));
                    OnPropertyChanged(nameof(DisplayMethods));
                    OnPropertyChanged(nameof(ResultingDisplayMethod));
                    OnPropertyChanged(nameof(CanSetPercentile));
                    break;

                case nameof(DisplayMethod):
                    OnPropertyChanged(nameof(ResultingDisplayMethod));
                    break;
            }
        }

        /// <summary>
        /// Per-field validation: ConfidenceInterval must lie strictly between 0 and 100 (95 passes,
        /// 0 and 100 fail), while Percentile accepts both ends of 0 to 100. Any other name, or a
        /// valid value, yields an empty string.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (columnName.Equals(nameof(ConfidenceInterval), StringComparison.Ordinal))
                {
                    if (ConfidenceInterval <= 0 || ConfidenceInterval >= 100)
                        return "Value should be a percentage > 0 and < 100";
                }

                if (columnName.Equals(nameof(Percentile), StringComparison.Ordinal))
                {
                    if (Percentile < 0 || Percentile > 100)
                        return "Percentile should be a value >= 0 and <= 100";
                }

                return string.Empty;
            }
        }

        public string Error => string.Empty;
        /// <summary>
        /// One collection per instance, created empty; it is get-only, so bindings keep the same
        /// reference.
        /// </summary>
        public ObservableCollection<IListChannel> ListChannels { get; } = new ObservableCollection<IListChannel>();

        /// <summary>
        /// The explicit IListChannel members forward to the inherited properties of the same name;
        /// LoadPropertiesFromList is read-only through the interface.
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

        bool IListChannel.LoadPropertiesFromList
            => LoadPropertiesFromList;

        string IListChannel.SortString
        {
            get { return SortString; }
            set { SortString = value; }
        }
    }
}
