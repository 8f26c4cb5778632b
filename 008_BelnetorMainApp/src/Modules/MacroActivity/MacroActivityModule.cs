/*
 * Builds the macro activity inside its own child Unity container. RegisterTypes registers the
 * views, dialogs, document services and registry-backed view state up front. The activity itself
 * is created only after the reset manager reports that initialization has completed and the
 * account role grants the macro feature. HandleInitializationCompleted makes the access check and
 * calls InitializeActivity at most once, guarded by the m_initialized and m_initializing flags. If
 * the check throws InvalidOperationException on the startup attempt, the module subscribes to role
 * changes and tries again on the foreground thread. InitializeActivity wires auto-recovery, adds
 * the activity view to the activity region, and starts the document controller and calculator.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using ZallaRen;
using ZallaRen.AccountSettings;
using ZallaRen.Analytics.Providers.Macro;
using ZallaRen.Browse.Actions;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Settings2;
using ZallaRen.Unity;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Modules;
using ZallaRen.WpfClient.Modules.AutoRecovery;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.Utilities.Async;
using Belnetor.MainApp.Activities;
using Belnetor.MainApp.Modules.Common;
using Belnetor.MainApp.Documents;
using Belnetor.MainApp.Modules.MacroActivity.MacroFileStorage;
using Belnetor.MainApp.Modules.MacroActivity.ViewModels;
using Belnetor.MainApp.Modules.MacroActivity.Views;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;
using Unity;
using Unity.Lifetime;

namespace Belnetor.MainApp.Modules.MacroActivity;

/// <summary>A module for the macro activity showing the management features for the activity</summary>
public sealed class MacroActivityModule : IModule
{
    /// <summary>
    /// A child of the injected container, so every registration this module makes stays in the
    /// macro activity's scope and is not visible to the parent container.
    /// </summary>
    private readonly IUnityContainer m_container;
    private readonly ILogger m_logger;
    private readonly IRegionManager m_regionManager;
    private readonly IActivityManager m_activityManager;
    private readonly IDocumentFactoryContainer m_documentFactory;
    private readonly IAccountRoleSource m_accountRoleSource;
    private readonly IErrorSink m_errorSink;
    private readonly IForeground m_foreground;
    private readonly ISettingsRepository m_settingsRepository;
    private readonly IResetManager m_resetManager;
    /// <summary>
    /// True only while HandleInitializationCompleted is running, so a nested call made during that
    /// time returns at once instead of initializing a second time.
    /// </summary>
    private bool m_initializing;
    /// <summary>
    /// Set only after every step of InitializeActivity has finished; once it is true, both
    /// InitializeActivity and HandleInitializationCompleted return without doing anything.
    /// </summary>
    private bool m_initialized;

    /// <summary>Constructor.</summary>
    public MacroActivityModule(
        ILogger logger,
        IUnityContainer container,
        IRegionManager regionManager,
        IActivityManager activityManager,
        ISettingsRepository settingsRepository,
        IResetManager resetManager,
        IDocumentFactoryContainer documentFactory,
        IAccountRoleSource accountRoleSource,
        IErrorSink errorSink,
        IForeground foreground)
    {
        m_logger = logger;
        m_regionManager = regionManager;
        m_activityManager = activityManager;
        m_settingsRepository = settingsRepository;
        m_resetManager = resetManager;
        m_documentFactory = documentFactory;
        m_accountRoleSource = accountRoleSource;
        m_errorSink = errorSink;
        m_foreground = foreground;

        // The child is created in the constructor, before RegisterTypes runs, so all later
        // registrations land in this module's scope.
        m_container = container.CreateChildContainer();

        // A container-controlled lifetime means everything in this scope that resolves IResolver
        // shares one adapter instance.
        m_container.RegisterType<IResolver, UnityContainerAdapter>(new ContainerControlledLifetimeManager());
    }

    /// <summary>Since prism 9</summary>
    public void OnInitialized(IContainerProvider containerProvider)
    {
        // The work waits for the reset manager's completion signal. initializing: true marks this
        // as the startup attempt, which is the only attempt that subscribes to role changes when
        // the access check fails.
        InitializationCompleted.Register(m_resetManager, () => HandleInitializationCompleted(initializing: true));
    }

    private void InitializeActivity()
    {
        // Without this guard a second run would register the activity again and add its view to
        // the region a second time.
        if (m_initialized)
        {
            return;
        }

        // The settings key "MacroActivity" is the same string passed to the auto-recovery
        // persistence and implementation constructors below.
        m_settingsRepository.RegisterRegistrySetting<IAutoRecoverySettings, AutoRecoverySettings>(
            "MacroActivity",
            removeIfDefault: true,
            RegistryHelper.FormatApplicationStateRegistryKey("MainApp", "MacroActivity"),
            new Dictionary<string, object>()
            {
                {
                    "Path", @"${LocalApplicationData}\Quanovel Financial\AutoRecovery\Macros"
                }
            });

        // Both auto-recovery types are singletons in this scope. The partial constructor supplies
        // the "MacroActivity" argument and leaves the remaining parameters to the container.
        m_container.RegisterType<IAutoRecoveryPersistence, AutoRecoveryPersistence>(
            new ContainerControlledLifetimeManager(),
            new PartialInjectionConstructor("MacroActivity"));

        m_container.RegisterType<IAutoRecovery, AutoRecoveryImplementation>(
            new ContainerControlledLifetimeManager(),
            new PartialInjectionConstructor("MacroActivity"));

        // The view model is resolved from the child container so that it receives this module's
        // registrations, such as the views added in RegisterTypes.
        MacroActivityViewModel macroActivity = m_container.Resolve<MacroActivityViewModel>();
        m_activityManager.RegisterActivity(macroActivity);

        // createRegionManagerScope: true gives the activity view its own region manager, and Add
        // returns that scoped manager. Registering it in the child container makes IRegionManager
        // resolves in this scope return it instead of the shell's manager.
        var regionManager = m_regionManager.Regions["ActivityRegion"].Add(
            macroActivity.View,
            macroActivity.Activity.Name,
            createRegionManagerScope: true);

        m_container.RegisterInstance(regionManager);

        m_container.RegisterType<IDocumentController, DocumentController>(
            new ContainerControlledLifetimeManager(),
            new PartialInjectionConstructor("Macro"));

        // The activity is resolved now and passed positionally together with a true flag; the
        // container fills any remaining constructor parameters.
        m_container.RegisterType<IAutoRecoveryManager, AutoRecoveryManager>(
            new ContainerControlledLifetimeManager(),
            new PartialInjectionConstructor(m_container.Resolve<IActivity>(), true));

        // Auto-recovery is started first, then the controller and calculator are run. All three
        // are singletons in this scope, so these resolves create the instances that later
        // consumers share.
        m_container.Resolve<IAutoRecoveryManager>().Start();

        m_container.Resolve<IDocumentController>().Run();
        m_container.Resolve<IDocumentCalculator>().Run();

        // This flag is set last, so a throw in any earlier step leaves it false. A later call then
        // repeats the whole sequence, including registrations that were already made.
        m_initialized = true;
    }

    /// <summary>Register the types in the module.</summary>
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
        // For example, the name "MacroOpenView" is passed to the formatter as
        // Macros\MacroOpenView, under the MainApp application-state key.
        string GetRegistryKey(string name) =>
            RegistryHelper.FormatApplicationStateRegistryKey("MainApp", "Macros\\" + name);

        // Activity is a singleton in the child container. InitializeActivity later resolves
        // IActivity and hands it to the auto-recovery manager.
        m_container.RegisterSingleton<Activity>();
        m_container.RegisterType<IActivity, Activity>();

        m_container.RegisterType<IView<MainMenuViewModel>, GenericView<MainMenuViewModel>>();
        m_container.RegisterType<IView<ToolBarViewModel>, GenericView<ToolBarViewModel>>();
        m_container.RegisterType<IView<MacroActivityViewModel>, MacroActivityView>();
        m_container.RegisterType<IView<DocumentCollectionViewModel>, DocumentCollectionView>();

        m_container.RegisterType<IActionSource, NullActionSource>();
        m_container.RegisterType<IDocumentCalculator, DocumentCalculator>(new ContainerControlledLifetimeManager());
        m_container.RegisterType<IDocumentCollection, DocumentCollection>(new ContainerControlledLifetimeManager());

        // The factory receives the child container rather than the parent, which ties the macro
        // documents it produces to this module's scope.
        m_documentFactory.Register(new MacroDocumentFactory(m_container));

        m_container.RegisterType<IMacroFileStoreController, MacroFileStoreController>();

        // The open and save-as dialogs share the last selected repository.
        m_container.RegisterRegistrySettings<IMacroActivityViewState, MacroActivityViewState>(
            new ContainerControlledLifetimeManager(),
            true,
            GetRegistryKey("MacroActivityViewState"));

        m_container.RegisterRegistrySettings<IMacroDocumentViewState, MacroDocumentViewState>(
            new ContainerControlledLifetimeManager(),
            true,
            GetRegistryKey("MacroDocumentViewState"));

        // The window settings are registered under the dialog view model's name. The defaults give
        // the save-as dialog a window 360 wide and 600 high.
        m_settingsRepository.RegisterRegistrySetting<IWindowPositionConfiguration, WindowPositionConfiguration>(
            nameof(MacroSaveAsViewModel),
            removeIfDefault: true,
            GetRegistryKey("MacroSaveAsView"),
            new Dictionary<string, object>()
            {
                { "Height", 600d },
                { "Width", 360d },
            });

        m_container.RegisterType<IDialogView<MacroSaveAsViewModel>, MacroSaveAsView>();

        // Uses the same 360 by 600 defaults as the save-as dialog, but under the open dialog's own
        // name and registry key.
        m_settingsRepository.RegisterRegistrySetting<IWindowPositionConfiguration, WindowPositionConfiguration>(
            nameof(MacroOpenViewModel),
            removeIfDefault: true,
            GetRegistryKey("MacroOpenView"),
            new Dictionary<string, object>()
            {
                { "Height", 600d },
                { "Width", 360d },
            });

        m_container.RegisterType<IDialogView<MacroOpenViewModel>, MacroOpenView>();
    }

    /// <summary>
    /// HandleInitializationCompleted verifies thread access, so the retry is sent through the
    /// foreground invoker. initializing: false keeps the retry from subscribing again.
    /// </summary>
    private void OnUserRoleChanged(object sender, EventArgs e) =>
        m_foreground.Invoke(() => HandleInitializationCompleted(initializing: false));

    private void HandleInitializationCompleted(bool initializing)
    {
        // Checks the calling thread before the unsynchronized flags below are read or written.
        TaskUtilities.VerifyAccess();

        if (m_initialized || m_initializing)
        {
            return;
        }

        m_initializing = true;

        try
        {
            try
            {
                // A user without the macro feature gets no activity; m_initialized stays false, so
                // a later call checks access again.
                if (m_accountRoleSource.HasAccess("FeatureMacroActivity"))
                {
                    InitializeActivity();
                }
            }
            catch (InvalidOperationException exc)
            {
                // Only the startup attempt subscribes. Removing the handler before adding it keeps
                // at most one subscription even if this branch runs more than once.
                if (initializing)
                {
                    m_accountRoleSource.UserRoleChanged -= OnUserRoleChanged;
                    m_accountRoleSource.UserRoleChanged += OnUserRoleChanged;
                }

                // An InvalidOperationException from either the access check or InitializeActivity
                // is logged as a warning and not sent to the error sink.
                m_logger.LogWarning(exc, $"Error during {nameof(m_accountRoleSource.HasAccess)}, initializing={initializing}");
            }
        }
        catch (Exception exc)
        {
            // Any other exception is reported to the error sink. The finally block still clears
            // m_initializing, so a later call can try again.
            m_errorSink.ReportError(exc);
        }
        finally
        {
            m_initializing = false;
        }
    }
}
