/*
 * Contract for a channel view that holds relative channels, constrained to list and standard
 * channel views, together with one selected entry, its id and a frequency.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.WpfClient.ViewModels;
using System.Collections.Generic;

namespace Belnetor.MainApp.Documents
{
    public interface IChannelWithRelativeChannels<T> where T: IListChannel, IStandardChannelView
    {
        string Frequency { get; }
        IEnumerable<ImmutableValueDescription<T>> Setup(IEnumerable<ImmutableValueDescription<T>> relativeChannels);
        IReadOnlyList<ImmutableValueDescription<T>> RelativeChannels { get; set; }
        ImmutableValueDescription<T> SelectedRelativeChannel { get; set; }
        string SelectedRelativeChannelId { get; }
    }
}
