using Prism.Ioc;
using Prism.Modularity;

namespace ZallaRen.WpfClient.Modules.DiscontinuedEntities
{
	/// <summary>
	/// The module that the Excel add-in's catalog names as DiscontinuedEntityInformationModule.
	/// No file holds a controller for IDiscontinuedEntityInformationController with settings, nor its
	/// dialog view model and view, so nothing is registered yet.
	/// </summary>
	public sealed class DiscontinuedEntityInformationModule : IModule
	{
		public void RegisterTypes(IContainerRegistry containerRegistry)
		{
		}

		public void OnInitialized(IContainerProvider containerProvider)
		{
		}
	}
}
