/*
 * Handles the "shownotifications" link action by counting the use and bringing the start page
 * activity forward. Open does not wait for this: activation is queued on the foreground dispatcher
 * at normal priority and the returned task is already complete. Callers therefore learn nothing
 * about whether activation succeeded.
 */
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient.Activities;
using System.Threading.Tasks;

namespace Belnetor.MainApp.Modules.StartPageActivity
{
    // NOTE! This action is registered when initializing the module.
    //       The key "shownotifications" is used to locate this class.
    public sealed class OpenStartPageAction : IMriAction
    {
        readonly ZallaRen.Common.Logging.ILogger m_logger;
        readonly IUsageCounter m_usageCounter;
        readonly MainApp.Activities.IActivityManager m_activityManager;
        /// <summary>
        /// The activity passed to the activity manager on each Open.
        /// </summary>
        readonly IActivity m_activity;
        readonly IForeground m_foreground;

        public OpenStartPageAction(
            ZallaRen.Common.Logging.ILogger logger,
            IUsageCounter usageCounter,
            MainApp.Activities.IActivityManager activityManager,
            IActivity activity,
            IForeground foreground)
        {
            m_logger = logger;
            m_usageCounter = usageCounter;
            m_activityManager = activityManager;
            m_activity = activity;
            m_foreground = foreground;
        }

        public Task Open(Mri link)
        {
            m_usageCounter.Increment($"{nameof(Belnetor)}.{nameof(Belnetor.MainApp)}." +
                                     $"{nameof(Belnetor.MainApp.Modules)}.StartPage." +
                                     "ActivateFromLink");

            // Activation runs later on the foreground thread. The pending call is handed to
            // IgnoreExceptions with the logger instead of being awaited, which is why Open can
            // return a finished task.
            m_foreground.BeginInvoke(() =>
                    {
                        m_activityManager.Activate(m_activity);
                    },
                    ForegroundPriority.Normal)
                .IgnoreExceptions(m_logger);

            return Task.CompletedTask;
        }
    }
}
