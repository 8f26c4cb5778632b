/*
 * Sets up the container for preview binder documents. After the base registrations, the view
 * interface for PreviewBinderDocumentViewModel is mapped to PreviewBinderDocumentView, so
 * resolving that view yields this WPF view.
 */
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Documents;
using Belnetor.MainApp.Modules.AnalyticsActivity.Views;
using Unity;

namespace Belnetor.MainApp.Modules.AnalyticsActivity;

public sealed class PreviewBinderDocumentFactory : PreviewBinderDocumentFactoryBase
{
	public PreviewBinderDocumentFactory(IUnityContainer container) : base(container)
	{
	}

	protected override void DoRegistration(IUnityContainer documentContainer)
	{
		base.DoRegistration(documentContainer);

		documentContainer.RegisterType<IView<PreviewBinderDocumentViewModel>, PreviewBinderDocumentView>();
	}
}
