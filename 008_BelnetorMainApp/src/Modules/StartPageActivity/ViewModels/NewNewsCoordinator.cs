/*
 * Brings a given activity to the front whenever NewNewsItemsEvent is published; the subscription
 * is made once, in the constructor.
 */
using System.Collections.Generic;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Modules.Newsfeed;
using Belnetor.MainApp.Activities;
using Prism.Events;

namespace Belnetor.MainApp.Modules.StartPageActivity.ViewModels
{
    public sealed class NewNewsCoordinator
    {
        private readonly IActivity m_activity;

        private readonly IActivityManager m_activityManager;

        public NewNewsCoordinator(IActivityManager activityManager, IActivity activity, IEventAggregator eventAggregator)
        {
            m_activityManager = activityManager;
            m_activity = activity;

            eventAggregator.GetEvent<NewNewsItemsEvent>().Subscribe(ActivateActivity);
        }

        private void ActivateActivity(IEnumerable<SyndicationItemContainer> newItems)
        {
            // The null check comes first, so Equals is never called when no activity is current.
            // The new items themselves are ignored, and only their arrival matters.
            if (m_activityManager.Current != null && m_activityManager.Current.Equals(m_activity))
                return;

            m_activityManager.Activate(m_activity);
        }
    }
}
