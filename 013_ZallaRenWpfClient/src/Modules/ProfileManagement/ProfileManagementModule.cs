/*
 * Prism module that registers the profile management view and controller by interface, and does
 * nothing further once initialized.
 */
using ZallaRen.WpfClient.Infrastructure;
using Prism.Ioc;
using Prism.Modularity;

namespace ZallaRen.WpfClient.Modules.ProfileManagement
{
	public sealed class ProfileManagementModule : IModule
	{
		public void RegisterTypes( IContainerRegistry containerRegistry )
		{
			// Register, not RegisterSingleton, gives a new instance on every resolve.
			containerRegistry.Register<IProfileManagementView, ProfileManagementView>();
			containerRegistry.Register<IProfileManagementController, ProfileManagementController>();
		}

		public void OnInitialized( IContainerProvider containerProvider )
		{
		}
	}
}
