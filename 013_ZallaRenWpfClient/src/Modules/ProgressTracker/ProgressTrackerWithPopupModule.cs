using Prism.Ioc;
using Prism.Modularity;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.ProgressTracker.View;

namespace ZallaRen.WpfClient.Modules.ProgressTracker
{
	/// <summary>
	/// The progress tracker module that the add-ins name in place of <see cref="ProgressTrackerModule"/>:
	/// the same view and controller.
	/// </summary>
	public sealed class ProgressTrackerWithPopupModule : IModule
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
