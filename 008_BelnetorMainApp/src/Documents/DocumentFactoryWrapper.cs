/*
 * Creates analytics documents through the given factory and reports fixed strings for the document
 * type and primary activity.
 */
using ZallaRen.WpfClient.Documents;
using Belnetor.MainApp.Modules.AnalyticsActivity;

namespace Belnetor.MainApp.Documents;

public sealed class DocumentFactoryWrapper : ICalculationDocumentFactory
{
    public IFileDocument Create(IDocumentFactory factory)
    {
        return factory.Create<AnalyticsDocument>();
    }

    public string DocumentTypeName => "AnalyticsDocument";

    public string PrimaryDocumentActivity => "Analytics";
}
