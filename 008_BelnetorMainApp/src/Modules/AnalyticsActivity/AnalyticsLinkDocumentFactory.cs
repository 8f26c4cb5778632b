/*
 * Registers, in the document container it is given, an AnalyticsLinkDocument built with
 * isInDocument false, and maps IDocument to it.
 */
using ZallaRen.Unity;
using ZallaRen.WpfClient.Documents;
using Unity;
using Unity.Injection;
using Unity.Lifetime;

namespace Belnetor.MainApp.Modules.AnalyticsActivity;

/// <summary>
/// Makes the analytics link documents that stand alone, outside an analytics document.
/// </summary>
public sealed class AnalyticsLinkDocumentFactory : DocumentFactoryBase<AnalyticsLinkDocument>
{
	public AnalyticsLinkDocumentFactory(IUnityContainer container) : base(container)
	{
	}

	protected override void DoRegistration(IUnityContainer documentContainer)
	{
		// The container-controlled lifetime keeps one link document per container, so IDocument
		// resolves to that same instance; the injected false marks it as standing alone.
		documentContainer.RegisterType<AnalyticsLinkDocument>(new ContainerControlledLifetimeManager(), new PartialInjectionConstructor(new InjectionParameter<bool>(false)));
		documentContainer.RegisterType<IDocument, AnalyticsLinkDocument>();
	}
}
