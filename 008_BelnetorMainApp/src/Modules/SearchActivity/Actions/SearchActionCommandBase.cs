using ZallaRen.Browse.Actions;
using ZallaRen.WpfClient.Activities;
using Belnetor.MainApp.Activities;

namespace Belnetor.MainApp.Modules.SearchActivity.Actions
{
    /// <summary>
    /// The common part of the commands that run a search: the search runs in the activity whose
    /// container made the command, which is activated first; ActionText and ActionDescription
    /// are set when the command is initialized.
    /// </summary>
    public abstract class SearchActionCommandBase
    {
        private readonly IActivity m_activity;

        protected SearchActionCommandBase(IActivityManager activityManager, IActivity activity)
        {
            ActivityManager = activityManager;
            m_activity = activity;
        }

        protected IActivityManager ActivityManager { get; }

        public string ActionText { get; protected set; } = string.Empty;

        public string ActionDescription { get; protected set; } = string.Empty;

        public string GroupId => "search";

        public int Importance => 0;

        public bool SupportCreateNew => false;

        public bool CanExecute(ActionTarget target) => true;

        /// <summary>
        /// While the user points at the command, the activity that will run the search is
        /// highlighted, as the other activities' commands do.
        /// </summary>
        public void BeginHighlight(ActionTarget target) => ActivityManager.BeginHighlight(m_activity);

        public void EndHighlight() => ActivityManager.EndHighlight(m_activity);

        /// <summary>
        /// The activity that runs the search.
        /// </summary>
        protected IActivity CurrentTarget() => m_activity;
    }
}
