using System.Collections.Generic;
using ZallaRen;
using ZallaRen.Settings2;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Utilities;
using Prism.Modularity;
using Unity;
using Unity.Lifetime;

namespace Belnetor.Excel.Modules.SeriesAnalysisEditor
{
    /// <summary>
    /// The SeriesAnalysisEditorModule is resposible for registration of all the types needed for the
    /// feature.
    /// </summary>
    public sealed class SeriesAnalysisEditorModule : IModule
    {
        private readonly IUnityContainer m_container;
        private readonly IApplicationInformation m_applicationInformation;
        private readonly ISettingsRepository m_settingsRepository;
        /// <summary>
        /// Creates a new instance of the <see cref="SeriesAnalysisEditorModule"/> class.
        /// </summary>
        /// <param name="container"><see cref="IUnityContainer"/> which can be used to register types.</param>
        /// <param name="applicationInformation">ApplicationInformation.</param>
        /// <param name="settingsRepository">SettingsRepository.</param>
        public SeriesAnalysisEditorModule(IUnityContainer container, IApplicationInformation applicationInformation, ISettingsRepository settingsRepository)
        {
            m_container = container;
            m_applicationInformation = applicationInformation;
            m_settingsRepository = settingsRepository;
        }

        /// <summary>
        /// Registers the types used by the feature.
        /// </summary>
        public void RegisterTypes(Prism.Ioc.IContainerRegistry containerRegistry)
        {
            // The window position is stored as a registry setting under the view model's name, and
            // it falls back to 300 by 400 until a position has been saved, which matches the size
            // declared in the view.
            m_settingsRepository.RegisterRegistrySetting<IWindowPositionConfiguration, WindowPositionConfiguration>(
                nameof(SeriesAnalysisEditorViewModel),
                true,
                RegistryHelper.FormatApplicationStateRegistryKey(m_applicationInformation.ClientApplicationName, "SeriesAnalysisEditorPosition"),
                new Dictionary<string, object>
                {
                        { nameof(WindowPositionConfiguration.Height), 300d },
                        { nameof(WindowPositionConfiguration.Width), 400d }
                });
            var container = m_container;
            // The controller is registered as a single shared instance for the lifetime of the
            // container, so every request for it returns the same controller.
            container.RegisterType<ISeriesAnalysisEditorController, SeriesAnalysisEditorController>((ITypeLifetimeManager)new ContainerControlledLifetimeManager());
            // The view has no lifetime manager, so each resolve creates a new dialog window; a
            // closed window cannot be shown again.
            container.RegisterType<ISeriesAnalysisEditorView, SeriesAnalysisEditorView>();
        }

        /// <summary>
        /// This interface has to be implemented but is not used in this module
        /// </summary>
        /// <param name="containerProvider">is used to get instances/services from another <see cref="Prism.Modularity.IModule"/> </param>
        public void OnInitialized(Prism.Ioc.IContainerProvider containerProvider)
        {
        }
    }
}
