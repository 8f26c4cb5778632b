/*
 * Registers the publish dialog's view, both publish controllers, the formatter and the
 * communicator in the container this module receives. It also registers a stored window-position
 * setting for the publish dialog. The communicator is kept as one instance per container, while
 * the other types are created new on each resolve. OnInitialized does nothing.
 */
using System.Collections.Generic;
using ZallaRen;
using ZallaRen.PublishDocument;
using ZallaRen.Settings2;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Utilities;
using Belnetor.MainApp.Modules.PublishWebActivity.ViewModels;
using Belnetor.MainApp.Modules.PublishWebActivity.Views;
using Prism.Ioc;
using Prism.Modularity;
using Unity;
using Unity.Lifetime;

namespace Belnetor.MainApp.Modules.PublishWebActivity
{
	public sealed class PublishWebModule : IModule
	{
		private readonly IApplicationInformation m_applicationInformation;
		private readonly ISettingsRepository m_settingsRepository;
		private readonly IUnityContainer m_container;

		public PublishWebModule(IUnityContainer container, IApplicationInformation applicationInformation,
			ISettingsRepository settingsRepository)
		{
			m_container = container;
			m_applicationInformation = applicationInformation;
			m_settingsRepository = settingsRepository;
		}

		public void RegisterTypes(IContainerRegistry containerRegistry)
		{
			m_container.RegisterType<IDialogView<PublishDocumentViewModel>, PublishDocumentView>();
			
			m_container.RegisterType<IPublishDocumentController, PublishDocumentController>();
			m_container.RegisterType<IPublishDocumentFormatter, PublishDocumentFormatter>();
			m_container.RegisterType<IPublishDocumentCommunicator, PublishDocumentCommunicator>(new ContainerControlledLifetimeManager());

			// The same controller class is registered under six chart names, so callers resolve it
			// by chart type; any other name has no named registration here.
			m_container.RegisterType<IDirectPublishDocumentController, DirectPublishDocumentController>("TimeChart");
			m_container.RegisterType<IDirectPublishDocumentController, DirectPublishDocumentController>("ScatterChart");
			m_container.RegisterType<IDirectPublishDocumentController, DirectPublishDocumentController>("CategoryChart");
			m_container.RegisterType<IDirectPublishDocumentController, DirectPublishDocumentController>("OrdinalScatterChart");
			m_container.RegisterType<IDirectPublishDocumentController, DirectPublishDocumentController>("OrdinalBarChart");
			m_container.RegisterType<IDirectPublishDocumentController, DirectPublishDocumentController>("OrdinalPieChart");

			// These are the default dialog dimensions passed with the setting: width 600 and
			// height 420.
			var windowLocation = new Dictionary<string, object>
			{
				{ "Height", 420d },
				{ "Width", 600d }
			};

			// The setting is named after the view model type, "PublishDocumentViewModel", and its
			// registry key is built from the client application name and "PublishDocumentView".
			m_settingsRepository.RegisterRegistrySetting<IWindowPositionConfiguration, WindowPositionConfiguration>(
				typeof(PublishDocumentViewModel).Name, true,
				RegistryHelper.FormatApplicationStateRegistryKey(
					m_applicationInformation.ClientApplicationName, "PublishDocumentView"),
				windowLocation);
		}

		public void OnInitialized(IContainerProvider containerProvider)
		{
		}
	}
}
