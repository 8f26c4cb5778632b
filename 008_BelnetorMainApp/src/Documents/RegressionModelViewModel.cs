/*
 * Wraps a regression model definition for editing in WPF: it adds change notification for one
 * derived flag, a sorted view over the model's visible channels, per-property validation and a
 * copy operation. The constructor wires two observers so that CanEditConfidenceProbability is
 * re-announced whenever either of its inputs changes. The indexer reports validation messages for
 * the two numeric settings that have limits. CreateCopy clones the settings, gives each output
 * channel that was assigned one a fresh id, and deep-copies the series definitions through their
 * own CreateCopy.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Data;
using ZallaRen;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Regression;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Documents
{
    /// <summary>
    /// Represents a regression model definition.
    /// </summary>
    public sealed class RegressionModelViewModel : RegressionModelDefinition, IDataErrorInfo
    {
        #region Public Interface

        /// <summary>
        /// Creates a new instance of the <see cref="RegressionModelViewModel"/> class.
        /// </summary>
        public RegressionModelViewModel()
        {
            // CanEditConfidenceProbability is computed and raises no notification of its own, so
            // each of its two inputs must re-raise it; dropping either observer would leave bound
            // controls with a stale enabled state.
            Observe(nameof(DoForecasts), () =>
                OnPropertyChanged(nameof(CanEditConfidenceProbability)));
            Observe(nameof(ShowForecastConfidenceBands), () =>
                OnPropertyChanged(nameof(CanEditConfidenceProbability)));

            // GetDefaultView returns the shared default view of VisibleChannels, so this sort also
            // applies to any other binding that targets the same collection.
            SortedChannels = CollectionViewSource.GetDefaultView(VisibleChannels);
            // Items are sorted by the property named SortString, given as a string, so renaming
            // that property silently stops the sorting.
            SortedChannels.SortDescriptions.Add(new SortDescription("SortString", ListSortDirection.Ascending));
        }

        /// <summary>
        /// Gets the document that owns this view model.
        /// </summary>
        public IManuscriptDataViewModel Document
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the list that lists the channels to display in this model.
        /// </summary>
        public ObservableCollection<RegressionSeriesDefinitionViewModel> VisibleChannels { get; } =
            new ObservableCollection<RegressionSeriesDefinitionViewModel>();

        /// <summary>
        /// Gets a view on the available series that is sorted by the sort string.
        /// </summary>
        public ICollectionView SortedChannels
        {
            get;
        }

        /// <summary>
        /// Gets a value indicating whether the confidence probability can be edited.
        /// </summary>
        public bool CanEditConfidenceProbability => DoForecasts && ShowForecastConfidenceBands;

        /// <summary>
        /// Gets or sets a method that will retrieve the name and guid of all available list channels.
        /// </summary>
        public Func<ReadOnlyListCalculationResult> GetListInfo
        {
            get;
            set;
        }

        #endregion

        #region IDataErrorInfo implementation

        /// <inheritdoc />
        public string this[string columnName]
        {
            get
            {
                // An empty string means no error, so every column not listed here, and any value
                // inside its limits, validates.
                switch (columnName)
                {
                    case nameof(StandardDeviationFactor):
                        // The negated comparison also rejects NaN, because any comparison with NaN
                        // is false; for example 0.0 and NaN both return the message.
                        if (!(StandardDeviationFactor > 0.0))
                            return "Standard deviation factor must be greater than zero";
                        break;
                    case nameof(ConfidenceProbability):
                        // Both bounds are exclusive and NaN fails: 99.5 passes, while 100.0 and
                        // 0.0 return the message.
                        if (!(ConfidenceProbability > 0.0) || !(ConfidenceProbability < 100.0))
                            return "Confidence probability must be strictly between 0 and 100";
                        break;
                }

                return string.Empty;
            }
        }

        /// <inheritdoc />
        public string Error => string.Empty;

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates a copy of this <see cref="RegressionModelViewModel"/>.
        /// </summary>
        /// <returns>The copy.</returns>
        public RegressionModelViewModel CreateCopy()
        {
            // Document and the GetListInfo delegate are shared with the original by reference, the
            // name is copied unchanged, and VisibleChannels starts empty in the copy.
            var copy = new RegressionModelViewModel
            {
                ModelName = ModelName,
                OutputResidualsSeries = OutputResidualsSeries,
                ShowForecastConfidenceBands = ShowForecastConfidenceBands,
                ShowStandardDeviation = ShowStandardDeviation,
                StandardDeviationFactor = StandardDeviationFactor,
                CalculateResidualsOnForecasts = CalculateResidualsOnForecasts,
                CalculationRangeEnd = CalculationRangeEnd,
                CalculationRangeStart = CalculationRangeStart,
                ConfidenceProbability = ConfidenceProbability,
                DoDynamicForecasts = DoDynamicForecasts,
                DoForecasts = DoForecasts,
                ForecastEndTime = ForecastEndTime,
                NoIntercept = NoIntercept,
                Document = Document,
                GetListInfo = GetListInfo
            };

            // Each output channel id that is set receives a fresh id, so the copy's results are
            // written to new channels instead of the original's; ids that are null stay null.
            if (EstimationChannelId != null)
                copy.EstimationChannelId = Manuscript.CreateChannelId();
            if (LowerConfidenceBandChannelId != null)
                copy.LowerConfidenceBandChannelId = Manuscript.CreateChannelId();
            if (LowerStdDevChannelId != null)
                copy.LowerStdDevChannelId = Manuscript.CreateChannelId();
            if (ResidualsChannelId != null)
                copy.ResidualsChannelId = Manuscript.CreateChannelId();
            if (UpperConfidenceBandChannelId != null)
                copy.UpperConfidenceBandChannelId = Manuscript.CreateChannelId();
            if (UpperStdDevChannelId != null)
                copy.UpperStdDevChannelId = Manuscript.CreateChannelId();
            if (R2ChannelId != null)
                copy.R2ChannelId = Manuscript.CreateChannelId();
            if (DurbinWatsonChannelId != null)
                copy.DurbinWatsonChannelId = Manuscript.CreateChannelId();
            if (SchwarzChannelId != null)
                copy.SchwarzChannelId = Manuscript.CreateChannelId();

            // Each series definition is copied through its own CreateCopy, so later edits to the
            // copy's series leave the original's series unchanged.
            foreach (RegressionSeriesDefinitionViewModel definition in SeriesDefinitions.Definitions)
                copy.SeriesDefinitions.Definitions.Add(definition.CreateCopy());

            return copy;
        }

        #endregion
    }
}
