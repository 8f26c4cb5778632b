/*
 * View model for the macro output analysis. Initialize binds it to a document and its analysis id.
 * It then subscribes to document changes and builds the channels from any result that is already
 * calculated. Later document notifications either rebuild the channels from a prepared result or
 * refresh each channel's series from a partial result. Channel property edits are forwarded back
 * to the document, but only after initialization has finished. The Help command opens this
 * analysis's help topic.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using ZallaRen.Analytics.Analyses;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.MacroOutputPresentation;
using ZallaRen.Common;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Documents.MacroOutputPresentation
{
    public sealed class MacroOutputAnalysisViewProperties : MacroOutputAnalysisProperties,
        IAnalysisViewModel, ICommandTarget
    {
        /// <summary>
        /// The attribute marks this collection as the analysis's channels.
        /// </summary>
        [ManuscriptChannelsProperty]
        public ObservableCollection<MacroOutputAnalysisChannelViewProperties> Channels { get; } = 
            new ObservableCollection<MacroOutputAnalysisChannelViewProperties>();

        private readonly IConverter m_converter;
        private IManuscriptDataViewModel m_document;
        private Guid m_analysisId;
        private readonly RoutedCommandHelper m_routedCommandHelper = new RoutedCommandHelper();

        public MacroOutputAnalysisViewProperties(IConverter converter, IViewPropertiesState state, IShowHelpTopic showHelp)
        {
            m_converter = converter;
            State = state;

            // Help is the only routed command with a handler; the ICommandTarget members below
            // pass everything to this helper.
            m_routedCommandHelper.AddHandler(ApplicationCommands.Help, _ => showHelp.Show("macrooutputanalysis"));
        }

        public void Initialize(Guid analysisId, IManuscriptDataViewModel document, bool isBackgroundRender)
        {
            m_analysisId = analysisId;
            // Rejects a null document before subscribing, so ManuscriptChanged can rely on
            // m_document later on.
            m_document = document ?? throw new ArgumentNullException(nameof(document));
            ManuscriptDataChangedEventManager.AddHandler(m_document, ManuscriptChanged);
            // With no result yet, the channels stay empty until a ManuscriptChanged notification
            // fills them.
            var result = m_document.GetCalculationResult(m_analysisId);
            if (result != null)
            {
                AnalysisViewHelper.UpdateChannelsFromPreparedResult(result, Channels,
                    ChannelPropertiesChanged, m_converter);
                UpdateFromResult(result);
            }

            // Set only after the initial load, so channel changes made while loading are not
            // forwarded to the document by ChannelPropertiesChanged.
            IsInitializedWithData = true;
        }

        public IViewPropertiesState State { get; }

        /// <summary>
        /// The first channel flagged as the result, or null if none is.
        /// </summary>
        public MacroOutputAnalysisChannelViewProperties OutputChannel =>
            Channels.FirstOrDefault(c => c.IsResult);

        public bool IsBusyDuringCalculate => false;

        public bool IsInitializedWithData { get; private set; }

        public AnalysisViewModelCapabilities Capabilities => AnalysisViewModelCapabilities.None;

        void ICommandTarget.PreviewExecute(ExecutedRoutedEventArgs e) =>
            m_routedCommandHelper.PreviewExecute(e);

        void ICommandTarget.Execute(ExecutedRoutedEventArgs e) =>
            m_routedCommandHelper.Execute(e);

        void ICommandTarget.CanExecute(CanExecuteRoutedEventArgs e) =>
            m_routedCommandHelper.CanExecute(e);

        private void ManuscriptChanged(object sender, PartialCalculationResult e)
        {
            // A prepared result rebuilds the channel list; a result that is for this analysis but
            // not yet ready only updates series; notifications for other analyses are ignored.
            if (e.IsReadyFor(m_analysisId))
                AnalysisViewHelper.UpdateChannelsFromPreparedResult(e.Result, Channels, ChannelPropertiesChanged, m_converter);
            else if (e.IsFor(m_analysisId))
                UpdateFromResult(e.Result);
        }

        private void UpdateFromResult(ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResult calculationResult)
        {
            if (calculationResult == null)
                return;

            foreach (var channel in Channels)
                channel.Series = calculationResult.FindInternalChannelSettings(channel.AnalysisChannelId)?.Series;
        }

        private void ChannelPropertiesChanged(object sender, PropertyChangedEventArgs e)
        {
            // m_document is set in Initialize before this flag, so the call is made only once a
            // document exists.
            if (IsInitializedWithData)
                m_document.ChannelPropertiesChanged(m_analysisId, this, (IStandardChannelView)sender, e.PropertyName);
        }
    }
}
