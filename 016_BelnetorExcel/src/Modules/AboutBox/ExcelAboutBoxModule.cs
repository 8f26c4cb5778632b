/*
 * Prism module that maps the about box view and controller interfaces to their Excel versions. It
 * declares a dependency so SoftwareUpdatesModule loads first, and does nothing on initialization.
 */
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Infrastructure;
using Prism.Ioc;
using Prism.Modularity;
using Unity;

namespace Belnetor.Excel.Modules.AboutBox
{
    [ModuleDependency("SoftwareUpdatesModule")]
    public sealed class ExcelAboutBoxModule : IModule
    {

        private readonly IUnityContainer m_container;

        public ExcelAboutBoxModule(IUnityContainer container)
        {
            m_container = container;
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Registers with the injected Unity container rather than the containerRegistry
            // parameter.
            m_container.RegisterType<IAboutBoxView, ExcelAboutBoxView>();
            m_container.RegisterType<IAboutBoxController, ExcelAboutBoxController>();
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
        }

    }
}
