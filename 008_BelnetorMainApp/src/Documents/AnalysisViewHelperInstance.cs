using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using ZallaRen.Analytics.Analyses;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Documents
{
    /// <summary>
    /// Keeps the channel views of one analysis panel in step with the document: on a prepared
    /// result it rebuilds the channels from the result's channel properties (views made by the
    /// panel's factory, list members nested under their list row in the visible channels), on a
    /// finished result it refreshes their titles, and it hands the user's channel edits to the
    /// document.
    /// </summary>
    public sealed class AnalysisViewHelperInstance<TChannel> where TChannel : class, IStandardChannelView
    {
        private readonly IManuscriptDataViewModel m_document;
        private readonly IConverter m_converter;
        private readonly IRecordFactory? m_recordFactory;
        private readonly IList<TChannel>? m_channels;
        private readonly ObservableCollection<TChannel> m_visibleChannels;
        private readonly Guid m_analysisId;
        private readonly Func<TChannel> m_createChannel;
        private readonly Action? m_onChannelsUpdated;
        private readonly List<TChannel> m_allChannels = new();
        private bool m_isUpdating;

        public AnalysisViewHelperInstance(IManuscriptDataViewModel document, IConverter converter, ObservableCollection<TChannel> visibleChannels,
            Guid analysisId, Func<TChannel> newChannel, Action? onChannelsUpdated = null)
            : this(document, converter, null, null, visibleChannels, analysisId, newChannel, onChannelsUpdated)
        {
        }

        public AnalysisViewHelperInstance(IManuscriptDataViewModel document, IConverter converter, IRecordFactory? recordFactory,
            ObservableCollection<TChannel> visibleChannels, Guid analysisId, Func<TChannel> newChannel, Action? onChannelsUpdated = null)
            : this(document, converter, recordFactory, null, visibleChannels, analysisId, newChannel, onChannelsUpdated)
        {
        }

        public AnalysisViewHelperInstance(IManuscriptDataViewModel document, IConverter converter, IRecordFactory? recordFactory,
            IList<TChannel>? channels, ObservableCollection<TChannel> visibleChannels, Guid analysisId, Func<TChannel> newChannel,
            Action? onChannelsUpdated = null)
        {
            m_document = document ?? throw new ArgumentNullException(nameof(document));
            m_converter = converter;
            m_recordFactory = recordFactory;
            m_channels = channels;
            m_visibleChannels = visibleChannels;
            m_analysisId = analysisId;
            m_createChannel = newChannel;
            m_onChannelsUpdated = onChannelsUpdated;
            ManuscriptDataChangedEventManager.AddHandler(document, ManuscriptChanged);
            UpdateChannels(document.GetCalculationResult(analysisId));
        }

        /// <summary>
        /// Asked before an edit of a channel reaches the document; when it answers true the channel
        /// is first marked custom, so that it no longer takes its settings from its list.
        /// </summary>
        public Func<TChannel, string, bool>? ShouldSetCustom { get; set; }

        /// <summary>
        /// The document variables of the analysis' latest result.
        /// </summary>
        public IReadOnlyDictionary<string, DocumentVariable>? VariableLookup => m_document.GetCalculationResult(m_analysisId)?.VariableLookup;

        private void ManuscriptChanged(object? sender, PartialCalculationResult e)
        {
            if (e.IsReadyFor(m_analysisId))
            {
                UpdateTitles(e.Result);
            }
            else if (e.IsFor(m_analysisId))
            {
                UpdateChannels(e.Result);
            }
        }

        private void UpdateChannels(ReadOnlyCalculationResult? result)
        {
            if (result == null)
                return;
            m_isUpdating = true;
            try
            {
                result.UpdateChannelsFromPreparedResult(m_allChannels, ChannelPropertyChanged, m_converter, m_createChannel, m_recordFactory);

                if (m_channels != null)
                {
                    m_channels.Clear();
                    foreach (var channel in m_allChannels)
                        m_channels.Add(channel);
                }

                // List members sit under their list row; the visible channels hold the rest.
                AnalysisViewHelper.NestedChannels(m_allChannels, m_visibleChannels, null);
            }
            finally
            {
                m_isUpdating = false;
            }
            m_onChannelsUpdated?.Invoke();
        }

        private void UpdateTitles(ReadOnlyCalculationResult result)
        {
            m_isUpdating = true;
            try
            {
                AnalysisViewHelper.UpdateTitlesAfterCalculate(result, m_allChannels);
            }
            finally
            {
                m_isUpdating = false;
            }
        }

        private void ChannelPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (m_isUpdating || sender is not TChannel channel || e.PropertyName == null)
                return;
            if (channel is IListChannel listChannel && ShouldSetCustom?.Invoke(channel, e.PropertyName) == true)
            {
                m_isUpdating = true;
                try
                {
                    listChannel.IsCustom = true;
                }
                finally
                {
                    m_isUpdating = false;
                }
            }
            m_document.ChannelPropertiesChanged(m_analysisId, this, channel, e.PropertyName, VariableLookup);
        }
    }
}
