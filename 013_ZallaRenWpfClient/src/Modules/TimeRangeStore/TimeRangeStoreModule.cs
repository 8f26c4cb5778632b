/*
 * Registers the time range services straight on the Unity container injected into the module, not
 * through the Prism registry it is handed. The controller, the dialog view models, the dialog view
 * and the stored view state are then all resolved from that same container.
 */
using Prism.Ioc;
using Prism.Modularity;
using Unity;
using Unity.Lifetime;
using ZallaRen.Analytics.TimeRange;
using ZallaRen.Settings2;
using ZallaRen.Unity;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.Modules.TimeRangeStore.ViewModel;
using ZallaRen.WpfClient.Modules.TimeRangeStore.Views;

namespace ZallaRen.WpfClient.Modules.TimeRangeStore
{
	/// <summary>
	/// Registers the load and save dialogs of time ranges, their stored state and the repository.
	/// </summary>
	public sealed class TimeRangeStoreModule : IModule
	{
		private readonly IUnityContainer m_container;

		public TimeRangeStoreModule(IUnityContainer container)
		{
			m_container = container;
		}

		public void RegisterTypes(IContainerRegistry containerRegistry)
		{
			// The repository and the controller are kept once per container. The dialog view has
			// no lifetime manager, so each resolve builds a new view.
			m_container.RegisterType<ITimeRangeRepository, TimeRangeRepository>(new ContainerControlledLifetimeManager());
			m_container.RegisterType<ITimeRangeController, TimeRangeController>(new ContainerControlledLifetimeManager());
			m_container.RegisterType<IDialogView<TimeRangeViewModelBase>, TimeRangeView>();
			// The stored dialog state is also kept once per container, under the application-state
			// registry key built from "Common" and "TimeRangeStore".
			m_container.RegisterRegistrySettings<ITimeRangeViewState, TimeRangeViewState>(
				new ContainerControlledLifetimeManager(), false,
				RegistryHelper.FormatApplicationStateRegistryKey("Common", "TimeRangeStore"));
		}

		public void OnInitialized(IContainerProvider containerProvider)
		{
		}
	}
}
