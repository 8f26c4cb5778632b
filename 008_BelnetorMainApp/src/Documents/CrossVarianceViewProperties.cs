/*
 * Backs a cross-variance analysis view by copying analysis and per-channel properties from the
 * document's calculation result and reporting user edits back to the document. Initialize must run
 * first: it stores the document and analysis id, hooks a property listener and a
 * manuscript-changed handler, and loads the current result. Each refresh runs while
 * m_isDoingInternalUpdates is claimed, so the values it copies in are not echoed back as user
 * changes. Channel edits arrive in ChannelPropertiesChanged, which spreads an include toggle on a
 * list channel to that list's member channels in one undo step.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

using ZallaRen;
using ZallaRen.Analytics.Analyses.CrossVariance;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.CrossVariance;
using ZallaRen.Common;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Documents
{
    public sealed class CrossVarianceViewProperties : CrossVarianceProperties, IAnalysisViewModel, ICommandTarget
    {
        private readonly IConverter m_converter;
        private readonly RoutedCommandHelper m_routedCommandHelper = new RoutedCommandHelper();
        /// <summary>
        /// Claimed while this class writes properties itself; both change listeners check it and
        /// stay silent for that time.
        /// </summary>
        private readonly InProgressFlag m_isDoingInternalUpdates = new InProgressFlag();
        private bool m_isInitializedWithData;
        private IManuscriptDataViewModel m_document;
        private Guid m_analysisId;
        private bool m_hasLists;

        public CrossVarianceViewProperties(IConverter converter, IShowHelpTopic showHelp, IViewPropertiesState state)
        {
            m_converter = converter;
            State = state;

            // Help opens the cross-variance help topic; command routing reaches the helper through
            // the explicit ICommandTarget members below.
            m_routedCommandHelper.AddHandler(ApplicationCommands.Help, _ => showHelp.Show("crossvarianceanalysis"));
        }

        public ObservableCollection<CrossVarianceChannelViewProperties> Channels { get; } = new ObservableCollection<CrossVarianceChannelViewProperties>();
        public ObservableCollection<CrossVarianceChannelViewProperties> VisibleChannels { get; } = new ObservableCollection<CrossVarianceChannelViewProperties>();

        public bool HasLists
        {
            get => m_hasLists;
            private set => UpdateProperty(ref m_hasLists, value);
        }

        /// <summary>
        /// Null before Initialize, because m_document is not set until then.
        /// </summary>
        private ReadOnlyListCalculationResult GetListInfo() => m_document?.GetInputListCalculationResult(m_analysisId);

        public IViewPropertiesState State { get; }
        public FillDownHandler<CrossVarianceChannelViewProperties> FillDownHandler { get; private set; }

        public void Initialize(Guid analysisId, IManuscriptDataViewModel document, bool isBackgroundRender)
        {
            m_document = document;
            m_analysisId = analysisId;

            FillDownHandler = new FillDownHandler<CrossVarianceChannelViewProperties>(m_document);

            // Reports changes anywhere in this object's property tree to the document, except
            // those made during an internal update.
            PropertyChangeListener.Listen(this, (path, itemsInPath, propertyName, source) =>
            {
                if (!m_isDoingInternalUpdates.IsClaimed)
                    m_document.PropertiesChanged(m_analysisId, path, itemsInPath, source, propertyName, null, null);
            });

            ManuscriptDataChangedEventManager.AddHandler(m_document, ManuscriptChanged);
            UpdateFromPreparedResult(m_document.GetCalculationResult(m_analysisId));
            // Set only after the first load, so change events raised while the channels are first
            // built are ignored by ChannelPropertiesChanged.
            IsInitializedWithData = true;
        }

        public bool IsBusyDuringCalculate => false;

        public bool IsInitializedWithData
        {
            get => m_isInitializedWithData;
            private set => UpdateProperty(ref m_isInitializedWithData, value);
        }

        public AnalysisViewModelCapabilities Capabilities => 0;

        void ICommandTarget.PreviewExecute(ExecutedRoutedEventArgs e) => m_routedCommandHelper.PreviewExecute(e);
        void ICommandTarget.Execute(ExecutedRoutedEventArgs e) => m_routedCommandHelper.Execute(e);
        void ICommandTarget.CanExecute(CanExecuteRoutedEventArgs e) => m_routedCommandHelper.CanExecute(e);

        private void ManuscriptChanged(object sender, ZallaRen.Analytics.Analyses.PartialCalculationResult e)
        {
            // The event can carry results for other analyses; only a result for this analysis
            // triggers a refresh.
            if (e.IsFor(m_analysisId))
                UpdateFromPreparedResult(e.Result);
        }

        private void UpdateFromPreparedResult(ReadOnlyCalculationResult calculationResult)
        {
            using (m_isDoingInternalUpdates.Claim())
            {
                // A null result, settings of another type or settings without properties leave
                // every value, channel and list flag as it was.
                if (calculationResult?.InternalSettings is CrossVarianceAnalysis.CrossVarianceInternalSettings analysisSettings && analysisSettings.Properties is { } analysisSettingsProperties)
                {
                    ManuscriptUtilities.ApplyProperties2<CrossVarianceProperties>(analysisSettingsProperties, this, ManuscriptPropertiesBase.DefaultRecordFactory, null);
                    // Channels is rebuilt before VisibleChannels is nested from it and before
                    // HasLists is read from it, so both use the new channel set.
                    AnalysisViewHelper.UpdateChannelsFromPreparedResult(calculationResult, Channels, ChannelPropertiesChanged, m_converter);
                    AnalysisViewHelper.NestedChannels(Channels, VisibleChannels, GetListInfo());
                    HasLists = Channels.Any(c => c.IsList);
                }
            }
        }

        private void ChannelPropertiesChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!m_isInitializedWithData || m_isDoingInternalUpdates.IsClaimed)
                return;

            if (!(sender is CrossVarianceChannelViewProperties channel))
                return;

            // Example: a list channel with ListId "A" is unchecked; each non-list channel with
            // ListId "A" is unchecked and reported, then the list channel itself, all in one undo
            // step. The claim keeps the member writes from re-entering this handler.
            if (channel.IsList && e.PropertyName == nameof(channel.IsIncluded))
            {
                using (m_isDoingInternalUpdates.Claim())
                using (var t = new ManuscriptViewModelUndoTransaction(m_document, "List include changed"))
                {
                    foreach (var c in Channels.Where(c => c.ListId == channel.ListId && !c.IsList))
                    {
                        c.IsIncluded = channel.IsIncluded;
                        m_document.ChannelPropertiesChanged(m_analysisId, this, c, e.PropertyName, null);
                    }

                    m_document.ChannelPropertiesChanged(m_analysisId, this, channel, e.PropertyName, null);
                    t.Commit();
                }
            }
            else
            {
                // Any other property, or any change on a non-list channel, is reported as a single
                // change with no undo grouping here.
                m_document.ChannelPropertiesChanged(m_analysisId, this, channel, e.PropertyName, null);
            }
        }
    }
}
