using CommunityToolkit.Mvvm.Messaging.Messages;
using Prism.Events;

namespace Belnetor.MainApp.Modules
{
    /// <summary>
    /// Prism event published to replace a series of the active analytics document with the one
    /// the payload names.
    /// </summary>
    public sealed class ShowReplaceSeriesEvent : PubSubEvent<ShowReplaceSeriesEventPayload>
    { }

    /// <summary>
    /// The replacing series: its primary name and its title.
    /// </summary>
    public sealed record ShowReplaceSeriesEventPayload(string PrimaryName, string Title);

    /// <summary>
    /// Asks, through the messenger, whether a series of the active document can be replaced now;
    /// the analytics activity replies.
    /// </summary>
    public sealed class CanShowReplaceSeriesEvent : RequestMessage<bool>
    { }
}
