/*
 * Prism module that registers the report browser's services in the Unity container. Persisted
 * state for the browser, for its embedded entity browser and for the dialog position is bound to
 * registry keys built from the client application name. The controller, dialog view, report store,
 * data manager, Excel facade and download handlers are then mapped to their implementations.
 */
using Belnetor.Excel.TableReport;
using Belnetor.Excel.Utilities;
using ZallaRen;
using ZallaRen.Settings2;
using ZallaRen.Templates;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.ViewModels;
using Prism.Ioc;
using Prism.Modularity;
using Unity;
using Unity.Injection;
using Unity.Lifetime;

namespace Belnetor.Excel.Modules.ReportBrowser
{
	public sealed class ReportBrowserModule : IModule
	{
		private readonly IUnityContainer         m_container;
		private readonly IApplicationInformation m_applicationInformation;
		private readonly ISettingsRepository     m_settingsRepository;

		public ReportBrowserModule(IUnityContainer container, IApplicationInformation applicationInformation, ISettingsRepository settingsRepository)
		{
			m_container             = container;
			m_applicationInformation = applicationInformation;
			m_settingsRepository     = settingsRepository;
		}

		public void RegisterTypes(IContainerRegistry containerRegistry)
		{
			// The key combines the client application name with the "ReportBrowser" sub-key; the
			// container-controlled lifetime gives one settings instance per container.
			m_container.RegisterRegistrySettings<IReportBrowserState, ReportBrowserSettings>(new ContainerControlledLifetimeManager(), true, ZallaRen.WpfClient.Utilities.RegistryHelper.FormatApplicationStateRegistryKey(m_applicationInformation.ClientApplicationName, "ReportBrowser"));
			// The "browse" name must match the name the controller passes when it resolves
			// IEntityBrowserState.
			m_container.RegisterRegistrySettings<ZallaRen.WpfClient.Modules.EntityBrowser.IEntityBrowserState, ZallaRen.WpfClient.Modules.EntityBrowser.EntityBrowserSettings>("browse", new ContainerControlledLifetimeManager(), true, ZallaRen.WpfClient.Utilities.RegistryHelper.FormatApplicationStateRegistryKey(m_applicationInformation.ClientApplicationName, "ReportBrowser\\Browse"));
			// The dialog's window position is stored under "ReportDialogPosition", registered by
			// the ReportBrowserViewModel type name.
			m_settingsRepository.RegisterRegistrySetting<ZallaRen.WpfClient.IWindowPositionConfiguration, ZallaRen.WpfClient.WindowPositionConfiguration>(typeof(ReportBrowserViewModel).Name, true, ZallaRen.WpfClient.Utilities.RegistryHelper.FormatApplicationStateRegistryKey(m_applicationInformation.ClientApplicationName, "ReportDialogPosition"));

			// A single controller instance is kept, so its dependencies are resolved once.
			m_container.RegisterType<IReportBrowserController, ReportBrowserController>(new ContainerControlledLifetimeManager());
			m_container.RegisterType<IReportBrowserDialogView, ReportBrowserDialog>();
			DefaultWpfDocumentRegistration.Register(m_container);
			// The container-controlled lifetime makes every resolution share one reports store and
			// one data manager.
			m_container.RegisterType<EmbeddedDataStore.Reports.IReportsStoreDefinition, EmbeddedDataStore.Reports.ReportsStoreDefinition>(new ContainerControlledLifetimeManager());
			m_container.RegisterType<IReportDataManager, ReportsViewModel>  (new ContainerControlledLifetimeManager());
			m_container.RegisterType<IEmbeddedReportDataSaver, EmbeddedReportDataSaver>();
			m_container.RegisterType<Core.Facades.IExcelApplicationFacade, Core.Facades.ExcelApplicationFacade>();
			// Downloaded Excel files are always saved and opened, and they are opened as workbooks
			// in the hosting Excel.
			m_container.RegisterType<ZallaRen.WpfClient.Modules.EntityFiles.IExcelFileActionProvider, AlwaysOpenExcelFileActionProvider>();
			m_container.RegisterType<ZallaRen.WpfClient.Infrastructure.IDownloadedExcelFileHandler, ExcelInProcessStartFileHandler>();

			m_container.RegisterType<ZallaRen.Browse.Actions.IActionSource, ReportActionSource>();
			// This named filter is always constructed with OutputType.Excel.
			m_container.RegisterType<ITemplateDefinitionFilter, OutputTemplateDefinitionFilter>("OutputTemplateDefinitionFilter", new InjectionConstructor(ZallaRen.Templates.OutputType.Excel));
		}

		/// <summary>
		/// No start-up work is needed; all setup happens in RegisterTypes.
		/// </summary>
		public void OnInitialized(IContainerProvider containerProvider)
		{
		}
	}
}
