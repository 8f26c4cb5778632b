using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using ZallaRen;
using ZallaRen.AnalyticsProperties.Analyses.Regression;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Documents
{
    /// <summary>
    /// View model for a <see cref="RegressionSeriesDefinition"/>.
    /// </summary>
    public sealed class RegressionSeriesDefinitionViewModel : RegressionSeriesDefinition, IListChannel, IStandardChannelView
    {
        #region Public interface

        /// <summary>
        /// Gets the lag range object.
        /// </summary>
        public RegressionLagRange Range { get; } =
            new RegressionLagRange();

        /// <summary>
        /// Gets or sets the Document used for the undo.
        /// </summary>
        public IManuscriptDataViewModel Document { get; set; }

        /// <summary>
        /// Gets the list channels.
        /// </summary>
        public ObservableCollection<IListChannel> ListChannels { get; } = new ObservableCollection<IListChannel>();

        /// <summary>
        /// Gets or sets the lower value of the lag range.
        /// </summary>
        public int LagFrom
        {
            get { return Range.From; }
            set { Range.From = value; }
        }

        /// <summary>
        /// Gets or sets the upper value of the lag range.
        /// </summary>
        public int LagTo
        {
            get { return Range.To; }
            set { Range.To = value; }
        }

        /// <summary>
        /// Gets or sets the lag to show.
        /// </summary>
        public string LagRange
        {
            get { return Range.RangeSpecificationText; }
            set
            {
                // A dependent series ignores text entered here; its range changes only through
                // DependentLagRangeSpecification.
                if (!IsDependentSeries)
                    Range.RangeSpecificationText = value;
            }
        }

        /// <summary>
        /// Gets the channel id of the variable. Value used in propertygrid to let us search variable by channelid.
        /// </summary>
        public string AnalysisChannelId
        {
            get { return ChannelId; }
            // Writing is rejected because the value always mirrors ChannelId.
            set { throw new NotSupportedException(); }
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Indicates whether the range specification is currently being updated.
        /// </summary>
        private bool m_updatingRangeSpecification;

        /// <summary>
        /// Updates the definition when the range is changed.
        /// </summary>
        private void RangeChanged(object sender, PropertyChangedEventArgs e)
        {
            // The flag breaks the loop in which writing the specification properties raises
            // UpdateLag, which would push text back into Range and raise RangeChanged again.
            if (m_updatingRangeSpecification)
                return;

            if (e.PropertyName != nameof(RegressionLagRange.RangeSpecificationText))
                return;
            m_updatingRangeSpecification = true;
            try
            {
                // Both specification properties are written inside one undo transaction so that a
                // single undo restores them together.
                using (var transaction = new ManuscriptViewModelUndoTransaction((IUndoTransactionTarget)Document, "Lag range"))
                {
                    LagRangeSpecification = Range.RangeSpecificationText;
                    if (IsDependentSeries)
                    {
                        DependentLagRangeSpecification = Range.RangeSpecificationText;
                    }
                    else
                    {
                        // For an independent series, the dependent range is derived by clamping
                        // From to zero or above and To to at least From; for example, a range of
                        // -3 to 2 becomes 0 to 2, and -3 to -1 becomes 0 to 0.
                        var dependentRange = new RegressionLagRange();
                        dependentRange.UpdateFromSpecificationText(LagRangeSpecification);

                        dependentRange.From = Range.From < 0 ? 0 : Range.From;
                        dependentRange.To = Range.To < dependentRange.From ? dependentRange.From : Range.To;

                        DependentLagRangeSpecification = dependentRange.RangeSpecificationText;
                    }

                    // Commit is reached only on success; leaving the using block without it after
                    // an exception skips the commit.
                    transaction.Commit();
                }
            }
            finally
            {
                m_updatingRangeSpecification = false;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Creates a new instance of the <see cref="RegressionSeriesDefinitionViewModel"/> type.
        /// </summary>
        public RegressionSeriesDefinitionViewModel()
        {
            // The handler is attached before the Observe calls so that range edits are reported
            // from the moment the object is created.
            Range.PropertyChanged += RangeChanged;
            Observe(nameof(LagRangeSpecification), UpdateLag);
            Observe(nameof(DependentLagRangeSpecification), UpdateLag);

            Observe(nameof(IsDependentSeries), (() =>
            {
                // A dependent series allows only positive lags, and the range is reloaded because
                // the source of the specification text changes with this flag.
                Range.IsPositive = IsDependentSeries;
                UpdateLag();
            }));

            // The range editor is available only while the series takes part in the calculation.
            Observe(nameof(IncludeInRegressionCalculation), (() => Range.IsEnabled = IncludeInRegressionCalculation));
        }

        /// <summary>
        /// Updates the properties that are reflecting the lag.
        /// </summary>
        private void UpdateLag()
        {
            // When this runs during RangeChanged, Range already holds the new values, so reloading
            // it is skipped, but the change notifications below are still raised.
            if (!m_updatingRangeSpecification)
            {
                m_updatingRangeSpecification = true;

                try
                {
                    Range.UpdateFromSpecificationText(
                        IsDependentSeries ? DependentLagRangeSpecification : LagRangeSpecification);
                }
                finally
                {
                    m_updatingRangeSpecification = false;
                }
            }

            OnPropertyChanged(nameof(LagFrom));
            OnPropertyChanged(nameof(LagTo));
            OnPropertyChanged(nameof(LagRange));
        }

        #endregion
        #region Public methods

        /// <summary>
        /// Creates a copy of this<see cref="RegressionSeriesDefinitionViewModel"/>.
        /// </summary>
        /// <returns>The copy.</returns>
        public RegressionSeriesDefinitionViewModel CreateCopy()
        {
            // Copying the specification text is enough: the observers in the new instance rebuild
            // Range from it.
            return new RegressionSeriesDefinitionViewModel
            {
                ChannelId = ChannelId,
                Document = Document,
                IncludeInRegressionCalculation = IncludeInRegressionCalculation,
                IsDependentSeries = IsDependentSeries,
                LagRangeSpecification = LagRangeSpecification,
                DiffMethod = DiffMethod,
                DependentLagRangeSpecification = DependentLagRangeSpecification,
                IsCustom = IsCustom,
                IsExpanded = IsExpanded
            };
        }

        #endregion

        #region IListChannel implementation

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

        bool IListChannel.LoadPropertiesFromList => LoadPropertiesFromList;

        string IListChannel.SortString
        {
            get { return SortString; }

            set { SortString = value; }
        }

        string IStandardChannelView.Description
        {
            get { return Description; }

            set { Description = value; }
        }

        bool IStandardChannelView.HasInputError
        {
            get { return HasInputError; }
            set { HasInputError = value; }
        }

        #endregion
    }
}
