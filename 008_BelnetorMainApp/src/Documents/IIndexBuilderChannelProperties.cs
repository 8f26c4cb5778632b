/*
 * Declares the index builder state a channel reads: method, optional custom weight settings,
 * owning document, all and visible channels, a lookup by series name that may return null, and an
 * update of one channel's custom weight.
 */
using System.Collections.ObjectModel;
using ZallaRen.AnalyticsProperties.Analyses.IndexBuilder;
using ZallaRen.WpfClient.ViewModels;
using Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;

namespace Belnetor.MainApp.Documents;

/// <summary>
/// Gives access to ExpressionViewModel properties relevant for IndexBuilderChannel
/// </summary>
public interface IIndexBuilderChannelProperties
{
    IndexBuilderMethod Method { get; }
    CustomWeightsProperties? CustomWeightProperties { get; }
    IndexBuilderChannelViewProperties? GetChannelByName(string seriesName);
    IManuscriptDataViewModel Document { get; }
    ObservableCollection<IndexBuilderChannelViewProperties> Channels { get; }
    ObservableCollection<IndexBuilderChannelViewProperties> VisibleChannels { get; }
    void UpdateListChannelsCustomWeight(string? channelId, CustomWeightViewDefinition definition, double value);
}
