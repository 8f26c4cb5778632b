/*
 * Builds document models with a small container and checks how a template is saved and reopened.
 * The first test makes a series-list template and adds a sample expression. SaveAsTemplate leaves
 * that expression out of the XML while the live model still reports it, and the reopened model
 * reports none until it is added again. The second test writes a saved document with a hand-built
 * template section. Its first step creates a channel with a series expression and its second names
 * that channel's title; adding an entity to the reopened document must then yield one channel
 * carrying both values.
 */
using System.Xml.Linq;
using Belnetor.ComApi;
using Unity;
using Xunit;
using ZallaRen;
using ZallaRen.AccountSettings;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.SeriesList;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.ContainerUtilities;
using ZallaRen.AnalyticsProperties.Services;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.DataSeries;
using ZallaRen.Logging;
using ZallaRen.UsageStatistics;

namespace Belnetor.Tests.Templates;

/// <summary>
/// A template of the My templates activity: made new as the activity makes it (a series list with
/// the document list "template_list" and a sample expression), stored as the template document
/// embeds it in its binder, and opened again with the sample expression added.
/// </summary>
public sealed class TemplateDocumentTests
{
    /// <summary>
    /// xUnit makes a new instance per test, so each test gets its own container and registrations.
    /// </summary>
    private readonly UnityContainer m_container = new();

    public TemplateDocumentTests()
    {
        // Registered under "SeriesList" so that DataModel.CreateNewAnalysis("SeriesList") in the
        // tests can resolve it.
        m_container.RegisterType<IAnalysisInformation, SeriesListAnalysisInformation>("SeriesList");
        m_container.RegisterInstance<IApplicationInformation>(new ApplicationInformationBase("Belnetor", "belnetor", "help"));
        m_container.RegisterType<IAccountRoleSource, AllTrueAccountRoleSource>();
        m_container.RegisterType<IDocumentStringStore, DocumentStringStore>();
    }

    [Fact]
    public void ATemplateIsStoredWithItsListButWithoutTheSampleExpressionAndOpensWithIt()
    {
        var template = Model();
        template.AddRootAnalysis(DataModel.CreateNewAnalysis("SeriesList"));
        template.CreateDocumentList("template_list");
        template.AddExpressionsToTemplate(["usgdp"], AddOption.Append);
        Assert.True(template.IsValidTemplate());

        XElement stored = template.SaveAsTemplate();

        Assert.DoesNotContain("usgdp", stored.ToString());
        Assert.Equal(["usgdp"], template.GetTemplateIdentifiers());

        var opened = Model();
        // The load data comes from the container, which supplies its dependencies, and it must
        // load the XML before the model loads from it.
        var loadData = m_container.Resolve<ManuscriptDataModel.ManuscriptLoadData>();
        loadData.LoadFromXml(stored);
        opened.LoadFromData(loadData);
        Assert.True(opened.IsValidTemplate());
        Assert.Empty(opened.GetTemplateIdentifiers());

        opened.AddExpressionsToTemplate(["usgdp"], AddOption.Append);
        Assert.Equal(["usgdp"], opened.GetTemplateIdentifiers());
    }

    [Fact]
    public void AChannelThatATemplateMakesKeepsItsSettingsWhenALaterStepOfTheTemplateNamesIt()
    {
        var document = Model();
        var list = DataModel.CreateNewAnalysis("SeriesList");
        document.AddRootAnalysis(list);
        // The document element is created first and filled by SaveToXml; the template section is
        // then added beside what was saved.
        var stored = new XElement(ManuscriptDataModel.DocumentXmlNamespace + "CalculiDocument");
        document.SaveToXml(stored);
        XNamespace at = ManuscriptTemplate.AnalysisTemplateXmlNamespace, definition = "http://schemas.garderen.eu/2009/templatedefinition";
        // Each step targets the property set "series" with an action and one string value typed as
        // xs:string.
        XElement Step(string action, string name, string value) => new(at + "Properties", new XAttribute(at + "Name", "series"), new XAttribute(at + "Action", action),
            new XElement(at + "ValueProperty", new XAttribute(at + "Name", name), new XElement(at + "Value",
                new XAttribute(XNamespace.Xmlns + "xs", XElementExtensions.SchemaXmlNamespace), new XAttribute(XElementExtensions.SchemaInstanceXmlNamespace + "type", "xs:string"), value)));
        stored.Add(
            new XElement(ManuscriptDataModel.DocumentXmlNamespace + "Templates", new XElement(at + "Template", new XElement(at + "Analysis", new XAttribute(at + "Id", list.Id),
                Step("NewChannel", "SeriesExpression", "usgdp"), Step("NamedChannel", "Title", "GDP")))),
            new XElement(definition + "TemplateDefinition", new XElement(definition + "Parameter",
                new XElement(definition + "Name", "Series"), new XElement(definition + "Description", "A series"), new XElement(definition + "Multiple", false))));
        var opened = Model();
        var loadData = m_container.Resolve<ManuscriptDataModel.ManuscriptLoadData>();
        loadData.LoadFromXml(stored);
        opened.LoadFromData(loadData);

        opened.AddTemplateEntity("usgdp");

        // Single shows that the naming step set its title on the channel made by the first step
        // instead of adding a second channel.
        var channel = opened.GetAnalysisProperties(list.Id).Channels.Single();
        Assert.Equal(("usgdp", "GDP"), (channel.GetProperty<string>("SeriesExpression", opened.Converter), channel.GetProperty<string>("Title", opened.Converter)));
    }

    private ManuscriptDataModel Model()
    {
        var converter = new Converter(NullLogger.Instance);
        // The same foreground is given to the calculation controller and to the model.
        var foreground = new SynchronizedForeground();
        var resolver = new PerDocumentUnityContainerAdapter(m_container);
        return new ManuscriptDataModel(
            new CalculationController(new ErrorSink(), NullLogger.Instance, new StatusMessageManager(), foreground, new NullUsageCounter()),
            resolver, converter, NullLogger.Instance, new DocumentUpgrade(resolver, converter), () => new DocumentStringStore(), null!, null!, foreground);
    }
}
