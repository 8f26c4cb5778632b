/*
 * Decides before each data call whether the user can reach the service, and prompts when not.
 * EnsureCredentials judges the stored configuration by the cached login type, detects that type
 * once in a background task behind a progress tracker, and falls back to the settings dialog.
 * After credentials pass, VerifyCredentialsAndPromptIfMissing runs a one-time start-up while
 * downloads are not yet allowed: it enables downloads, logs in and starts background tasks, and it
 * resets the flag if login fails so the next call tries again.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using ZallaRen;
using ZallaRen.AccountSettings;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Settings2;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.AccountSettings;

namespace Belnetor.EViews;
/// <summary>
/// Contains helpers for user credentials.
/// </summary>
public sealed class UserCredentialsVerifier : IUserCredentialsVerifier
{
    private readonly ILogger m_logger;
    private readonly ISettingsRepository m_settingsRepository;
    private readonly IResolver m_resolver;
    private readonly IErrorSink m_errorSink;
    /// <summary>
    /// Starts as Unknown and is set once the account has been verified; later calls reuse it to
    /// choose which credential check applies.
    /// </summary>
    private LoginType m_loginType;
    /// <summary>
    /// Resolved only for third-party logins and used to check and renew cached tokens.
    /// </summary>
    private ITokenProviderStatus? m_tokenProviderStatus;
    private BackgroundTaskService? m_backgroundTaskService;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="resolver"></param>
    /// <param name="errorSink"></param>
    /// <param name="logger"></param>
    /// <param name="settingsRepository"></param>
    public UserCredentialsVerifier(IResolver resolver, IErrorSink errorSink, ILogger logger, ISettingsRepository settingsRepository)
    {
        m_logger = logger;
        m_settingsRepository = settingsRepository;
        m_errorSink = errorSink;
        m_resolver = resolver;
    }

    bool IUserCredentialsVerifier.VerifyCredentialsAndPromptIfMissing()
    {
        if (!EnsureCredentials()) return false;

        if (!AllowDownloads.IsAllowed)
        {
            // The flag is set before the login attempt and cleared again in the catch, so a failed
            // login is retried on the next call.
            AllowDownloads.IsAllowed = true;
            try
            {
                // Wait blocks until login completes; a failure arrives wrapped by the task and is
                // caught below.
                m_resolver.Resolve<IWebConnector>().EnsureLoggedIn().Wait();
            }
            catch (Exception ex)
            {
                AllowDownloads.IsAllowed = false;
                m_errorSink.ReportError(ex);
                return false;
            }

            // Runs only after a successful login: first the completion notice, then the background
            // task service, then the notice for important initialization.
            m_resolver.Resolve<IResetManager>().NotifyInitializationCompleted();
            m_backgroundTaskService = m_resolver.Resolve<BackgroundTaskService>();
            m_backgroundTaskService.Run();
            m_resolver.Resolve<IResetManager>().NotifyImportantInitializationCompleted();
        }

        return true;
    }

    private bool EnsureCredentials()
    {
        // The configuration load is blocked on through Result.
        var cfg = m_settingsRepository.Load<IConnectorConfiguration>().Result;

        // Level 1 means the stored data suffices, 0 means a missing name or password, and null
        // means the type is unknown or no valid token is cached; on the first call the type is
        // Unknown, so the level is null and verification follows.
        int? userCredentialsLevel = m_loginType switch
        {
            LoginType.Quanovel => string.IsNullOrEmpty(cfg.UserName) || string.IsNullOrEmpty(cfg.Password) ? 0 : 1,
            LoginType.ThirdParty => m_tokenProviderStatus?.HasCachedValidToken() == true ? 1 : null,
            _ => null
        };

        if (userCredentialsLevel == 1) return true;

        // Account verification is only tried when a user name is stored; without one the settings
        // dialog opens directly.
        if (!string.IsNullOrEmpty(cfg.UserName))
        {
            var controller = m_resolver.Resolve<IProgressTrackerController>();
            var ctsVerify = new CancellationTokenSource();

            var initializationTask = Task.Run(async () =>
            {
                // The account type is detected only once, and the token provider is resolved only
                // for third-party accounts.
                if (m_loginType == LoginType.Unknown)
                {
                    var status = await m_resolver.Resolve<AccountVerifier>()
                        .VerifyAccountInformation(ctsVerify.Token).ConfigureAwait(false);
                    m_loginType = status.IsThirdParty() ? LoginType.ThirdParty : LoginType.Quanovel;

                    if (m_loginType == LoginType.ThirdParty)
                        m_tokenProviderStatus = m_resolver.Resolve<Func<ITokenProviderStatus>>()();
                }

                // Password logins succeed when a password is stored; third-party logins succeed
                // when the first item of the early-renewal result is false.
                return m_loginType switch
                {
                    LoginType.Quanovel => !string.IsNullOrEmpty(cfg.Password),
                    LoginType.ThirdParty => !(await m_tokenProviderStatus!.EarlyRenewalOfTokenIfNeeded()
                        .ConfigureAwait(false)).Item1,
                    _ => false
                };
            });

            controller.ShowProgressTracker(initializationTask, ctsVerify, "Obtaining account status...");

            // Only a task that ran to completion with true counts, so a canceled or faulted
            // verification, or one still running, falls through to the dialog and Result is never
            // read from a failed task.
            if (initializationTask.Status == TaskStatus.RanToCompletion && initializationTask.Result)
                return true;
        }

        m_logger.LogDebug("EnsureCredentials: User must log in.");

        var result = ShowSettingsHelper();

        m_logger.LogDebug($"EnsureCredentials: Dialog result {result}.");

        // A null dialog result counts as failure.
        return result ?? false;
    }


    private bool? ShowSettingsHelper()
    {
        // The result starts as false, and the settings dialog is shown through the current
        // dispatcher.
        bool? result = false;
        Dispatcher.CurrentDispatcher.Invoke(() =>
        {
            var settingsController = m_resolver.Resolve<ISettingsController>();
            result = settingsController.ShowSettings();
        });

        return result;
    }

    private enum LoginType
    {
        Unknown,
        Quanovel,
        ThirdParty,
    }
}
