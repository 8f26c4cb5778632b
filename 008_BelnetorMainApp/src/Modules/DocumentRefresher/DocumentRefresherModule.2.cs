/*
 * Registers the document refresher's controller, dialog view and dialog view model in the Unity
 * container that Prism hands to the module. Registration happens in RegisterTypes; OnInitialized
 * does nothing.
 */
using ZallaRen.FileStorage;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Modules;
using ZallaRen.WpfClient.Modules.FileStore;
using Belnetor.MainApp.Modules.DocumentRefresher.ViewModel;
using Prism.Ioc;
using Prism.Modularity;
using System.Diagnostics.CodeAnalysis;
using Unity;
using Unity.Injection;
using View = Belnetor.MainApp.Modules.DocumentRefresher.View;
using ZallaRen.Unity;

namespace Belnetor.MainApp.Modules.DocumentRefresher
{
    /// <summary>
    /// Document refresher module.
    /// </summary>
    public sealed class DocumentRefresherModule : IModule
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public DocumentRefresherModule(IUnityContainer container)
        {
            // Registrations go to this Unity container rather than to the Prism registry passed
            // into RegisterTypes.
            m_container = container;
        }

        /// <inheritdoc />
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            m_container.RegisterType<IRefreshDocumentsController, RefreshDocumentsController>();
            // The view is registered against the generic dialog interface so that the view model's
            // constructor can resolve it.
            m_container.RegisterType<IDialogView<RefreshDocumentsViewModel>, View.RefreshDocumentsView>();
            // The view model is built with a partial constructor injection whose view argument is
            // resolved as the dialog view registered above.
            m_container.RegisterType<RefreshDocumentsViewModel>(new InjectionMember[] { new PartialInjectionConstructor(new ResolvedParameter<IDialogView<RefreshDocumentsViewModel>>()) });
        }

        /// <inheritdoc />
        public void OnInitialized(IContainerProvider containerProvider)
        { }

        /// <summary>
        /// Set once in the constructor and used only by RegisterTypes.
        /// </summary>
        private readonly IUnityContainer m_container;
    }
}
