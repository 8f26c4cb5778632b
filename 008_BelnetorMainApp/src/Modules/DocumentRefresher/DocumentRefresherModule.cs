/*
 * Prism module that registers the document-refresh controller, its dialog view and its view model
 * directly on the Unity container passed to its constructor; nothing happens on initialization.
 */
using ZallaRen.Unity;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Modules.FileStore;
using Belnetor.MainApp.Modules.DocumentRefresher.View;
using Belnetor.MainApp.Modules.DocumentRefresher.ViewModel;
using Prism.Ioc;
using Prism.Modularity;
using Unity;
using Unity.Injection;

namespace Belnetor.MainApp.Modules.DocumentRefresher
{
    public sealed class DocumentRefresherModule : IModule
    {
        private readonly IUnityContainer m_container;

        public DocumentRefresherModule(IUnityContainer container)
        {
            m_container = container;
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            m_container.RegisterType
                <IRefreshDocumentsController, RefreshDocumentsController>();
            m_container.RegisterType
                <IDialogView<RefreshDocumentsViewModel>, RefreshDocumentsView>();
            // The view model's constructor receives its IDialogView argument from the view
            // registration made just above, so both registrations are needed for the view model to
            // resolve.
            m_container.RegisterType
                <RefreshDocumentsViewModel>(new PartialInjectionConstructor(new ResolvedParameter<IDialogView<RefreshDocumentsViewModel>>()));
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
        }
    }
}
