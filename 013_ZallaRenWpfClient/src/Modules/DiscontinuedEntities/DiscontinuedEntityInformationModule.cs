using Prism.Ioc;
using Prism.Modularity;
using ZallaRen.WpfClient.Modules.DiscontinuedEntities.ViewModels;
using ZallaRen.WpfClient.Modules.DiscontinuedEntities.Views;

namespace ZallaRen.WpfClient.Modules.DiscontinuedEntities
{
	/// <summary>
	/// The module that the Excel add-in's catalog names as DiscontinuedEntityInformationModule: the
	/// discontinued series dialog and its controller.
	/// </summary>
	public sealed class DiscontinuedEntityInformationModule : IModule
	{
		public void RegisterTypes(IContainerRegistry containerRegistry)
		{
			containerRegistry.Register<IDialogView<DiscontinuedEntityInformationViewModel>, DiscontinuedEntityInformationView>();
			containerRegistry.Register<IDiscontinuedEntityInformationController, DiscontinuedEntityInformationController>();
		}

		public void OnInitialized(IContainerProvider containerProvider)
		{
		}
	}
}
