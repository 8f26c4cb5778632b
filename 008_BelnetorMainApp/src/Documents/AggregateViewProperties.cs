/*
 * Provides the view model for an aggregate analysis and its channels. Initialize binds the outer
 * object to a document, builds the fill-down handler and a helper that fills VisibleChannels, and
 * sets ShowLegacy once any channel has LegacyDoNotUpdateClass set. Each channel turns Period,
 * Frequency, Rolling and Percentage into enable flags, and re-raises them from OnPropertyChanged
 * whenever an input changes. SelectedPeriod merges Period and Frequency into one choice that is
 * written inside an undo transaction. Periods offers only the frequencies that the channel's own
 * frequency permits, and the IDataErrorInfo indexer flags a Frequency that goes past it.
 */
using ZallaRen.Analytics.Analyses.Aggregate;
using ZallaRen.AnalyticsProperties.Analyses.Aggregate;
using ZallaRen.Collections;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using CommunityToolkit.Mvvm.ComponentModel;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace Belnetor.MainApp.Documents
{
    public sealed partial class AggregateViewProperties : AggregateProperties, IAnalysisViewModel, ICommandTarget
    {
        /// <summary>
        /// Channel rows shown for the analysis; the helper created in Initialize receives this
        /// collection and calls OnChannelsUpdated.
        /// </summary>
        public ObservableCollection<AggregateChannelViewProperties> VisibleChannels { get; } = new();

        private readonly RoutedCommandHelper m_routedCommandHelper = new();
        private readonly IConverter m_converter;

        private bool m_isInitializedWithData;
        private Guid m_analysisId;
        private IManuscriptDataViewModel? m_document;

        /// <summary>
        /// The Help routed command opens the "aggregateanalysis" topic through the routed-command
        /// helper.
        /// </summary>
        public AggregateViewProperties(IConverter converter, IShowHelpTopic showHelp, IViewPropertiesState state)
        {
            m_converter = converter;
            m_routedCommandHelper.AddHandler(ApplicationCommands.Help, (x) => showHelp.Show("aggregateanalysis"));
            State = state;
        }

        public FillDownHandler<AggregateChannelViewProperties> FillDownHandler { get; private set; }
        public IViewPropertiesState State { get; }

        /// <summary>
        /// Must run before FillDownHandler and Helper are used, since both are null until then; a
        /// null document throws ArgumentNullException.
        /// </summary>
        void IAnalysisViewModel.Initialize(Guid analysisId, IManuscriptDataViewModel document, bool isBackgroundRender)
        {
            m_document = document ?? throw new ArgumentNullException(nameof(document));
            m_analysisId = analysisId;

            FillDownHandler = new FillDownHandler<AggregateChannelViewProperties>(m_document);
            // The factory lambda creates each new channel view bound to this document, and
            // OnChannelsUpdated is passed as the channel-update callback.
            Helper = new(m_document, m_converter, VisibleChannels, m_analysisId, () => new(m_document), OnChannelsUpdated);
            IsInitializedWithData = true;
        }

        /// <summary>
        /// Only ever sets ShowLegacy to true; when no channel is flagged, ShowLegacy keeps its
        /// current value.
        /// </summary>
        private void OnChannelsUpdated()
        {
            bool showLegacy = true;
            if (VisibleChannels.Any(c => c.LegacyDoNotUpdateClass))
            {
                ShowLegacy |= showLegacy;
            }
        }

        public bool IsBusyDuringCalculate => false;

        public bool IsInitializedWithData
        {
            get { return m_isInitializedWithData; }
            private set { UpdateProperty(ref m_isInitializedWithData, value); }
        }

        public AnalysisViewModelCapabilities Capabilities => AnalysisViewModelCapabilities.None;

        public AnalysisViewHelperInstance<AggregateChannelViewProperties> Helper { get; private set; }

        void ICommandTarget.PreviewExecute(ExecutedRoutedEventArgs e) => m_routedCommandHelper.PreviewExecute(e);
        void ICommandTarget.Execute(ExecutedRoutedEventArgs e) => m_routedCommandHelper.Execute(e);
        void ICommandTarget.CanExecute(CanExecuteRoutedEventArgs e) => m_routedCommandHelper.CanExecute(e);

        /// <summary>
        /// The CommunityToolkit source generator creates the ShowLegacy property from this field,
        /// which is why the class is partial.
        /// </summary>
        [ObservableProperty]
        private bool showLegacy;
    }

    /// <summary>
    /// One aggregate channel row, adding UI enable flags, the merged period choice, validation and
    /// IListChannel forwarding to the base properties.
    /// </summary>
    public sealed class AggregateChannelViewProperties : AggregateChannelProperties, IStandardChannelView, System.ComponentModel.IDataErrorInfo, IListChannel
    {
        public AggregateChannelViewProperties(IManuscriptDataViewModel document)
        {
            m_document = document;
            ListChannels = new ObservableCollection<IListChannel>();
        }

        private IManuscriptDataViewModel m_document;

        public string AnalysisChannelId { get; set; }

        /// <summary>
        /// A channel whose frequency text is exactly "ordinal" gets no start date, no rolling
        /// option and no calendar frequencies.
        /// </summary>
        public bool IsOrdinal => ChannelFrequency == "ordinal";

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

        [MetaProperty("Frequency")]
        public string ChannelFrequency { get; set; }

        /// <summary>
        /// Example: Period All on a monthly channel allows a start date, while an ordinal channel
        /// never does.
        /// </summary>
        public bool CanSpecifyStartDate => Period == AggregatePeriod.All && !IsOrdinal;

        /// <summary>
        /// Example: with Period Period on a non-ordinal channel and Rolling on, IsRollingEnabled is
        /// true, so percentage is disabled; with Period All, rolling is unavailable and percentage
        /// stays enabled.
        /// </summary>
        public bool IsPercentageEnabled => Period != AggregatePeriod.None && (!Rolling || !IsRollingEnabled);

        // Special case: excluded if period is None or one calculation, or data is ordinal
        public bool IsRollingEnabled => Period != AggregatePeriod.None && Period != AggregatePeriod.All && !IsOrdinal;

        /// <summary>
        /// The getter reports false whenever the option is disabled, but the stored
        /// LegacyDoNotUpdateClass keeps its value; for example, turning Percentage off can show a
        /// previously set true again.
        /// </summary>
        public bool ActualLegacyDoNotUpdateClass
        {
            get
            {
                return ActualLegacyDoNotUpdateClassIsEnabled && LegacyDoNotUpdateClass;
            }
            set
            {
                LegacyDoNotUpdateClass = value;
            }
        }
        public bool ActualLegacyDoNotUpdateClassIsEnabled => Period == AggregatePeriod.All && !Percentage;

        /// <summary>
        /// Keeps derived properties current: each input change re-raises the flags computed from
        /// it, so bindings refresh without a setter for every flag.
        /// </summary>
        protected override void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // "Frequency" matches change notifications for the base Frequency property, which
            // SelectedPeriod reads.
            if (e.PropertyName is nameof(Period) or "Frequency")
            {
                OnPropertyChanged(nameof(CanSpecifyStartDate));
                OnPropertyChanged(nameof(IsPercentageEnabled));
                OnPropertyChanged(nameof(IsRollingEnabled));
                OnPropertyChanged(nameof(SelectedPeriod));
                OnPropertyChanged(nameof(ActualLegacyDoNotUpdateClassIsEnabled));
            }
            else if (e.PropertyName == nameof(AggregateChannelProperties.Rolling))
            {
                OnPropertyChanged(nameof(IsPercentageEnabled));
            }
            else if (e.PropertyName == nameof(AggregateChannelProperties.Percentage))
            {
                OnPropertyChanged(nameof(ActualLegacyDoNotUpdateClassIsEnabled));
                OnPropertyChanged(nameof(ActualLegacyDoNotUpdateClass));
            }
            else if (e.PropertyName == nameof(AggregateChannelProperties.LegacyDoNotUpdateClass))
            {
                OnPropertyChanged(nameof(ActualLegacyDoNotUpdateClass));
            }
        }

        /// <summary>
        /// Merges Period and Frequency into one choice: an AggregatePeriod value, or a
        /// SeriesCalendarFrequency when Period is AggregatePeriod.Period.
        /// </summary>
        public object? SelectedPeriod
        {
            get
            {
                // Collapses two properties into one value, so a single list can show both
                // AggregatePeriod entries and frequency entries.
                return Period == AggregatePeriod.Period ? Frequency : Period;
            }
            set
            {
                // Grouping the Period and Frequency writes into one transaction makes both changes
                // a single "Changed period" undo step.
                using (var tx = new ManuscriptViewModelUndoTransaction(m_document, "Changed period"))
                {
                    // Choosing a plain period clears Frequency, so a value left from an earlier
                    // frequency choice does not remain.
                    if (value is AggregatePeriod period)
                    {
                        Period = period;
                        Frequency = SeriesCalendarFrequency.None;
                    }
                    else
                    {
                        Period = AggregatePeriod.Period;
                        // A null value sets Period to AggregatePeriod.Period but leaves the previous Frequency
                        // in place.
                        if (value != null)
                        {
                            // Any non-null value that is neither an AggregatePeriod nor a
                            // SeriesCalendarFrequency makes this cast throw.
                            Frequency = (SeriesCalendarFrequency)value;
                        }
                    }

                    tx.Commit();
                }
                // Raised after the transaction closes, so the binding reads the committed pair.
                OnPropertyChanged(nameof(SelectedPeriod));
            }
        }

        public static IEnumerable<Pair<string, AggregatePeriod>> AggregatePeriods
        {
            get
            {
                yield return new("None", AggregatePeriod.None);
                yield return new("All", AggregatePeriod.All);
            }
        }

        public static IEnumerable<Pair<string, SeriesCalendarFrequency>> AllFrequencies
        {
            get
            {
                yield return new("Weekly", SeriesCalendarFrequency.Weekly);
                yield return new("Monthly", SeriesCalendarFrequency.Monthly);
                yield return new("Bimonthly", SeriesCalendarFrequency.BiMonthly);
                yield return new("Quarterly", SeriesCalendarFrequency.Quarterly);
                yield return new("Quadmonthly", SeriesCalendarFrequency.QuadMonthly);
                yield return new("Semiannual", SeriesCalendarFrequency.SemiAnnual);
                yield return new("Annual", SeriesCalendarFrequency.Annual);
            }
        }

        /// <summary>
        /// Lists the None and All periods first, then the calendar frequencies permitted for this
        /// channel.
        /// </summary>
        public IEnumerable<object> Periods
        {
            get
            {
                foreach (var p in AggregatePeriods)
                {
                    yield return p;
                }

                if (IsOrdinal)
                {
                    // Ordinal channels stop after the two plain periods.
                    yield break;
                }

                var channelFrequency = GetChannelFrequency();
                foreach (var freq in AllFrequencies)
                {
                    // Uses the enum's declared order: only frequencies ordered strictly below the
                    // channel's frequency are offered.
                    if (freq.Second < channelFrequency)
                    {
                        yield return freq;
                    }
                }
            }
        }

        /// <summary>
        /// This indexer and Error together implement IDataErrorInfo; only SelectedPeriod is ever
        /// validated, and an empty string means it is valid.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                // Flags only a Frequency ordered above the channel's frequency, so a Frequency
                // equal to it passes validation even though Periods does not offer it.
                if (columnName == nameof(SelectedPeriod) && Frequency > GetChannelFrequency())
                {
                    return "Selected aggregation frequency is not available";
                }

                return string.Empty;
            }
        }

        public string Error => string.Empty;

        /// <summary>
        /// An empty or null ChannelFrequency maps to SeriesCalendarFrequency.None instead of being
        /// parsed.
        /// </summary>
        private SeriesCalendarFrequency GetChannelFrequency()
        {
            SeriesCalendarFrequency channelFrequency = SeriesCalendarFrequency.None;
            if (!string.IsNullOrEmpty(ChannelFrequency))
                channelFrequency = WellKnownAttributeNames.ParseFrequency(ChannelFrequency);
            return channelFrequency;
        }

        public ObservableCollection<IListChannel> ListChannels { get; }

        /// <summary>
        /// The explicit IListChannel members forward to the base class's properties of the same
        /// name.
        /// </summary>
        bool IListChannel.IsList
        {
            get { return this.IsList; }
            set { this.IsList = value; }
        }

        string IListChannel.ListId
        {
            get { return this.ListId; }
            set { this.ListId = value; }
        }

        bool IListChannel.IsExpanded
        {
            get { return this.IsExpanded; }
            set { this.IsExpanded = value; }
        }

        bool IListChannel.IsCustom
        {
            get { return this.IsCustom; }
            set { this.IsCustom = value; }
        }

        bool IListChannel.LoadPropertiesFromList => base.LoadPropertiesFromList;

        string IListChannel.SortString
        {
            get { return this.SortString; }
            set { this.SortString = value; }
        }
    }
}
