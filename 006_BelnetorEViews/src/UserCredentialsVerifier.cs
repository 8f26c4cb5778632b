/*
 * Decides whether the user may download. It makes sure credentials exist, checking the account in
 * the background or prompting with the settings dialog when they are missing. On the first success
 * it verifies the account and starts the background services. The login kind is learned once from
 * the account verifier and cached, along with the token status for third-party logins, so later
 * calls can take the fast path.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen;
using ZallaRen.AccountSettings;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Settings2;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Infrastructure;

namespace Belnetor.EViews
{
    public sealed class UserCredentialsVerifier : IUserCredentialsVerifier
    {
        private readonly ILogger m_logger;
        private readonly ISettingsRepository m_settingsRepository;
        private readonly IResolver m_resolver;
        private readonly IErrorSink m_errorSink;
        /// <summary>
        /// Starts as Unknown, the enum's zero value, until the first background check classifies
        /// the account.
        /// </summary>
        private LoginType m_loginType;
        private ITokenProviderStatus? m_tokenProviderStatus;
        private BackgroundTaskService? m_backgroundTaskService;

        public UserCredentialsVerifier(
            IResolver resolver,
            IErrorSink errorSink,
            ILogger logger,
            ISettingsRepository settingsRepository)
        {
            m_logger = logger;
            m_settingsRepository = settingsRepository;
            m_errorSink = errorSink;
            m_resolver = resolver;
        }

        bool IUserCredentialsVerifier.VerifyCredentialsAndPromptIfMissing()
        {
            if (!EnsureCredentials())
            {
                return false;
            }

            // The flag is set before verifying and reset on failure. Initialization therefore runs
            // once after a success and is retried on the next call after a failure.
            if (!AllowDownloads.IsAllowed)
            {
                AllowDownloads.IsAllowed = true;
                try
                {
                    m_resolver.Resolve<AccountVerifier>().VerifyAsync().Wait();
                }
                catch (Exception exc)
                {
                    AllowDownloads.IsAllowed = false;
                    m_errorSink.ReportError(exc);
                    return false;
                }

                // The reset manager is told that initialization finished before the background
                // tasks start, and that important initialization finished after they start.
                m_resolver.Resolve<IResetManager>().NotifyInitializationCompleted();

                m_backgroundTaskService = m_resolver.Resolve<BackgroundTaskService>();
                m_backgroundTaskService.Run();

                m_resolver.Resolve<IResetManager>().NotifyImportantInitializationCompleted();
            }

            return true;
        }

        private bool EnsureCredentials()
        {
            // The configuration is loaded synchronously by reading Result.
            var cfg = m_settingsRepository.Load<IConnectorConfiguration>().Result;

            // Fast path: a known Quanovel login needs both user name and password, and a known
            // third-party login needs a cached valid token. Unknown, or a failed check, falls
            // through.
            switch (m_loginType)
            {
                case LoginType.Quanovel:
                    if (!string.IsNullOrEmpty(cfg.UserName) && !string.IsNullOrEmpty(cfg.Password))
                    {
                        return true;
                    }

                    break;
                case LoginType.ThirdParty:
                    if (m_tokenProviderStatus?.HasCachedValidToken() ?? false)
                    {
                        return true;
                    }

                    break;
            }

            // With no user name there is nothing to check, so the settings dialog is shown
            // straight away.
            if (!string.IsNullOrEmpty(cfg.UserName))
            {
                var progressTrackerController = m_resolver.Resolve<IProgressTrackerController>();
                var ctsVerify = new CancellationTokenSource();
                var task = Task.Run(async () =>
                {
                    if (m_loginType == LoginType.Unknown)
                    {
                        var type = await m_resolver.Resolve<AccountVerifier>()
                            .VerifyAccountInformation(ctsVerify.Token).ConfigureAwait(false);
                        m_loginType = AccountInformationHandler.IsThirdParty(type) ? LoginType.ThirdParty : LoginType.Quanovel;

                        if (m_loginType == LoginType.ThirdParty)
                        {
                            m_tokenProviderStatus = m_resolver.Resolve<Func<ITokenProviderStatus>>()();
                        }
                    }

                    switch (m_loginType)
                    {
                        case LoginType.Quanovel:
                            return !string.IsNullOrEmpty(cfg.Password);
                        case LoginType.ThirdParty:
                            var renewal = await m_tokenProviderStatus!.EarlyRenewalOfTokenIfNeeded().ConfigureAwait(false);
                            // A third-party login counts as valid when the first item of the
                            // renewal result is false.
                            return !renewal.Item1;
                    }

                    return false;
                });

                progressTrackerController.ShowProgressTracker(task, ctsVerify, "Obtaining account status...");
                // Only a task that completed and returned true counts. A cancelled, faulted or
                // unfinished check falls through to the settings dialog.
                if (task.Status == TaskStatus.RanToCompletion && task.Result)
                {
                    return true;
                }
            }

            m_logger.LogDebug("EnsureCredentials: User must log in.");
            var result = ShowSettingsHelper();
            m_logger.LogDebug($"EnsureCredentials: Dialog result {result}.");

            // A dialog that closes without a result counts as failure.
            return result ?? false;
        }

        private bool? ShowSettingsHelper()
        {
            bool? result = false;
            // Runs the dialog through the current thread's dispatcher. result stays false if the
            // callback never assigns it.
            System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                result = m_resolver.Resolve<ISettingsController>().ShowSettings();
            });

            return result;
        }

        private enum LoginType
        {
            Unknown,
            Quanovel,
            ThirdParty
        }
    }
}
