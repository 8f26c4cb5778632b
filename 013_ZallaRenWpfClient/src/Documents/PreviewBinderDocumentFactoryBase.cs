using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Binder;
using ZallaRen.WpfClient.Modules.Binder.ViewModels;
using Unity;
using Unity.Lifetime;

namespace ZallaRen.WpfClient.Documents
{
	/// <summary>
	/// Creates preview binder documents, each in its own container with one binder data model,
	/// view model, view properties, selection and document manager.
	/// </summary>
	public abstract class PreviewBinderDocumentFactoryBase : DocumentFactoryBase<PreviewBinderDocument>
	{
		protected PreviewBinderDocumentFactoryBase(IUnityContainer container) : base(container)
		{
		}

		protected override void DoRegistration(IUnityContainer documentContainer)
		{
			base.DoRegistration(documentContainer);
			documentContainer.RegisterInstance<IPerDocumentResolver>(new PerDocumentUnityContainerAdapter(documentContainer));
			documentContainer.RegisterType<IRecordFactory, RecordFactory>();
			documentContainer.RegisterType<RecordFactory>(new ContainerControlledLifetimeManager());
			documentContainer.RegisterType<IUndoManager, UndoManager>(new ContainerControlledLifetimeManager());
			documentContainer.RegisterType<BinderDataModel>(new ContainerControlledLifetimeManager());
			documentContainer.RegisterType<BinderViewModel>(new ContainerControlledLifetimeManager());
			documentContainer.RegisterType<BinderViewProperties>(new ContainerControlledLifetimeManager());
			documentContainer.RegisterType<BinderSelectionViewModel>(new ContainerControlledLifetimeManager());
			documentContainer.RegisterType<BinderDocumentManager>(new ContainerControlledLifetimeManager());
			documentContainer.RegisterType<IBinderDocumentManager, BinderDocumentManager>();
			documentContainer.RegisterType<PreviewBinderDocumentViewModel>(new ContainerControlledLifetimeManager());
			documentContainer.RegisterType<IDocumentViewModel, PreviewBinderDocumentViewModel>(PreviewBinderDocument.DocumentTypeName);
		}
	}
}
