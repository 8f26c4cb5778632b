/*
 * Opens search links: it uses the Mri's unescaped path component as the search text. When that
 * text is non-empty, Open publishes PerformTextSearchEvent to the injected activity with
 * ActionTarget.RetainEntities and then activates it. The returned completed task's result tells
 * whether a search was started.
 */
using System.Threading.Tasks;
using ZallaRen;
using ZallaRen.Browse.Actions;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.EntityList;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Modules.SearchFiltering;
using Prism.Events;
using Belnetor.MainApp.Activities;


namespace Belnetor.MainApp.Modules.SearchActivity.Actions;

public sealed class SearchMriAction : IMriAction
{
    private readonly ILogger m_logger;
    private readonly IUsageCounter m_usageCounter;
    private readonly IActivityManager m_activityManager;
    private readonly IEventAggregator m_eventAggregator;
    private readonly IActivity m_activity;

    public SearchMriAction(ILogger logger, IUsageCounter usageCounter, IActivityManager activityManager, IEventAggregator eventAggregator, IActivity activity)
    {
        m_logger = logger;
        m_usageCounter = usageCounter;
        m_activityManager = activityManager;
        m_eventAggregator = eventAggregator;
        m_activity = activity;
    }
    public Task Open(Mri link)
    {
        m_logger.LogDebug($"Executing search action Mri={link}");
        m_usageCounter.Increment("MainApp.ActionLink.Search");
        string searchText = link.UnescapedPathComponent;
        // A link with an empty or missing path returns false without publishing an event or
        // switching activity.
        if (string.IsNullOrEmpty(searchText))
        {
            return TaskUtilities.CompletedFalse;
        }
        // Unlike the attribute search command, this action publishes first and activates
        // afterwards.
        m_eventAggregator.GetEvent<PerformTextSearchEvent>().Publish(new PerformTextSearchPayload(m_activity, ActionTarget.RetainEntities, searchText));
        m_activityManager.Activate(m_activity);
        return TaskUtilities.CompletedTrue;
    }
}
