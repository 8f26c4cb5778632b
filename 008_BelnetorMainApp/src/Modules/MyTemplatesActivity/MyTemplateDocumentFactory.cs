/*
 * Adds the registrations for one My Templates document on top of the ones the base factory makes.
 * Types registered with ContainerControlledLifetimeManager get one instance per document
 * container, so the binder and manuscript view models of a single document share their state.
 */
using ZallaRen.Unity;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.ViewModels;
using ZallaRen.WpfClient.Documents;
using Belnetor.MainApp.Modules.MyTemplatesActivity.ViewModels;
using Belnetor.MainApp.Modules.MyTemplatesActivity.Views;
using ZallaRen.WpfClient.Modules.Binder.ViewModels;
using Unity;
using Unity.Lifetime;
using ZallaRen.AnalyticsProperties.Binder;
using Belnetor.MainApp.Documents;

namespace Belnetor.MainApp.Modules.MyTemplatesActivity
{
    /// <summary>
    /// Manages the document factory for my templates documents.
    /// </summary>
    public class MyTemplateDocumentFactory : ManuscriptDocumentFactory<MyTemplateDocument>
    {
        public MyTemplateDocumentFactory(IUnityContainer container) : base(container) { }

        override protected void DoRegistration(IUnityContainer documentContainer)
        {
            // The base registrations run first. In Unity a later registration of the same type
            // replaces an earlier one, so the lines below win over any base registration for the
            // same type.
            base.DoRegistration(documentContainer);
            documentContainer.RegisterType<ManuscriptViewModel>(new ContainerControlledLifetimeManager(), new PartialInjectionConstructor(false));
            documentContainer.RegisterType<IView<MyTemplateDocumentViewModel>, MyTemplateDocumentView>();
            // This mapping is named, so only a resolution that asks for "MyTemplateDocument" gets
            // this view model.
            documentContainer.RegisterType<IDocumentViewModel, MyTemplateDocumentViewModel>("MyTemplateDocument");
            documentContainer.RegisterType<IBinderDocumentManager, MyTemplateBinderDocumentManager>(new ContainerControlledLifetimeManager());
            // This mapping resolves through the ManuscriptViewModel registration above, so the
            // interface yields the same per-document instance.
            documentContainer.RegisterType<IManuscriptViewModel, ManuscriptViewModel>();
            documentContainer.RegisterType<BinderViewModel>(new ContainerControlledLifetimeManager());
            documentContainer.RegisterType<BinderDataModel>(new ContainerControlledLifetimeManager());
            documentContainer.RegisterType<BinderViewProperties>(new ContainerControlledLifetimeManager());
            documentContainer.RegisterType<BinderSelectionViewModel>(new ContainerControlledLifetimeManager());
            documentContainer.RegisterType<BinderDocumentManager>(new ContainerControlledLifetimeManager());
            // The string is passed to the constructor of AnalysisTreeOperations through
            // PartialInjectionConstructor.
            documentContainer.RegisterType<AnalysisTreeOperations>(new PartialInjectionConstructor("MyTemplatesActivity"));
        }
    }
}
