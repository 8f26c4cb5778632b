/*
 * Switches to the search activity and runs a search on one value of one attribute. Initialize
 * stores the attribute name and value along with the action's text and description, and it rejects
 * a null name or value. Execute counts the use, activates the current target and publishes
 * PerformTextSearchEvent with empty search text and that single attribute pair. Initialize must be
 * called before Execute.
 */
using System;
using System.Collections.Generic;
using ZallaRen.Browse.Actions;
using ZallaRen.Common.Logging;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Modules.SearchFiltering;
using Belnetor.MainApp.Activities;
using Prism.Events;

namespace Belnetor.MainApp.Modules.SearchActivity.Actions;

public sealed class SearchForAssociatedSeriesByParentEntityActionCommand : SearchActionCommandBase, IActionCommand
{
    private readonly ILogger m_logger;
    private readonly IUsageCounter m_usageCounter;
    private readonly IEventAggregator m_eventAggregator;
    private string m_attributeValue;
    private string m_attributeName;

    public SearchForAssociatedSeriesByParentEntityActionCommand(ILogger logger, IUsageCounter usageCounter, IActivity activity, IActivityManager activityManager, IEventAggregator eventAggregator)
        : base(activityManager, activity)
    {
        m_logger = logger;
        m_usageCounter = usageCounter;
        m_eventAggregator = eventAggregator;
    }
    public IActionCommand Initialize(string attributeValue, string attributeName, string actionText, string actionDescription)
    {
        m_attributeName = attributeName ?? throw new ArgumentNullException(nameof(attributeName));
        ActionText = actionText;
        ActionDescription = actionDescription;
        m_attributeValue = attributeValue ?? throw new ArgumentNullException(nameof(attributeValue));
        return this;
    }

    public void Execute(ActionTarget target)
    {
        m_logger.LogDebug("Executing items search.");

        // The counter key contains the attribute name; for example, "Region" produces
        // "MainApp.Actions.Status.SearchForRegionItems".
        m_usageCounter.Increment("MainApp.Actions.Status.SearchFor" + m_attributeName + "Items");

        ActivityManager.Activate(CurrentTarget());

        // A one-element array holding the name paired with a one-value list, such as ("Region",
        // ["North"]).
        var attributes = new[] { (m_attributeName, (IReadOnlyList<string>)new[] { m_attributeValue }) };
        // The activity is activated before the event is published, and the caller's target travels
        // with the payload alongside empty text.
        m_eventAggregator.GetEvent<PerformTextSearchEvent>().Publish(new PerformTextSearchPayload(CurrentTarget(), target, string.Empty, attributes));
    }
}
