/*
 * Prism module that sets up the style sheet activity in its own child container. RegisterTypes
 * maps views, documents, chart view models and the activity into that container and hands the
 * shared document factory container a style sheet factory. OnInitialized then resolves the
 * activity, registers its view model, and places its view in the activity region under the
 * activity's name. It also registers the document controller and auto-recovery services and starts
 * auto-recovery. The document controller and calculator run only once the initialization-completed
 * signal fires.
 */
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
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Belnetor.MainApp.Activities;
using Belnetor.MainApp.Documents;
using Belnetor.MainApp.Modules.Common;
using Belnetor.MainApp.Modules.StyleSheetActivity.ViewModels;
using Belnetor.MainApp.Modules.StyleSheetActivity.Views;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;
using Unity;
using Unity.Lifetime;

namespace Belnetor.MainApp.Modules.StyleSheetActivity
{
  public sealed class StyleSheetActivityModule : IModule
  {
    private readonly IUnityContainer m_container;
    private readonly IRegionManager m_regionManager;
    private readonly IActivityManager m_activityManager;
    private readonly IResetManager m_resetManager;
    private readonly IDocumentFactoryContainer m_factoryContainer;
    private readonly ISettingsRepository m_settingsRepository;

    public StyleSheetActivityModule(
      IUnityContainer container,
      IRegionManager regionManager,
      IActivityManager activityManager,
      IResetManager resetManager,
      IDocumentFactoryContainer factoryContainer,
      ISettingsRepository settingsRepository)
    {
      m_regionManager = regionManager;
      m_activityManager = activityManager;
      m_resetManager = resetManager;
      m_factoryContainer = factoryContainer;
      m_settingsRepository = settingsRepository;
      // A child container keeps these registrations out of the parent. The IResolver adapter is a
      // per-container singleton, so resolvers handed out here resolve from this child.
      m_container = container.CreateChildContainer();
      m_container.RegisterType<IResolver, UnityContainerAdapter>(new ContainerControlledLifetimeManager());
    }

    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
      m_container.RegisterType<IView<StyleSheetActivityViewModel>, StyleSheetActivityView>();
      m_container.RegisterType<IView<MainMenuViewModel>, GenericView<MainMenuViewModel>>();
      m_container.RegisterType<IView<ToolBarViewModel>, GenericView<ToolBarViewModel>>();

      m_container.RegisterType<IView<DocumentCollectionViewModel>, DocumentCollectionView>();
      m_container.RegisterType<IView<StyleSheetDocumentViewModel>, StyleSheetDocumentView>();

      m_container.RegisterType<IActionSource, NullActionSource>();

      // Named registrations keyed by the document type name let the factory pick the style sheet
      // view model and document by that key.
      m_container.RegisterType<IDocumentViewModel, StyleSheetDocumentViewModel>(nameof(StyleSheetDocument));
      m_container.RegisterType<IDocument, StyleSheetDocument>(nameof(StyleSheetDocument));
      // One document collection per module container, shared by the activity, the menu and the
      // documents.
      m_container.RegisterType<IDocumentCollection, DocumentCollection>(new ContainerControlledLifetimeManager());
      m_factoryContainer.Register(new StyleSheetDocumentFactory(m_container));

      m_container.RegisterType<IDocumentCalculator, DocumentCalculator>(new ContainerControlledLifetimeManager());

      m_container.RegisterType<EditVariablesViewModel>(new PartialInjectionConstructor(new VariableNamespace("StyleSheet")));

      // Chart view models are registered under names such as "TimeChart" so a chart kind can be
      // resolved by name.
      m_container.RegisterType<IAnalysisViewModel, StyleSheetCalendarChartViewModel>("TimeChart");
      m_container.RegisterType<IAnalysisViewModel, StyleSheetScatterChartViewModel>("OrdinalScatterChart");
      m_container.RegisterType<IAnalysisViewModel, StyleSheetCalendarBarChartViewModel>("OrdinalBarChart");
      m_container.RegisterType<IAnalysisViewModel, StyleSheetCalendarPieChartViewModel>("OrdinalPieChart");

      // Activity is a singleton, and IActivity is mapped onto that Activity type.
      m_container.RegisterSingleton<Activity>();
      m_container.RegisterType<IActivity, Activity>();
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
      // The activity is needed here for its Name, which becomes the region view name, and for the
      // auto-recovery manager below.
      var activity = m_container.Resolve<IActivity>();

      var viewModel = m_container.Resolve<StyleSheetActivityViewModel>();
      m_activityManager.RegisterActivity(viewModel);
      // The true flag asks Prism for a scoped region manager for this view. That manager is
      // registered in the child container, so views resolved from it use the scoped regions.
      IRegionManager activityRegion = m_regionManager.Regions["ActivityRegion"].Add(viewModel.View, activity.Name, true);
      m_container.RegisterInstance(activityRegion);

      // This registration must exist before the initialization-completed handler resolves
      // IDocumentController. The text argument is the name prefix for new documents.
      m_container.RegisterType<IDocumentController, DocumentController>(new ContainerControlledLifetimeManager(), new PartialInjectionConstructor("New style sheet "));
      // HandleInitializationCompleted is deferred to this signal, so controller and calculator do
      // not run while other modules are still initializing.
      InitializationCompleted.Register(m_resetManager, HandleInitializationCompleted);

      // The auto-recovery settings are stored under the main app's application-state registry key.
      // The default path uses a ${LocalApplicationData} placeholder, left unexpanded here.
      SettingsUtilities.RegisterRegistrySetting<IAutoRecoverySettings, AutoRecoverySettings>(
        m_settingsRepository, "Style sheet", true,
        RegistryHelper.FormatApplicationStateRegistryKey("MainApp", "Style sheet"),
        new Dictionary<string, object>
        {
          { "Path", @"${LocalApplicationData}\Quanovel Financial\AutoRecovery\StyleSheet" }
        });

      // Persistence and recovery are both singletons keyed by the same "Style sheet" name as the
      // settings above, so they share that configuration.
      m_container.RegisterType<IAutoRecoveryPersistence, AutoRecoveryPersistence>(new ContainerControlledLifetimeManager(), new PartialInjectionConstructor("Style sheet"));
      m_container.RegisterType<IAutoRecovery, AutoRecoveryImplementation>(new ContainerControlledLifetimeManager(), new PartialInjectionConstructor("Style sheet"));
      m_container.RegisterType<IAutoRecoveryManager, AutoRecoveryManager>(new ContainerControlledLifetimeManager(), new PartialInjectionConstructor(activity, false));
      // Started only after all three auto-recovery registrations exist, because resolving the
      // manager pulls in the other two.
      m_container.Resolve<IAutoRecoveryManager>().Start();
    }

    /// <summary>
    /// The controller runs first, then the calculator.
    /// </summary>
    private void HandleInitializationCompleted()
    {
      m_container.Resolve<IDocumentController>().Run();
      m_container.Resolve<IDocumentCalculator>().Run();
    }
  }
}
