/*
 * Exposes two string-keyed dictionaries for an actions aggregator: the times data was last
 * updated, and the ids that were updated.
 */
using System;
using System.Collections.Generic;

namespace ZallaRen.WpfClient.Modules.Watchlist.Service
{
    public interface IActionsAggregatorSettings
    {
        IDictionary<string, DateTimeOffset> LastDataUpdated { get; }
        IDictionary<string, string> IdsUpdated { get; }
    }
}
