using ZallaRen.AnalyticsProperties;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Documents;

/// <summary>
/// Defines channels that can relate to other (relative) channels (e.g. channel head
/// or index builder channels)
/// </summary>
/// <typeparam name="T"></typeparam>
public interface IChannelWithRelativeChannels<T> where T : IListChannel, IStandardChannelView
{
    /// <summary>
    /// The channel's frequency
    /// </summary>
    string? Frequency { get; }

    /// <summary>
    /// Set up the supplied relative channels. If the channel is linked to the seriesName
    /// of one of the supplied relative channels, that relative channel is the selected
    /// relative channel
    /// </summary>
    /// <param name="relativeChannels"></param>
    /// <returns></returns>
    IEnumerable<ImmutableValueDescription<T>> Setup(
        IEnumerable<ImmutableValueDescription<T>> relativeChannels);
    /// <summary>
    /// The list of relative channels, including an optional 'None' channel
    /// </summary>
    IReadOnlyList<ImmutableValueDescription<T>> RelativeChannels { get; set; }

    /// <summary>
    /// The selected relative channel
    /// </summary>
    ImmutableValueDescription<T>? SelectedRelativeChannel { get; set; }

    /// <summary>
    /// The id/series name of the selected relative channel
    /// </summary>
    string? SelectedRelativeChannelId { get; }
}
