/*
 * Carries the series to show as a list of entity identifiers, building minimal time-series
 * identifiers when only primary names are given.
 */
using System.Collections.Generic;
using System.Linq;
using Prism.Events;
using ZallaRen.Common.Entities;
using ZallaRen.Common;

namespace ZallaRen.WpfClient.Infrastructure;

/// <summary>
/// The time series whose information is to be shown (by entity, or by primary name).
/// </summary>
public sealed class ShowSeriesInformationEventPayload
{
    public ShowSeriesInformationEventPayload(IEnumerable<IEntityIdentifier> entities)
    {
        // Copied once, so later changes to the source sequence do not reach subscribers.
        Entities = entities.ToList();
    }

    public ShowSeriesInformationEventPayload(IEnumerable<string> primaryNames)
        : this(primaryNames.Select(name => (IEntityIdentifier)new SeriesIdentifier(name)))
    {
    }

    public IReadOnlyList<IEntityIdentifier> Entities { get; }

    /// <summary>
    /// Being a record, two identifiers with the same primary name compare equal.
    /// </summary>
    private sealed record SeriesIdentifier(string PrimaryName) : IEntityIdentifier
    {
        public string EntityType => WellKnownEntityTypeNames.TimeSeries;

        public override string ToString() => PrimaryName;
    }
}

public class ShowSeriesInformationEvent : PubSubEvent<ShowSeriesInformationEventPayload>
{
}
