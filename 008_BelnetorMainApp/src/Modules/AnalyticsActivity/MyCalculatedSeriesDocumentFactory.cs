/*
 * Builds the container for this analytics document type: the base registrations run first, then
 * the MyCalculatedSeries analysis is registered into the same document container.
 */
using ZallaRen.Analytics.Analyses;
using Unity;

namespace Belnetor.MainApp.Modules.AnalyticsActivity;

public sealed class MyCalculatedSeriesDocumentFactory : AnalyticsDocumentFactory
{
	public MyCalculatedSeriesDocumentFactory(IUnityContainer container) : base(container)
	{
	}

	protected override void DoRegistration(IUnityContainer documentContainer)
	{
		base.DoRegistration(documentContainer);

		DefaultAnalysisRegistration.RegisterMyCalculatedSeries(documentContainer);
	}
}
