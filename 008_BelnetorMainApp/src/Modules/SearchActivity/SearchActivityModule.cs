/*
 * Prism module that registers the search activity's types and then builds its view. Most of its
 * registrations go into a child container, which has its own IResolver. The code-sample dialog,
 * the generic search view model mapping and the search view state go into the root container
 * instead, so they are visible outside the child. RegisterTypes fills both containers.
 * OnInitialized then resolves the singleton MultipleSearchActivityViewModel, registers it as an
 * activity, hands it to Activity and adds its view to ActivityRegion. The scoped region manager
 * returned for that view is kept in the child container.
 */
using System.Collections.Generic;
using ZallaRen;
using ZallaRen.Browse.Actions;
using ZallaRen.Settings2;
using ZallaRen.Unity;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Modules.SearchFiltering.ViewModel;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Belnetor.MainApp.Activities;
using Belnetor.MainApp.Modules.SearchActivity.Actions;
using Belnetor.MainApp.Modules.SearchActivity.View;
using Belnetor.MainApp.Modules.SearchActivity.ViewModels;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;
using Unity;
using Unity.Lifetime;

namespace Belnetor.MainApp.Modules.SearchActivity
{
	/// <summary>
	/// Prism loads this module only after the module named EntityBrowserModule.
	/// </summary>
	[ModuleDependency("EntityBrowserModule")]
	public sealed class SearchActivityModule : IModule
	{
		private readonly IRegionManager m_regionManager;
		private readonly IActivityManager m_activityManager;
		private readonly ISettingsRepository m_settingsRepository;
		private readonly IUnityContainer m_container;
		private readonly IUnityContainer m_rootContainer;



		public SearchActivityModule
		(
			IUnityContainer container,
			IRegionManager regionManager, IActivityManager activityManager, ISettingsRepository settingsRepository)
		{
			m_regionManager = regionManager;
			m_activityManager = activityManager;
			m_settingsRepository = settingsRepository;
			m_rootContainer = container;

			// Registrations made on the child stay local to this module. The IResolver adapter
			// gets a container-controlled lifetime, so there is one instance per child container.
			m_container = container.CreateChildContainer();
			m_container.RegisterType<IResolver, UnityContainerAdapter>(new ContainerControlledLifetimeManager());
		}

		public void RegisterTypes(IContainerRegistry containerRegistry)
		{
			// A container-controlled lifetime makes this view model a singleton within the child,
			// so OnInitialized and any later resolve share it.
			m_container.RegisterType<MultipleSearchActivityViewModel>(new ContainerControlledLifetimeManager());
			m_container.RegisterType<IMultipleSearchActivityView, MultipleSearchActivityView>();

			m_container.RegisterType<IView<MainMenuViewModel>, GenericView<MainMenuViewModel>>();
			m_container.RegisterType<IView<ToolBarViewModel>, GenericView<ToolBarViewModel>>();

            // The search activity offers no actions of its own (Browse's source makes its commands
            // from Browse's documents and Excel files, which this container has not).
            m_container.RegisterType<IActionSource, NullActionSource>();
			
            // Activity is registered as a singleton, and the IActivity mapping resolves to that
            // same registration. The instance that receives Initialize is therefore the one that
            // IActivity consumers get.
            m_container.RegisterSingleton<Activity>();
			m_container.RegisterType<IActivity, Activity>();

			//mri action
			m_container.RegisterType<IMriAction, SearchMriAction>("search");

			// The code-sample dialog's window position is stored in the registry, with a default
			// size of 800 wide by 600 high.
			m_settingsRepository.RegisterRegistrySetting<IWindowPositionConfiguration, WindowPositionConfiguration>
			(
				"SearchCodeSampleViewModel", true,
				RegistryHelper.FormatApplicationStateRegistryKey("MainApp", @"AnalyticsActivity\SearchCodeSampleDialog"),
				new Dictionary<string, object>
				{
					["Height"] = 600d,
					["Width"] = 800d
				}
			);
			m_rootContainer.RegisterType<IDialogView<SearchCodeSampleViewModel>, SearchCodeSampleDialog>();
			m_rootContainer.RegisterType<GenericSearchActivityViewModel, MainAppSearchActivityViewModel>();
			// The search view state is kept in the registry and shared by every search view.
			m_rootContainer.RegisterRegistrySettings<ZallaRen.WpfClient.Modules.SearchFiltering.ISearchActivityViewState, Belnetor.MainApp.Documents.SearchActivityViewState>(new ContainerControlledLifetimeManager(), true, RegistryHelper.FormatApplicationStateRegistryKey("MainApp", "SearchActivity"));
		}

		public void OnInitialized(IContainerProvider containerProvider)
		{
			// The generic search view model is resolved with the FilterGroups default filter and
			// passed in to build the multiple-search view model.
			var viewModel = m_container.Resolve<MultipleSearchActivityViewModel>(m_container.Resolve<GenericSearchActivityViewModel>(DefaultFilterOption.FilterGroups));
			m_activityManager.RegisterActivity(viewModel);

			m_container.Resolve<Activity>().Initialize(viewModel);

			//create view scope
			var activityRegion = m_regionManager.Regions["ActivityRegion"];

			// The view is added under the activity's name. The third argument, true, asks Prism
			// for a region manager scoped to that view, which Add returns.
			var viewScopedRegionManager = activityRegion.Add(viewModel.View, viewModel.Activity.Name, true);

			// Registering the scoped manager means later resolves in the child get the view's own
			// region manager.
			m_container.RegisterInstance(viewScopedRegionManager);
		}
	}
}
