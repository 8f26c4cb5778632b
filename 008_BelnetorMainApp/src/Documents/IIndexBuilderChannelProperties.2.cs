/*
 * Contract for index builder channel settings: the build method, custom weights, the owning
 * document, all channels and the visible subset, lookup by series name, and per-channel weight
 * updates.
 */
using ZallaRen.AnalyticsProperties.Analyses.IndexBuilder;
using System.Collections.ObjectModel;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Documents
{
    public interface IIndexBuilderChannelProperties
    {
        IndexBuilderMethod Method { get; }
        CustomWeightsProperties CustomWeightProperties { get; }
        IndexBuilderChannelViewProperties GetChannelByName(string seriesName);
        IManuscriptDataViewModel Document { get; }
        ObservableCollection<IndexBuilderChannelViewProperties> Channels { get; }
        ObservableCollection<IndexBuilderChannelViewProperties> VisibleChannels { get; }
        void UpdateListChannelsCustomWeight(string channelId, CustomWeightViewDefinition definition, double value);
    }
}
