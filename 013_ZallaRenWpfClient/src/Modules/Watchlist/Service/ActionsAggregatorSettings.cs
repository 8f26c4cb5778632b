using System;
using System.Collections.Generic;

namespace ZallaRen.WpfClient.Modules.Watchlist.Service
{
    /// <summary>
    /// What the watchlist actions aggregator has already acted on in this session: per item, the
    /// data update it alerted for.
    /// </summary>
    public sealed class ActionsAggregatorSettings : IActionsAggregatorSettings
    {
        public IDictionary<string, DateTimeOffset> LastDataUpdated { get; } = new Dictionary<string, DateTimeOffset>();

        public IDictionary<string, string> IdsUpdated { get; } = new Dictionary<string, string>();
    }
}
