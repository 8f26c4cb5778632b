/*
 * Drives the settings dialog. The pages in the "SettingsRegion" region take part through ISavable,
 * IResetRequired and IAppSettingsHostClient. The view model initializes them with a shared
 * context, validates and saves them, then closes the view and starts a cache reset or reload as
 * the pages require. Initialize runs before the dialog is shown. Save runs on the UI thread and
 * verifies the account when the profile changed or a login problem was reported. The cancel
 * command can abort that verification.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Regions;
using Unity;
using Unity.Lifetime;
using ZallaRen.Communication;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Settings2;
using ZallaRen.Unity;
using ZallaRen.Utilities;
using ZallaRen.Utilities.Async;
using ZallaRen.WindowsClient.OAuth;
using ZallaRen.WpfClient.Modules.ThirdPartyLogin;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using IErrorSink = ZallaRen.Common.IErrorSink;

namespace ZallaRen.WpfClient.Modules.SettingsDialog;

public class SettingsViewModel : ViewModel<ISettingsView>, IAppSettingsHost
{
    readonly IRegionManager m_regionManager;
    readonly IResetManager m_resetManager;
    readonly IShowHelpTopic m_showHelp;
    readonly IErrorSink m_errorSink;
    readonly ISettingsRepository m_settings;
    readonly ILogger m_logger;
    readonly AccountVerifier m_verifier;
    private readonly IUnityContainer m_parentUnityContainer;
    bool m_isSaving;
    /// <summary>
    /// Exists while a save is verifying; during that time Cancel cancels its token instead of
    /// closing the dialog.
    /// </summary>
    CancellationTokenSource? m_cancellationTokenSource;
    IEditableConnectorConfiguration? m_configuration;
    /// <summary>
    /// Set by InvalidateLogin or by a failed verification; it makes Save verify even when the
    /// profile has no changes.
    /// </summary>
    bool m_hasAuthenticationProblem;

    public SettingsViewModel(ISettingsView view, IRegionManager regionManager, IResetManager resetManager, IShowHelpTopic showHelp, IErrorSink errorSink,
            ISettingsRepository settings, ILogger logger, AccountVerifier verifier, IUnityContainer parentUnityContainer)
        : base(view)
    {
        m_regionManager = regionManager;
        m_resetManager = resetManager;
        m_showHelp = showHelp;
        m_errorSink = errorSink;
        m_settings = settings;
        m_logger = logger;
        m_verifier = verifier;
        m_parentUnityContainer = parentUnityContainer;

        SaveCommand = new DelegateCommand<object?>(Save, CanSave);
        CancelCommand = new DelegateCommand<object?>(Cancel);
        HelpCommand = new DelegateCommand<object?>(DoHelpCommand);

        view.Model = this;
    }

    public bool IsSaving
    {
        get => m_isSaving;
        set => UpdateProperty(ref m_isSaving, value);
    }

    /// <summary>
    /// There are three cases. During verification the token is cancelled and Save's catch closes
    /// the dialog. During the later save phase nothing happens. Otherwise the dialog closes at
    /// once.
    /// </summary>
    private void Cancel(object? obj)
    {
        if (this.m_cancellationTokenSource != null)
        {
            this.m_cancellationTokenSource.Cancel();
        }
        else if (!IsSaving)
        {
            CloseAfterCancel();
        }
    }

    private void CloseAfterCancel()
    {
        // OR-combines the flags of all pages. For example, one page with ReloadWhenCancelled and
        // another with None gives ReloadWhenCancelled, so cancelling still reloads once
        // initialization has completed.
        var resetType = m_regionManager.Regions["SettingsRegion"]!.Views.OfType<IResetRequired>()
            .Aggregate(ResetType.None, (c, n) => c | n.ResetType);

        View.Close(false);

        if ((resetType & ResetType.ReloadWhenCancelled) == ResetType.ReloadWhenCancelled && m_resetManager.IsInitializationCompleted)
        {
            m_resetManager.Reset(false, false, null);
        }
    }

    private bool CanSave(object? arg)
    {
        return !IsSaving;
    }
    /// <summary>
    /// When the caller passes a context, pages are checked right away and any page that cannot save
    /// with it is activated. Without a context, the stored configuration is loaded with defaults
    /// inherited, and the call waits for the result through Result.
    /// </summary>
    public void Initialize(SavableContext? context)
    {
        bool triggerErrors = false;

        if (context != null)
        {
            m_configuration = context.ConnectorConfiguration;
            triggerErrors = true;
        }
        else
        {
            m_configuration = m_settings.Load<IEditableConnectorConfiguration>(LoadOptions.InheritFromDefault).Result;
            context = new SavableContext(m_configuration);
        }

        InitializeCore(context, triggerErrors);
    }

    void InitializeCore(SavableContext context, bool triggerErrors)
    {
        foreach (ISavable page in m_regionManager.Regions["SettingsRegion"]!.Views.OfType<ISavable>())
        {
            page.Initialize(context);
            if (triggerErrors && !page.CanSave(context))
                m_regionManager.Regions["SettingsRegion"]!.Activate(page);
        }

        // Pages that need settings-based services get this view model as their host; see
        // CreateChildContainerBasedOnSettings.
        foreach (var page in m_regionManager.Regions["SettingsRegion"]!.Views.OfType<IAppSettingsHostClient>())
        {
            page.SetHost(this);
        }
    }

    /// <summary>
    /// An async void command handler; the IsSaving guard and CanSave keep a second invocation from
    /// starting. In phase one, every page is prepared, the account is verified when needed, and the
    /// first page that cannot save is found. In phase two, the configuration is saved, then each
    /// page, the view closes with true, and a reset runs.
    /// </summary>
    private async void Save(object? arg)
    {
        TaskUtilities.VerifyAccess();

        if (IsSaving)
            return;

        IsSaving = true;
        SaveCommand.RaiseCanExecuteChanged();

        m_logger.LogInfo("Saving settings");
        this.m_cancellationTokenSource = new CancellationTokenSource();

        // The page list is captured once, so verification, saving and the per-page Save calls all
        // use the same pages.
        var savables = m_regionManager.Regions["SettingsRegion"]!.Views.OfType<ISavable>().ToList();
        SavableContext context = new SavableContext(m_configuration!);
        foreach (ISavable page in savables)
        {
            page.PrepareForCanSave(context);
        }

        CancellationToken token = this.m_cancellationTokenSource.Token;
        // Read before verification. With no profile change and no reported login problem, the
        // server check is skipped entirely.
        bool hasProfileChanges = m_configuration!.IsAnyPropertyDirty;
        ISavable? firstThatCannotSave = null;
        try
        {
            if (hasProfileChanges || m_hasAuthenticationProblem)
            {
                await m_verifier.VerifyAsync(context, token).ConfigureAwait(true);
                // Remembered so that after a failed verification, the next Save verifies again
                // even if nothing else changed.
                m_hasAuthenticationProblem = context.ServerValidationException != null;
            }

            foreach (ISavable page in savables)
            {
                if (!page.CanSave(context))
                {
                    firstThatCannotSave = page;
                    break;
                }
            }
        }
        catch (Exception ex)
        {
            // Cancellation through the cancel command ends as a normal cancel, including the
            // reload when pages request one.
            if (ex.IsOperationCanceled())
            {
                CloseAfterCancel();
                return;
            }

            // Any other failure leaves the dialog open with Save enabled again and reports the
            // error.
            this.m_cancellationTokenSource = null;
            IsSaving = false;
            SaveCommand.RaiseCanExecuteChanged();
            m_errorSink.ReportError(ex);
            return;
        }

        try
        {
            this.m_cancellationTokenSource = null;

            // The failing page is brought forward and the dialog stays open so the user can
            // correct it.
            if (firstThatCannotSave != null)
            {
                IsSaving = false;
                SaveCommand.RaiseCanExecuteChanged();
                m_regionManager.Regions["SettingsRegion"]!.Activate(firstThatCannotSave);
                return;
            }

            ResetType resetType;
            // Computed from the pre-save state: any change to the connection configuration forces
            // a full reset, and otherwise the pages' combined request decides.
            if (m_configuration!.IsAnyPropertyDirty)
            {
                resetType = ResetType.Full;
            }
            else
            {
                resetType = m_regionManager.Regions["SettingsRegion"]!.Views.OfType<IResetRequired>()
                    .Aggregate(ResetType.None, (c, n) => c | n.ResetType);
            }
            IEditableConnectorConfiguration savedConfiguration = await m_settings.Save(m_configuration!).ConfigureAwait(true);
            m_configuration = savedConfiguration;
            // Pages are re-initialized with the saved configuration before their own Save calls
            // run.
            InitializeCore(new SavableContext(m_configuration), false);

            foreach (ISavable page in savables)
            {
                await page.Save().ConfigureAwait(true);
            }

            View.Close(true);

            // Full takes precedence over Reload. Before initialization completes, Full only clears
            // the cache and Reload does nothing.
            if ((resetType & ResetType.Full) == ResetType.Full)
            {
                if (m_resetManager.IsInitializationCompleted)
                    m_resetManager.Reset(true, true, null);
                else
                    m_resetManager.Clear(ClearCacheReason.Full);
            }
            else if ((resetType & ResetType.Reload) == ResetType.Reload)
            {
                if (m_resetManager.IsInitializationCompleted)
                    m_resetManager.Reset(false, false, null);
            }
        }
        catch (Exception ex)
        {
            IsSaving = false;
            SaveCommand.RaiseCanExecuteChanged();
            m_errorSink.ReportError(ex);
        }
    }

    private void DoHelpCommand(object? ignoredCommandParameter)
    {
        m_showHelp.Show("settingsdialog");
    }

    public DelegateCommand<object?> SaveCommand { get; }

    public DelegateCommand<object?> CancelCommand { get; }

    public System.Windows.Input.ICommand HelpCommand { get; }

    /// <summary>
    /// Builds a child of the parent container whose settings repository serves the dialog's
    /// current, possibly unsaved, configuration with a new validation communication state. OAuth
    /// and third-party login registrations are added on top. Pages are first prepared against a
    /// context over the same configuration, as Save does. The returned container is not disposed
    /// here.
    /// </summary>
    public IUnityContainer CreateChildContainerBasedOnSettings()
    {
        TaskUtilities.VerifyAccess();
        var pages = m_regionManager.Regions["SettingsRegion"]!.Views.OfType<ISavable>().ToList();

        SavableContext context = new SavableContext(m_configuration!);
        foreach (ISavable page in pages)
        {
            page.PrepareForCanSave(context);
        }

        var childContainer = m_parentUnityContainer.CreateChildContainer();
        childContainer.RegisterType<IResolver, UnityContainerAdapter>(TypeLifetime.Singleton);
        IConnectorConfiguration configuration = m_configuration!;
        var repository = new AccountVerifier.ValidationSettingsRepository(new AccountVerifier.ValidationCommunicationState(), configuration);
        childContainer.RegisterInstance<ISettingsRepository>(repository, new ContainerControlledLifetimeManager());

        OAuthConnectorConfiguration.RegisterFacadeWebConnector(childContainer);
        ThirdPartyLoginModule.RegisterAuthentication(childContainer);

        return childContainer;
    }

    /// <summary>
    /// Only sets a flag; the next Save then verifies the account.
    /// </summary>
    internal void InvalidateLogin()
    {
        m_hasAuthenticationProblem = true;
    }
}
