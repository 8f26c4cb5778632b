namespace Belnetor.Excel.Modules.Document
{
    using ZallaRen;
    using ZallaRen.Settings2;
    using ZallaRen.WpfClient;
    using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;
    using ZallaRen.WpfClient.Utilities;
    using Belnetor.Excel.EmbeddedDataStore.Document;
    using Belnetor.Excel.Modules.Document.View;
    using Belnetor.Excel.Modules.Document.ViewModel;
    using Prism.Ioc;
    using Prism.Modularity;
    using Unity;
    using Unity.Lifetime;

    /// <summary>
    /// Platform module for Document dialogs.
    /// </summary>
    public sealed class DocumentModule : IModule
    {
        /// <summary>
        /// The unity container.
        /// </summary>
        private readonly IUnityContainer m_container;

        /// <summary>
        /// The application information.
        /// </summary>
        private readonly IApplicationInformation m_applicationInformation;

        /// <summary>
        /// The SettingsRepository.
        /// </summary>
        private readonly ISettingsRepository m_settingsRepository;

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentModule"/> class.
        /// </summary>
        /// <param name="container">The unity container.</param>
        /// <param name="applicationInformation">The application information.</param>
        /// <param name="settingsRepository">The SettingsRepo.</param>
        public DocumentModule(IUnityContainer container, IApplicationInformation applicationInformation, ISettingsRepository settingsRepository)
        {
            m_container = container;
            m_applicationInformation = applicationInformation;
            m_settingsRepository = settingsRepository;
        }

        /// <summary>
        /// Method to register module types.
        /// </summary>
        /// <param name="containerRegistry">The container registry.</param>
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Registrations go directly into the Unity container, not through containerRegistry,
            // which is unused.
            m_container.RegisterType<IImportDocumentController, ImportDocumentController>();
            // A single loader is shared for the lifetime of the container; the other registrations
            // give a new instance on every resolve.
            m_container.RegisterType<IManuscriptDataLoader, ManuscriptDataLoader>(new ContainerControlledLifetimeManager());
            m_container.RegisterType<IManuscriptDataChannelLocator, ManuscriptDataChannelLocator>();

            m_container.RegisterType<ISelectDocumentChannelsView, SelectDocumentChannelsView>();
            // The window position of the channel selection dialog is persisted under its view
            // model's type name in a per-application state key, so renaming that class loses
            // stored positions.
            m_settingsRepository.RegisterRegistrySetting<IWindowPositionConfiguration, WindowPositionConfiguration>(
                typeof(SelectDocumentChannelsViewModel).Name,
                true,
                RegistryHelper.FormatApplicationStateRegistryKey(m_applicationInformation.ClientApplicationName, "SelectDocumentChannelsPosition"));

            // Each resolve of the definition creates a fresh data store.
            m_container.RegisterType<IDocumentDataStoreDefinition, DocumentDataStore>();
            m_container.RegisterType<IDialogView<EditingEmbeddedDialogViewModel>, EditingEmbeddedDialogView>();
        }

        /// <summary>
        /// Called when the module is initialized.
        /// </summary>
        public void OnInitialized(IContainerProvider containerProvider)
        {
        }
    }
}
