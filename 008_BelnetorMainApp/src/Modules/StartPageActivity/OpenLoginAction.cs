/*
 * Handles the "login" link action by recording a usage count and a log entry under the same dotted
 * key, then returning a completed task. The link argument is not read.
 */
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient.Activities;
using System.Threading.Tasks;

namespace Belnetor.MainApp.Modules.StartPageActivity
{
    public sealed class OpenLoginAction : IMriAction
    {
        readonly ILogger m_logger;
        readonly IUsageCounter m_usageCounter;

        public OpenLoginAction(
            ILogger logger,
            IUsageCounter usageCounter)
        {
            m_logger = logger;
            m_usageCounter = usageCounter;
        }

        /// <summary>
        /// Completes synchronously, so a caller awaiting it resumes at once.
        /// </summary>
        public Task Open(Mri link)
        {
            // This counter name is built from nameof: it is this file's namespace, so renaming the
            // namespace changes the recorded key.
            m_usageCounter.Increment($"{nameof(Belnetor)}.{nameof(Belnetor.MainApp)}."+
                                     $"{nameof(Belnetor.MainApp.Modules)}.{nameof(StartPageActivity)}."+
                                     "LoginAction");

            // The log line repeats the counter key exactly.
            m_logger.LogInfo($"{nameof(Belnetor)}.{nameof(Belnetor.MainApp)}." +
                             $"{nameof(Belnetor.MainApp.Modules)}.{nameof(StartPageActivity)}." +
                             "LoginAction");

            return Task.CompletedTask;
        }
    }
}
