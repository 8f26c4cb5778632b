/*
 * Offers an action that brings the tree browser to a given entity. It switches to the browse
 * activity if needed and then publishes an ExpandTreeEvent that carries the tree path and the
 * entity's primary name. The action text and the primary name come from the init data. The
 * description is built from the path's node descriptions, one indented line per level.
 */
namespace Belnetor.MainApp.Modules.BrowseActivity.Actions
{
    using System;
    using System.Text;
    using ZallaRen.Browse.Actions;
    using ZallaRen.Common.Logging;
    using ZallaRen.Communication.EntityLocations;
    using ZallaRen.UsageStatistics;
    using ZallaRen.WpfClient.Activities;
    using ZallaRen.WpfClient.Modules.EntityBrowser.ViewModel;
    using Belnetor.MainApp.Activities;
    using Prism.Events;

    public sealed class LocateEntityInBrowseTreeActionCommand : IActionCommand
    {
        private readonly ILogger m_logger;
        private readonly IUsageCounter m_usageCounter;
        private readonly IEventAggregator m_eventAggregator;
        private readonly IActivityManager m_activityManager;
        private readonly IActivity m_activity;
        private readonly TreePathDefinition m_root;
        private readonly string m_actionText;
        private readonly string m_actionDescription;
        private readonly string m_primaryName;

        public LocateEntityInBrowseTreeActionCommand(
            ILogger logger,
            IUsageCounter usageCounter,
            IActivity activity,
            IActivityManager activityManager,
            IEventAggregator eventAggregator,
            LocateEntityInBrowseTreeActionCommandInitData data)
        {
            m_logger = logger;
            m_usageCounter = usageCounter;
            m_activity = activity;
            m_activityManager = activityManager;
            m_eventAggregator = eventAggregator;
            m_primaryName = data.PrimaryName;
            m_root = data.Root;
            m_actionText = data.Title;
            // Built once here. The StringBuilder is shared across the recursive calls.
            m_actionDescription = GetDescriptions(data.Root, 0, new StringBuilder());
        }

        /// <summary>
        /// Walks the single-child chain from node downward and appends one line per node, each
        /// level indented two more spaces. For example, a root "Company" with child "Division"
        /// gives "Company" followed by "  Division". Trailing line breaks are trimmed from the
        /// returned text.
        /// </summary>
        private static string GetDescriptions(TreePathDefinition node, int indentLevel, StringBuilder result)
        {
            var indent = new string(' ', indentLevel * 2);
            result.AppendLine(indent + node.Description);
            var child = node.Child;
            if (null != child)
            {
                GetDescriptions(child, indentLevel + 1, result);
            }

            return result.ToString().TrimEnd('\n', '\r');
        }

        public string ActionText => m_actionText;

        public string ActionDescription => m_actionDescription;

        public string GroupId => "locateintree";

        public int Importance => -2;

        public bool SupportCreateNew => false;

        public void Execute(ActionTarget target)
        {
            m_logger.LogDebug("Initiating expand of tree node.");
            m_usageCounter.Increment("MainApp.Actions.Status.OpenInTree");
            // A null current activity also counts as not "Browse", so it triggers activation too.
            // The expand event is published in either case.
            if (m_activityManager.Current?.Name != @"Browse")
            {
                m_activityManager.Activate(m_activity);
            }

            m_eventAggregator.GetEvent<ExpandTreeEvent>().Publish(new ExpandTreePayload(m_root, m_primaryName));
        }

        public bool CanExecute(ActionTarget target) => true;

        public void BeginHighlight(ActionTarget target)
        {
            // Highlighting is skipped when the browse activity is already current, because Execute
            // would not switch to it then.
            if (m_activityManager.Current?.Name != @"Browse")
            {
                m_activityManager.BeginHighlight(m_activity);
            }
        }

        public void EndHighlight()
        {
            // Uses the same test as BeginHighlight, so the end call matches the begin call as long
            // as the current activity has not changed in between.
            if (m_activityManager.Current?.Name != @"Browse")
            {
                m_activityManager.EndHighlight(m_activity);
            }
        }
    }
}
