/*
 * About box view model that adds an update check to the shared base. Construction binds it to the
 * view and starts a BackgroundWorker that downloads update information off the UI thread. The
 * completion handler stores any new version, marks the check as done and raises change
 * notifications for the derived flags. A failed download goes to the error sink and leaves no
 * result, so the box then reports a finished check with no new version.
 */
using System;
using System.ComponentModel;
using System.Threading;
using ZallaRen;
using ZallaRen.AccountSettings;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Analytics.AutomaticUpdates;
using ZallaRen.Common;
using ZallaRen.Communication.Download;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Settings;
using ZallaRen.Settings2;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Account;
using ZallaRen.WpfClient.Infrastructure;
using ILogger = ZallaRen.Common.Logging.ILogger;

namespace Belnetor.Excel.Modules.AboutBox
{
    public class ExcelAboutBoxViewModel : AboutBoxViewModel
    {
        private readonly IErrorSink m_errorSink;
        private readonly Version m_currentVersion;
        private readonly IUpdateProvider m_updateProvider;
        /// <summary>
        /// Set once the background check completes, whether or not it succeeded.
        /// </summary>
        private bool m_hasPerformedUpdateCheck;
        private Version m_newVersion;

        public ExcelAboutBoxViewModel(IAboutBoxView view,
                                      IApplicationInformation applicationInformation,
                                      ISettingsRepository settingsRepository,
                                      IDefaultBrowser browser,
                                      IServerUrlConfiguration serverUrlConfiguration,
                                      Func<IAccountInformationHandler> accountInformationHandler,
                                      IWebConnector webConnector,
                                      IProcessStart processStart,
                                      ILogger logger,
                                      IUpdateProvider updateProvider,
                                      IErrorSink errorSink,
                                      IAccountTypeInformation accountTypeInformation) :

            base(view,
                 applicationInformation,
                 settingsRepository,
                 browser,
                 serverUrlConfiguration,
                 accountInformationHandler,
                 webConnector,
                 processStart, logger,
                 accountTypeInformation)
        {
            m_updateProvider = updateProvider;
            m_currentVersion = applicationInformation.ClientApplicationVersion;
            m_errorSink = errorSink;
            // The view gets its model before the check starts, so bindings are in place for the
            // completion notifications.
            View.Model = this;
            CheckForUpdate();
        }

        private void CheckForUpdate()
        {
            var worker = new BackgroundWorker();
            worker.DoWork += CheckForUpdate;
            worker.RunWorkerCompleted += CheckForUpdateCompleted;
            worker.RunWorkerAsync(m_currentVersion);
        }

        public string CurrentVersion => m_currentVersion.ToString(4);

        public Version NewVersion
        {
            get => m_newVersion;
            private set
            {
                // Version compares by value, so assigning an equal version raises no event.
                if (value != m_newVersion)
                {
                    m_newVersion = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(NewVersion)));
                }
            }
        }

        public bool IsNewVersionAvailable
        {
            get
            {
                if (m_newVersion == null)
                {
                    return false;
                }

                return m_newVersion > m_currentVersion;
            }
        }

        /// <summary>
        /// Stays false until the check completes, so while it runs the box shows neither the "new
        /// version" nor the "up to date" state.
        /// </summary>
        public bool HasPerformedUpdateCheckAndNoNewVersionIsAvailable => IsNewVersionAvailable == false && m_hasPerformedUpdateCheck;

        private void CheckForUpdateCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Detaches both handlers so the worker no longer references this view model.
            if (sender is BackgroundWorker worker)
            {
                worker.DoWork -= CheckForUpdate;
                worker.RunWorkerCompleted -= CheckForUpdateCompleted;
            }

            // Result is null when the download threw, and then NewVersion stays null.
            if (e.Result is Update newVersion)
            {
                NewVersion = newVersion.NewVersion;
            }

            m_hasPerformedUpdateCheck = true;
            // These two are computed properties, so they need explicit notifications; the
            // NewVersion setter only announces NewVersion.
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsNewVersionAvailable)));
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(HasPerformedUpdateCheckAndNoNewVersionIsAvailable)));
        }

        /// <summary>
        /// Runs on a worker thread. GetAwaiter().GetResult() blocks on the async download and
        /// rethrows the original exception rather than an AggregateException.
        /// </summary>
        private void CheckForUpdate(object sender, DoWorkEventArgs e)
        {
            try
            {
                e.Result = m_updateProvider.DownloadUpdate(false, CancellationToken.None).GetAwaiter().GetResult();
            }
            catch (Exception exception)
            {
                // Catching here means RunWorkerCompleted sees no Error. The sink is called from
                // the worker thread.
                m_errorSink.ReportError(exception);
            }
        }
    }
}
