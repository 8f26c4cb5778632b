/*
 * Registers the types a template binder document resolves in the container passed to
 * DoRegistration, on top of the base factory's registrations. These cover the manuscript view
 * model, the document view and its view model, and the binder's view model, data model, properties
 * and document managers. Types given a ContainerControlledLifetimeManager resolve to one shared
 * instance within that container, so the document manager and the binder view models get the same
 * BinderViewProperties and data model.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Binder;
using ZallaRen.Unity;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.ViewModels;
using Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;
using Belnetor.MainApp.Modules.AnalyticsActivity.Views;
using Unity;
using Unity.Lifetime;
using ManuscriptDocumentFactory = ZallaRen.WpfClient.Documents.ManuscriptDocumentFactory<Belnetor.MainApp.Modules.AnalyticsActivity.TemplateBinderDocument>;


namespace Belnetor.MainApp.Modules.AnalyticsActivity
{
    public sealed class TemplateBinderDocumentFactory : ManuscriptDocumentFactory
    {
        public TemplateBinderDocumentFactory(IUnityContainer container)
            : base(container)
        {

        }
        
        protected override void DoRegistration(IUnityContainer documentContainer)
        {
            // Base registrations run first, so in Unity any later registration below of the same
            // type and name replaces the base mapping.
            base.DoRegistration(documentContainer);

            documentContainer.RegisterType<ManuscriptViewModel>(
                new ContainerControlledLifetimeManager(),
                new PartialInjectionConstructor(false));

            documentContainer.RegisterType<IManuscriptViewModel, ManuscriptViewModel>();

            
            documentContainer.RegisterType<IView<TemplateBinderDocumentViewModel>, TemplateBinderDocumentView>();

            // The name "TemplateBinderDocument" lets a named resolve pick this view model among
            // other IDocumentViewModel registrations.
            documentContainer.RegisterType<IDocumentViewModel, TemplateBinderDocumentViewModel>("TemplateBinderDocument");

            documentContainer.RegisterType<ZallaRen.WpfClient.Modules.Binder.ViewModels.BinderViewModel>(new ContainerControlledLifetimeManager());
            documentContainer.RegisterType<ZallaRen.WpfClient.Modules.Binder.ViewModels.BinderViewModel>(new ContainerControlledLifetimeManager());

            documentContainer.RegisterType<BinderDataModel>(new ContainerControlledLifetimeManager());
            documentContainer.RegisterType<ZallaRen.WpfClient.Modules.Binder.ViewModels.BinderViewProperties>(new ContainerControlledLifetimeManager());
            

            documentContainer.RegisterType<ZallaRen.WpfClient.Modules.Binder.ViewModels.BinderDocumentManager>(new ContainerControlledLifetimeManager());

            // TemplateBinderDocumentManager takes the document and BinderViewProperties, so it
            // receives the container's single properties instance registered above.
            documentContainer.RegisterType<ZallaRen.WpfClient.Modules.Binder.ViewModels.IBinderDocumentManager, TemplateBinderDocumentManager>(new ContainerControlledLifetimeManager());


            // With no lifetime manager given, Unity builds a new RecordFactory on every resolve.
            documentContainer.RegisterType<IRecordFactory, RecordFactory>();


        }
    }
}
