using ZallaRen.WpfClient.Modules.Binder;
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
			BinderWindowController.RegisterBinderTypes(documentContainer);
			documentContainer.RegisterType<PreviewBinderDocumentViewModel>(new ContainerControlledLifetimeManager());
			documentContainer.RegisterType<IDocumentViewModel, PreviewBinderDocumentViewModel>(PreviewBinderDocument.DocumentTypeName);
		}
	}
}
