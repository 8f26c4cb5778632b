/*
 * View model for one channel of a unit root test, exposing checkbox views over the inherited
 * Method and DifferentialMethod enums. OnPropertyChanged mirrors each enum change to its checkbox.
 * It also ties StartLag and EndLag together, so the cross-field validation in the indexer is
 * re-evaluated for both whenever either changes. The explicit IListChannel members forward to the
 * inherited list state.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common.Extensions;
using ZallaRen.AnalyticsProperties.Analyses.UnitRootTest;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Documents
{
    public sealed class UnitRootTestChannelViewProperties : UnitRootTestChannelProperties, IStandardChannelView, IDataErrorInfo, IListChannel
    {
        /// <summary>
        /// Choices for the additional metric picker, shared by all instances through
        /// AvailableAdditionalMetrics.
        /// </summary>
        private static readonly IEnumerable<ValueDescription<AdditionalMetric>> AllAvailableAdditionalMetrics =
            new[]
            {
                new ValueDescription<AdditionalMetric>(AdditionalMetric.None, "None"),
                new ValueDescription<AdditionalMetric>(AdditionalMetric.InterceptOnly, "Intercept"),
                new ValueDescription<AdditionalMetric>(AdditionalMetric.TrendAndIntercept, "Trend and intercept"),
            };

        /// <summary>
        /// These raise no change notice when set.
        /// </summary>
        public string AnalysisChannelId { get; set; }
        public string Description { get; set; }
        public bool HasInputError { get; set; }

        /// <summary>
        /// Checkbox view of Method: checked means AugmentedDickeyFuller. Setting the current value does nothing,
        /// so a method other than AugmentedDickeyFuller that is already active is not overwritten.
        /// </summary>
        public bool IsIncluded
        {
            // Any method other than None counts as checked.
            get { return Method != UnitRootTestMethod.None; }
            set
            {
                if (value != IsIncluded)
                {
                    Method =
                        value
                        ? UnitRootTestMethod.AugmentedDickeyFuller
                        : UnitRootTestMethod.None;
                }
            }
        }

        /// <summary>
        /// Checkbox view of DifferentialMethod: checking selects FirstOrder, unchecking selects None.
        /// Setting the current value does nothing.
        /// </summary>
        public bool CalculateDiff
        {
            // Any non-None DifferentialMethod reads as checked, not only FirstOrder.
            get { return DifferentialMethod != DifferentialCalculationMethod.None; }
            set
            {
                if (value != CalculateDiff)
                {
                    DifferentialMethod =
                        value
                        ? DifferentialCalculationMethod.FirstOrder
                        : DifferentialCalculationMethod.None;
                }
            }
        }

        /// <summary>
        /// Each lag raises a notice for the other by calling base directly. Routing it through this
        /// override would raise the first lag again and bounce between the two without end.
        /// Example: StartLag 5 with EndLag 3 flags both fields; lowering StartLag to 2 clears the
        /// EndLag error too.
        /// </summary>
        protected override void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            switch (e.PropertyName)
            {
                case nameof(StartLag):
                    base.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(EndLag)));
                    break;

                case nameof(EndLag):
                    base.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(StartLag)));
                    break;

                // Keeps the checkbox views in step when the enums are set directly.
                case nameof(Method):
                    OnPropertyChanged(nameof(IsIncluded));
                    break;

                case nameof(DifferentialMethod):
                    OnPropertyChanged(nameof(CalculateDiff));
                    break;
            }
        }

        /// <summary>
        /// Validates the lag pair: each lag must be zero or more, and StartLag may not exceed
        /// EndLag, so equal lags pass. The sign check runs first, so StartLag -1 reports the sign
        /// error rather than the ordering. Unknown names fall through the default case and yield an
        /// empty string.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    default: break;

                    case nameof(StartLag):
                        if (StartLag < 0)
                            return "Start lag must be zero or greater";
                        if (StartLag > EndLag)
                            return "Start lag must less than or equal to end lag (" + EndLag + ")";
                        break;

                    case nameof(EndLag):
                        if (EndLag < 0)
                            return "End lag must be zero or greater";
                        if (EndLag < StartLag)
                            return "End lag must be equal or greater than start lag (" + StartLag + ")";
                        break;
                }

                return string.Empty;
            }
        }

        public string Error => string.Empty;

        /// <summary>
        /// Exposes the shared metric table through Wrap.
        /// </summary>
        public static IEnumerable<ValueDescription<AdditionalMetric>> AvailableAdditionalMetrics
        {
            get { return AllAvailableAdditionalMetrics.Wrap(); }
        }

        /// <summary>
        /// One empty collection per instance, get-only so bindings keep one reference.
        /// </summary>
        public ObservableCollection<IListChannel> ListChannels { get; } = new ObservableCollection<IListChannel>();

        /// <summary>
        /// The explicit IListChannel members forward to the inherited properties of the same name.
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
