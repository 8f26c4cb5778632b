/*
 * Prism module that registers the uploader's types in the Unity container. All work happens in
 * RegisterTypes, and OnInitialized is empty. It binds the dialog's persisted state and its window
 * position to registry-backed settings keyed by the client application name and the view name. It
 * registers the dialog view and the controller, whose series provider comes from a named
 * registration. The converters and interpreters are registered as single shared instances.
 */
using System.Collections.Generic;
using Belnetor.EViews.Infrastructure;
using Belnetor.EViews.Modules.SeriesUploader.View;
using Belnetor.EViews.Modules.SeriesUploader.ViewModel;
using ZallaRen;
using ZallaRen.DataSeries;
using ZallaRen.Settings2;
using ZallaRen.Unity;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Utilities;
using Prism.Ioc;
using Prism.Modularity;
using Unity;
using Unity.Injection;
using Unity.Lifetime;

namespace Belnetor.EViews.Modules.SeriesUploader
{
    public sealed class SeriesUploaderModule : IModule
    {
        private readonly IUnityContainer m_container;
        private readonly IApplicationInformation m_applicationInformation;
        private readonly ISettingsRepository m_settingsRepository;

        public SeriesUploaderModule(
            IUnityContainer container,
            IApplicationInformation applicationInformation,
            ISettingsRepository settingsRepository)
        {
            m_container = container;
            m_applicationInformation = applicationInformation;
            m_settingsRepository = settingsRepository;
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // ContainerControlledLifetimeManager gives every resolver one shared state object, so
            // the last selected location set in one dialog is seen by the next.
            m_container.RegisterRegistrySettings<IAdditionalDataRequiredState, AdditionalDataRequiredState>(
                new ContainerControlledLifetimeManager(),
                true,
                RegistryHelper.FormatApplicationStateRegistryKey(m_applicationInformation.ClientApplicationName, nameof(AdditionalDataRequiredView))
            );

            // Window position is stored under the view model's name. When nothing is stored yet,
            // the defaults open the dialog 420 high by 410 wide.
            m_settingsRepository.RegisterRegistrySetting<IWindowPositionConfiguration, WindowPositionConfiguration>(
                nameof(AdditionalDataRequiredViewModel), true,
                RegistryHelper.FormatApplicationStateRegistryKey(m_applicationInformation.ClientApplicationName, nameof(AdditionalDataRequiredView)),
                defaultSettings: new Dictionary<string, dynamic> { { "Height", 420.0 }, { "Width", 410.0 } }
            );
            // No lifetime manager is given, so Unity creates a new view on each resolve, matching
            // the fresh view model built per upload.
            m_container.RegisterType<IAdditionalDataRequiredView, AdditionalDataRequiredView>();

            // Supplies the controller's ISeriesProvider argument from the registration named
            // "CentralDatabaseSeriesProvider" rather than the default one.
            m_container.RegisterType<ISeriesUploaderController, SeriesUploaderController>(
                new PartialInjectionConstructor(new ResolvedParameter<ISeriesProvider>("CentralDatabaseSeriesProvider"))
            );


            // These helpers hold no per-upload data here and are shared as one instance each for
            // the container's lifetime.
            m_container.RegisterType<IEViewsSeriesDataToSeriesConverter, EViewsSeriesDataToSeriesConverter>(new ContainerControlledLifetimeManager());
            m_container.RegisterType<IEViewsAttributeResolver, EViewsAttributeResolver>(new ContainerControlledLifetimeManager());
            m_container.RegisterType<IEViewsValueConverter, EViewsValueConverter>(new ContainerControlledLifetimeManager());
            m_container.RegisterType<IEViewsRegionInterpreter, EViewsRegionInterpreter>(new ContainerControlledLifetimeManager());
            m_container.RegisterType<ICentralDatabaseLocationInterpreter, CentralDatabaseLocationInterpreter>(new ContainerControlledLifetimeManager());
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
        }
    }
}
