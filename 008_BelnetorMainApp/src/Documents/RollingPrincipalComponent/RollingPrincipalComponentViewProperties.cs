/*
 * View model for the rolling principal component analysis. Initialize creates a helper that fills
 * Channels and VisibleChannels from the document, calling back CreateChannel for each new row and
 * OnChannelsUpdated after each update. OnChannelsUpdated loads the analysis settings, frequency
 * and default title from the latest result, under an in-progress flag. That flag stops those
 * loads, and list-driven inclusion changes, from being echoed to the document as user edits. Any
 * other property change is forwarded to the document. Including or excluding a list header channel
 * applies the same choice to every member of that list within one undo transaction.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using ZallaRen;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.RollingPrincipalComponent;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.RollingPrincipalComponent;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Documents.RollingPrincipalComponent
{
    public sealed class RollingPrincipalComponentViewProperties : RollingPrincipalComponentProperties,
        IAnalysisViewModel, ICommandTarget, IDataErrorInfo
    {
        public ObservableCollection<RollingPrincipalComponentChannelViewProperties> Channels { get; } = 
            new ObservableCollection<RollingPrincipalComponentChannelViewProperties>();

        public ObservableCollection<RollingPrincipalComponentChannelViewProperties> VisibleChannels { get; } = 
            new ObservableCollection<RollingPrincipalComponentChannelViewProperties>();

        private readonly IConverter m_converter;
        private readonly IRecordFactory m_recordFactory;
        private SeriesCalendarFrequency m_frequency;
        private Guid m_analysisId;
        private IManuscriptDataViewModel m_document;
        private bool m_isInitializedWithData;
        private string m_commonTitle;
        private string m_defaultSeriesDescription;
        private readonly RoutedCommandHelper m_routedCommandHelper = new RoutedCommandHelper();
        /// <summary>
        /// Claimed during internal updates; while it is claimed, OnPropertyChanged and
        /// ChannelPropertiesChanged do not notify the document.
        /// </summary>
        private readonly InProgressFlag m_isDoingInternalUpdates = new InProgressFlag();

        public RollingPrincipalComponentViewProperties(IConverter converter,
            IShowHelpTopic showHelp,
            IViewPropertiesState state, 
            IRecordFactory recordFactory)
        {
            m_converter = converter;
            m_recordFactory = recordFactory;
            State = state;

            m_routedCommandHelper.AddHandler(ApplicationCommands.Help, _ => showHelp.Show("rollingprincipalcomponentanalysis"));
            // Raises the view's pass-through properties whenever the stored values behind them
            // change.
            Observe(nameof(Length), () => OnPropertyChanged(nameof(CurrentLength)));
            Observe(nameof(DefaultSeriesDescription), () => OnPropertyChanged(nameof(ViewOutputSeriesDescription)));
            Observe(nameof(OutputSeriesDescription), () => OnPropertyChanged(nameof(ViewOutputSeriesDescription)));
        }

        public void Initialize(Guid analysisId, IManuscriptDataViewModel document, bool isBackgroundRender)
        {
            m_analysisId = analysisId;
            // Every property notification is forwarded to m_document, so it is assigned before
            // anything else here raises one.
            m_document = document ?? throw new ArgumentNullException(nameof(document));
            FillDownHandler = new FillDownHandler<RollingPrincipalComponentChannelViewProperties>(m_document);

            Helper = new AnalysisViewHelperInstance<RollingPrincipalComponentChannelViewProperties>(m_document, m_converter,
                null, Channels, VisibleChannels, m_analysisId, CreateChannel, OnChannelsUpdated);
            IsInitializedWithData = true;
        }

        private RollingPrincipalComponentChannelViewProperties CreateChannel()
        {
            var channel = new RollingPrincipalComponentChannelViewProperties();
            // The subscription covers only IsIncluded changes.
            PropertyChangedEventManager.AddHandler(channel, ChannelPropertiesChanged,
                nameof(RollingPrincipalComponentChannelViewProperties.IsIncluded));
            return channel;
        }

        private void ChannelPropertiesChanged(object sender, PropertyChangedEventArgs e)
        {
            // Ignores changes made before initialization, and changes this class makes itself,
            // such as the member updates in the loop below.
            if (!m_isInitializedWithData || m_isDoingInternalUpdates.IsClaimed)
                return;

            if (!(sender is RollingPrincipalComponentChannelViewProperties channel))
                return;

            // Only a list header's inclusion spreads to its members; a member's own change is not
            // handled here.
            if (channel.IsList && e.PropertyName == nameof(RollingPrincipalComponentChannelViewProperties.IsIncluded))
            {
                using (m_isDoingInternalUpdates.Claim())
                using (var undo = new ManuscriptViewModelUndoTransaction(m_document, "List include changed"))
                {
                    foreach (var listChannel in Channels.Where(c => c.ListId == channel.ListId && !c.IsList))
                        listChannel.IsIncluded = channel.IsIncluded;
                    // Reported once, for the header channel, inside the same undo transaction as
                    // the member updates.
                    m_document.ChannelPropertiesChanged(m_analysisId, this, channel, e.PropertyName, null);
                    undo.Commit();
                }
            }
        }

        public IViewPropertiesState State { get; }

        [MetaProperty(nameof(Frequency))]
        public SeriesCalendarFrequency Frequency
        {
            get => m_frequency;
            set => UpdateProperty(ref m_frequency, value);
        }

        public bool ViewIncludeNewSeriesAutomatically
        {
            get => IncludeNewSeriesAutomatically;
            set
            {
                // Channels with no explicit choice are set to the old setting before it changes,
                // so their current inclusion is kept. For example, with the setting at true and
                // IsIncluded null, the channel gets true and stays included after the setting
                // becomes false.
                foreach (var channel in Channels.Where(c => !c.IsIncluded.HasValue))
                    channel.IsIncluded = IncludeNewSeriesAutomatically;
                IncludeNewSeriesAutomatically = value;
                OnPropertyChanged(nameof(ViewIncludeNewSeriesAutomatically));
            }
        }

        public FillDownHandler<RollingPrincipalComponentChannelViewProperties> FillDownHandler { get; private set; }

        public bool IsBusyDuringCalculate => false;

        public bool IsInitializedWithData
        {
            get => m_isInitializedWithData;
            private set => UpdateProperty(ref m_isInitializedWithData, value);
        }

        public AnalysisViewModelCapabilities Capabilities => AnalysisViewModelCapabilities.None;

        #region Default titles

        public string CommonTitle
        {
            get => m_commonTitle;
            set => UpdateProperty(ref m_commonTitle, value);
        }

        public string DefaultSeriesDescription
        {
            get => m_defaultSeriesDescription;
            set => UpdateProperty(ref m_defaultSeriesDescription, value);
        }

        #endregion

        public string ViewOutputSeriesDescription
        {
            // A null or empty stored description shows the default title.
            get => string.IsNullOrEmpty(OutputSeriesDescription) ? DefaultSeriesDescription : OutputSeriesDescription;
            set
            {
                // Re-entering the value already shown does nothing, so no notification is raised.
                if (value == ViewOutputSeriesDescription)
                    return;

                // Entering exactly the default, compared ordinally, stores null, so later default
                // titles keep being shown.
                OutputSeriesDescription = string.Equals(DefaultSeriesDescription, value, StringComparison.Ordinal) ? null : value;
                OnPropertyChanged(nameof(ViewOutputSeriesDescription));
            }
        }

        void ICommandTarget.PreviewExecute(ExecutedRoutedEventArgs e) =>
            m_routedCommandHelper.PreviewExecute(e);

        void ICommandTarget.Execute(ExecutedRoutedEventArgs e) =>
            m_routedCommandHelper.Execute(e);

        void ICommandTarget.CanExecute(CanExecuteRoutedEventArgs e) =>
            m_routedCommandHelper.CanExecute(e);

        protected override void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);
            // Changes raised during internal updates stay local; all others are reported to the
            // document under this analysis id.
            if (!m_isDoingInternalUpdates.IsClaimed)
                m_document.PropertiesChanged(m_analysisId, this, args.PropertyName);
        }

        private void OnChannelsUpdated()
        {
            using (m_isDoingInternalUpdates.Claim())
            {
                var result = m_document.GetCalculationResult(m_analysisId);
                // Without a result or its analysis properties nothing is loaded, and the view
                // properties keep their previous values.
                if (result?.AnalysisProperties == null)
                    return;

                // Frequency and the default title come from the settings only when they are
                // rolling principal component settings.
                if (result.InternalSettings is IRollingPCASettings settings)
                {
                    Frequency = settings.Frequency;
                    DefaultSeriesDescription = settings.IncludedTitleGeneratorResult.CommonTitle;
                }

                result.AnalysisProperties.LoadRecord(this, m_converter, m_recordFactory);
                // Runs after the record loads, so each channel's ViewIsIncluded fallback uses the
                // loaded setting.
                foreach (var channel in Channels)
                    channel.Initialize(this);

                // The view's members that pass the loaded settings and the default title through.
                OnPropertyChanged(nameof(CurrentLength));
                OnPropertyChanged(nameof(ViewIncludeNewSeriesAutomatically));
                OnPropertyChanged(nameof(ViewOutputSeriesDescription));
            }
        }

        public int CurrentLength
        {
            get => Length;
            set
            {
                // An unchanged value returns early, so no notification is raised.
                if (value == Length)
                    return;

                Length = value;
                OnPropertyChanged(nameof(CurrentLength));
            }
        }

        #region IDataErrorInfo Members

        /// <summary>
        /// Example: Length -1 gives the error for CurrentLength, while 0 gives none; other columns
        /// never report an error.
        /// </summary>
        public string this[string columnName] =>
            columnName == nameof(CurrentLength) && Length < 0 ? "Must be equal to or greater than zero" : string.Empty;

        public string Error => string.Empty;

        #endregion

        /// <summary>
        /// Created in Initialize and null until then.
        /// </summary>
        public AnalysisViewHelperInstance<RollingPrincipalComponentChannelViewProperties> Helper { get; private set; }
    }
}
