using System.Collections.Generic;
using ZallaRen;
using ZallaRen.Browse.Actions;
using ZallaRen.Settings2;
using ZallaRen.Unity;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Modules;
using ZallaRen.WpfClient.Modules.AutoRecovery;
using ZallaRen.WpfClient.Modules.DocumentVariables.ViewModels;
using ZallaRen.WpfClient.Modules.SearchFiltering.ViewModel;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Belnetor.MainApp.Activities;
using Belnetor.MainApp.Documents;
using Belnetor.MainApp.Modules.Common;
using Belnetor.MainApp.Modules.MyListsActivity.Actions;
using Belnetor.MainApp.Modules.MyListsActivity.ViewModels;
using Belnetor.MainApp.Modules.MyListsActivity.Views;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;
using Unity;
using Unity.Lifetime;

namespace Belnetor.MainApp.Modules.MyListsActivity;

/// <summary>
/// Prism module of the My Lists activity, which the bootstrapper's module catalog names: it
/// registers the activity, its views, dialogs, settings and list documents, and starts the
/// documents and their auto-recovery once the application has been initialized.
/// </summary>
public sealed class MyListsActivityModule : IModule
{
    private const string ActivityName = "MyListsActivity";

    private readonly IUnityContainer m_container;
    private readonly IActivityManager m_activityManager;
    private readonly IRegionManager m_regionManager;
    private readonly IResetManager m_resetManager;
    private readonly IDocumentFactoryContainer m_documentFactory;
    private readonly ISettingsRepository m_settingsRepository;

    public MyListsActivityModule(
        IUnityContainer container,
        IActivityManager activityManager,
        IRegionManager regionManager,
        IResetManager resetManager,
        IDocumentFactoryContainer documentFactory,
        ISettingsRepository settingsRepository)
    {
        // The list picker is used by the analytics documents' list variables, and the list
        // converter by their lists panel, so they go into the application container; the rest
        // stays in the module's child container.
        container.RegisterType<IListPickerController, ListPickerController>();
        container.RegisterType<IDialogView<ListPickerDialogViewModel>, ListPickerDialogView>();
        container.RegisterType<IMyListConverter, MyListConverter>();
        container.RegisterType<IDialogView<ConvertListDialogViewModel>, ConvertListDialogView>();
        m_container = container.CreateChildContainer();
        m_container.RegisterType<IResolver, UnityContainerAdapter>(new ContainerControlledLifetimeManager());
        m_activityManager = activityManager;
        m_regionManager = regionManager;
        m_resetManager = resetManager;
        m_documentFactory = documentFactory;
        m_settingsRepository = settingsRepository;
    }

    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
        static string GetRegistryKey(string name) =>
            RegistryHelper.FormatApplicationStateRegistryKey("MainApp", $@"MyLists\{name}");

        m_container.RegisterSingleton<Activity>();
        m_container.RegisterType<IActivity, Activity>();
        m_container.RegisterType<IActionSource, MyListsActionSource>();
        m_container.RegisterType<IDocumentCollection, DocumentCollection>(new ContainerControlledLifetimeManager());
        m_documentFactory.Register(new MyListDocumentFactory(m_container));

        SettingsUtilities.RegisterRegistrySettings<MyListsViewModelState>(m_container, new ContainerControlledLifetimeManager(), true, GetRegistryKey("ViewState"));
        // The region keys and the new list dialog are also taken by the lists panel of the
        // analytics documents' series lists, so they go into the application container.
        SettingsUtilities.RegisterRegistrySettings<MruRegionKeys>(m_container.Parent, new ContainerControlledLifetimeManager(), true, GetRegistryKey("RegionKeys"));

        m_container.RegisterType<IView<MyListsActivityViewModel>, MyListsActivityView>();
        m_container.RegisterType<IView<MainMenuViewModel>, GenericView<MainMenuViewModel>>();
        m_container.RegisterType<IView<ToolBarViewModel>, GenericView<ToolBarViewModel>>();
        m_container.RegisterType<IView<DocumentCollectionViewModel>, DocumentCollectionView>();

        // Each dialog keeps its window position under the configuration name its view model gives.
        m_container.Parent.RegisterType<IDialogView<CreateNewListDialogViewModel>, CreateNewListDialogView>();
        m_container.RegisterType<IDialogView<SaveAsDialogViewModel>, SaveAsDialogView>();
        m_container.RegisterType<IDialogView<ConfirmRenameDialogViewModel>, ConfirmRenameDialogView>();
        foreach (var dialog in new[] { nameof(CreateNewListDialogViewModel), nameof(SaveAsDialogViewModel), nameof(ConvertListDialogViewModel), nameof(ConfirmRenameDialogViewModel), nameof(ListPickerDialogViewModel) })
        {
            m_settingsRepository.RegisterRegistrySetting<IWindowPositionConfiguration, WindowPositionConfiguration>(
                dialog, removeIfDefault: true, GetRegistryKey(dialog));
        }
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
        m_settingsRepository.RegisterRegistrySetting<IAutoRecoverySettings, AutoRecoverySettings>(
            ActivityName,
            removeIfDefault: true,
            RegistryHelper.FormatApplicationStateRegistryKey("MainApp", ActivityName),
            new Dictionary<string, object> { { "Path", @"${LocalApplicationData}\Quanovel Financial\AutoRecovery\MyLists" } });
        m_container.RegisterType<IAutoRecoveryPersistence, AutoRecoveryPersistence>(
            new ContainerControlledLifetimeManager(), new PartialInjectionConstructor(ActivityName));
        m_container.RegisterType<IAutoRecovery, AutoRecoveryImplementation>(
            new ContainerControlledLifetimeManager(), new PartialInjectionConstructor(ActivityName));

        var activityViewModel = m_container.Resolve<MyListsActivityViewModel>();
        // The activity selects the lists tab through its view model when it opens list links, and
        // its lists tree keeps the selected folder in the view state.
        m_container.Resolve<Activity>().ActivityViewModel = activityViewModel;
        activityViewModel.MyListsStorageViewModel.State = activityViewModel.State;
        m_activityManager.RegisterActivity(activityViewModel);

        // The activity view gets its own region manager scope, which the documents' regions use.
        m_container.RegisterInstance(m_regionManager.Regions["ActivityRegion"]
            .Add(activityViewModel.View, activityViewModel.Activity.Name, createRegionManagerScope: true));
        m_container.RegisterType<IDocumentController, DocumentController>(
            new ContainerControlledLifetimeManager(), new PartialInjectionConstructor("List "));
        m_container.RegisterType<IAutoRecoveryManager, AutoRecoveryManager>(
            new ContainerControlledLifetimeManager(), new PartialInjectionConstructor(m_container.Resolve<IActivity>(), true));

        InitializationCompleted.Register(m_resetManager, HandleInitializationCompleted);
    }

    private void HandleInitializationCompleted()
    {
        // Auto-recovery starts first, so that the documents opened from here on are kept.
        m_container.Resolve<IAutoRecoveryManager>().Start();
        m_container.Resolve<IDocumentController>().Run();
        // The search tab's browser, to which MyListsActivityViewModel hands the searches aimed at this activity.
        m_container.Resolve<IRegionManager>().RegisterViewWithRegion(
            "SearchBrowser", () => m_container.Resolve<GenericSearchActivityViewModel>(DefaultFilterOption.View));
    }
}
