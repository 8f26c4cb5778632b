using System.Collections.Generic;
using System.Linq;
using Prism.Events;
using ZallaRen.Common.Entities;

namespace ZallaRen.WpfClient.Infrastructure;

/// <summary>
/// The time series whose information the user asked to see.
/// </summary>
public sealed class ShowSeriesInformationEventPayload
{
    public ShowSeriesInformationEventPayload(IEnumerable<IEntityIdentifier> entities)
    {
        Entities = entities.ToList();
    }

    public IReadOnlyList<IEntityIdentifier> Entities { get; }
}

/// <summary>
/// Published to show the information of time series; the current activity opens it.
/// </summary>
public sealed class ShowSeriesInformationEvent : PubSubEvent<ShowSeriesInformationEventPayload>
{
}
