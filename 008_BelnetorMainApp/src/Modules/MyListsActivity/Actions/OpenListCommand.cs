/*
 * Wraps a named list file as an action that, when executed, opens that file in the My lists
 * activity, records the list name as a recent expression and switches to the activity. Initialize
 * sets the name and file and returns the same instance, so it has to run before ActionText,
 * ActionDescription or Execute are used. Highlighting is passed straight to the activity manager
 * for the same activity.
 */
using System.Security;
using System.Threading;
using System.Windows;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Browse.Actions;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Modules.MruBrowser;
using Belnetor.MainApp.Activities;
using Prism.Events;

namespace Belnetor.MainApp.Modules.MyListsActivity.Actions
{
    public sealed class OpenListCommand : PropertyChangedBase, IActionCommand
    {
        private readonly IActivityManager m_activityManager;
        private readonly IActivity m_activity;
        private readonly IEventAggregator m_eventAggregator;
        private string m_name;
        private Mri m_file;

        public string GroupId { get; } = "mylists";

        public OpenListCommand(IActivityManager activityManager, IActivity activity,
            IEventAggregator eventAggregator)
        {
            m_activityManager = activityManager;
            m_activity = activity;
            m_eventAggregator = eventAggregator;
        }

        public IActionCommand Initialize(string name, Mri file)
        {
            m_name = name;
            m_file = file;
            return this;
        }

        public string ActionText => "Go to " + m_name;
        public string ActionDescription => "Opens My lists activity and the list " + m_name;
        /// <summary>
        /// Importance and SupportCreateNew are never assigned, so they stay 0 and false.
        /// </summary>
        public int Importance { get; }
        public bool SupportCreateNew { get; }

        public void BeginHighlight(ActionTarget target)
        {
            m_activityManager.BeginHighlight(m_activity);
        }

        public void EndHighlight()
        {
            m_activityManager.EndHighlight(m_activity);
        }

        public bool CanExecute(ActionTarget target)
        {
            return true;
        }

        /// <summary>
        /// The activity must implement ILinkTarget, since it is cast directly; the file is opened
        /// first, then the name is published and the activity activated.
        /// </summary>
        public void Execute(ActionTarget target)
        {
            ((ILinkTarget) m_activity).OpenFileLinks(new[] {m_file}, CancellationToken.None);
            // Yield wraps the single name in a sequence for the event payload.
            m_eventAggregator.GetEvent<AddRecentExpressionsEvent>().Publish(m_name.Yield());
            m_activityManager.Activate(m_activity);
        }
    }
}
