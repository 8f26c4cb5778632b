using Prism.Ioc;
using Prism.Modularity;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.ProgressTracker.View;

namespace ZallaRen.WpfClient.Modules.ProgressTracker
{
	/// <summary>
	/// Registers the modal progress tracker: a new view each time, one controller.
	/// </summary>
	public class ProgressTrackerModule : IModule
	{
		public void RegisterTypes(IContainerRegistry containerRegistry)
		{
			containerRegistry.Register<IProgressTrackerView, ProgressTrackerView>();
			containerRegistry.RegisterSingleton<IProgressTrackerController, ProgressTrackerController>();
		}

		public void OnInitialized(IContainerProvider containerProvider)
		{
		}
	}
}
