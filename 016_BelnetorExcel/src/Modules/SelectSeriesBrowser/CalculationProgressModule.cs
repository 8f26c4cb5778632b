using ZallaRen.Settings2;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Utilities;
using Prism.Modularity;
using Unity;
using Unity.Lifetime;

namespace Belnetor.Excel.Modules.SelectSeriesBrowser
{
    /// <summary>
    /// The CalculaitonProgressModule is resposible for registration of all the types needed for the
    /// feature.
    /// </summary>
    public sealed class CalculationProgressModule : IModule
    {
        private readonly IUnityContainer m_container;

        /// <summary>
        /// Creates a new instance of the <see cref="CalculationProgressModule"/> class.
        /// </summary>
        /// <param name="container"><see cref="IUnityContainer"/> which can be used to register types.</param>
        public CalculationProgressModule(IUnityContainer container)
        {
            m_container = container;
        }

        /// <summary>
        /// Registers the types used by the feature.
        /// </summary>
        public void RegisterTypes(Prism.Ioc.IContainerRegistry containerRegistry)
        {
            var container = m_container;
            // The controller is a single shared instance, so its stored view model field is
            // overwritten by each ShowDialog call.
            container.RegisterType<ICalculationProgressController, CalculationProgressController>(new ContainerControlledLifetimeManager());
            // Each resolve creates a new dialog window, because a WPF window cannot be reopened
            // once it has been closed.
            container.RegisterType<ICalculationProgressView, CalculationProgressDialog>();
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
