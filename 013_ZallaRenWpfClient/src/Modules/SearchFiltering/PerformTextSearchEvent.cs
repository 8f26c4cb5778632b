using System.Collections.Generic;
using Prism.Events;

namespace ZallaRen.WpfClient.Modules.SearchFiltering
{
    /// <summary>
    /// Asks an activity to run a text search (search links, searches for associated items and
    /// related entities); the activity named in the payload answers.
    /// </summary>
    public sealed class PerformTextSearchEvent : PubSubEvent<PerformTextSearchPayload>
    {
    }

    /// <summary>
    /// With the three-argument constructor, AttributeFilters stays null, so consumers must allow for
    /// null as well as empty. Activity names the activity meant to run the search.
    /// </summary>
    public sealed class PerformTextSearchPayload
    {
        public PerformTextSearchPayload(ZallaRen.WpfClient.Activities.IActivity activity, ZallaRen.Browse.Actions.ActionTarget target, string searchText)
        {
            Activity = activity;
            ActionTarget = target;
            SearchText = searchText;
        }

        public PerformTextSearchPayload(ZallaRen.WpfClient.Activities.IActivity activity, ZallaRen.Browse.Actions.ActionTarget target, string searchText, IReadOnlyList<(string, IReadOnlyList<string>)> attributeFilters)
        {
            Activity = activity;
            ActionTarget = target;
            SearchText = searchText;
            AttributeFilters = attributeFilters;
        }

        public ZallaRen.WpfClient.Activities.IActivity Activity { get; }
        public ZallaRen.Browse.Actions.ActionTarget ActionTarget { get; }
        public string SearchText { get; }
        public IReadOnlyList<(string, IReadOnlyList<string>)> AttributeFilters { get; }
    }
}
