/*
 * Loads the server's template inventory, action groups and Excel entity file definitions through
 * one file loader. That loader deserializes documents with services from a Unity container that
 * the constructor fills, so those registrations must be in place before a test downloads a
 * template. Tests look templates up by name together with series names, open the line chart
 * template as a manuscript model with a series applied, and check that the Excel overview turns a
 * failing action-group download into a warning.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Belnetor.ComApi;
using Belnetor.Excel.Modules.Overview;
using Belnetor.Tests.MainApp;
using Unity;
using ZallaRen;
using ZallaRen.AccountSettings;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.ContainerUtilities;
using ZallaRen.Browse.Actions;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Cache;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Entity;
using ZallaRen.Common.Entities;
using ZallaRen.DataSeries;
using ZallaRen.ExcelEntityFiles;
using ZallaRen.Logging;
using ZallaRen.Templates;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities;
using Xunit;

namespace Belnetor.Tests.Communication;

// The templates of the server's inventory, as the browse activity looks them up by name with the
// selected series.
public sealed class TemplateTests : IClassFixture<DataServerFixture>
{
    private readonly TemplateReferenceCollectionSource m_source;

    private readonly ActionGroupsSource m_groups;

    private readonly ExcelEntityFileDefinitionCollectionSource m_entityFiles;

    private readonly UnityContainer m_container = new();

    private readonly FileLoader m_files;

    public TemplateTests(DataServerFixture server)
    {
        var connector = DataServerFixture.CreateConnector(server.Configuration());
        // The cache reads its policies from the server through the same connector and uses the
        // real clock.
        var cache = new DataCache(new CachePolicyManager(connector, NullLogger.Instance), new Clock());
        // The documents that a template file holds are made by the container, as the programs' is.
        DefaultAnalysisRegistration.Register(m_container);
        m_container.RegisterInstance<IApplicationInformation>(new ApplicationInformationBase("Belnetor", "belnetor", "help"));
        m_container.RegisterType<IAccountRoleSource, AllTrueAccountRoleSource>();
        m_container.RegisterType<IDocumentStringStore, DocumentStringStore>();
        // The action groups, entity file definitions and template inventory below all read through
        // this one loader and its cache.
        var files = m_files = new FileLoader(new DownloadAndDeserialize(connector, cache, new PerDocumentUnityContainerAdapter(m_container), NullLogger.Instance), connector, cache);
        var entities = new EntityCatalog(new EntityLoader(connector, cache, new Clock(), new ZallaRen.AnalyticsProperties.Services.ErrorSink(), NullLogger.Instance, null));
        m_groups = new ActionGroupsSource(new ActionGroupsLoader(files));
        m_entityFiles = new ExcelEntityFileDefinitionCollectionSource(files);
        m_source = new TemplateReferenceCollectionSource(new TemplateInventoryLoader("client/templates/templateinventory.xml", files), entities);
    }

    [Fact]
    public async Task A_template_comes_by_name_with_the_entities_that_it_applies_to()
    {
        // Name lookup ignores case: this call asks for line chart, the next test for Line chart,
        // and both find the template. Only usgdp comes back as a matching entity, and nosuchseries
        // is left out rather than failing the call.
        var (reference, matching) = await m_source.GetTemplateByName("line chart", new[] { "usgdp", "g7gdp", "nosuchseries" });
        var (unknown, _) = await m_source.GetTemplateByName("No such template");

        Assert.Equal("client/templates/linechart.xml", reference!.Source);
        Assert.True(reference.Definition.Parameter.Multiple);
        Assert.Equal(IntendedUsages.Analysis | IntendedUsages.PresentationSource, reference.Definition.IntendedUsages);
        Assert.Equal(new[] { "usgdp" }, matching.Select(e => e.PrimaryName));
        Assert.Null(unknown);
        Assert.Equal(2, (await m_source.TemplateReferencesAsync).Count);
    }

    [Fact]
    public async Task The_line_chart_template_opens_as_a_time_chart_of_the_series_it_is_applied_to()
    {
        // As TimeChartPreviewProvider.LoadTemplate and CreatePreview take it.
        var (reference, _) = await m_source.GetTemplateByName("Line chart");
        // The template file is downloaded as manuscript load data, which must pass Validate before
        // the model loads it.
        var data = (await m_files.DownloadXmlFileAndDeserializeAsync<ManuscriptDataModel.ManuscriptLoadData>(reference!.Source, CachePreference.DownloadIfExpired, null, "config.general", CancellationToken.None))
            .Result("Failed to download the preview template. ");
        await data.Validate();
        var converter = new ZallaRen.Common.Converter(NullLogger.Instance);
        var foreground = new SynchronizedForeground();
        var resolver = new PerDocumentUnityContainerAdapter(m_container);
        var model = new ManuscriptDataModel(
            new CalculationController(new ZallaRen.AnalyticsProperties.Services.ErrorSink(), NullLogger.Instance, new StatusMessageManager(), foreground, new NullUsageCounter()),
            resolver, converter, NullLogger.Instance, new DocumentUpgrade(resolver, converter), () => new DocumentStringStore(), null!, null!, foreground);

        model.LoadFromData(data);
        // Applying usgdp makes it the SeriesExpression of the root analysis's channels, which the
        // next line reads back.
        model.AddTemplateEntity("usgdp");

        var series = model.GetAnalysisProperties(model.AnalysisTreeRoot!.AnalysisId).Channels.Select(c => c.GetProperty<string>("SeriesExpression", converter));
        Assert.Equal(["usgdp"], series);
        Assert.True(model.TryFindBestPresentationAnalysisId(out _, out var presentation));
        Assert.Equal("TimeChart", presentation.AnalysisName);
    }

    [Fact]
    public async Task Each_template_is_offered_under_an_action_group_of_the_server()
    {
        var groups = (await m_groups.ActionGroups).ToDictionary(g => g.Id);

        Assert.All(await m_source.TemplateReferencesAsync, t => Assert.True(groups.ContainsKey(t.Definition.Group)));
        Assert.Equal("Presentations", groups["presentation"].DescriptionAsDataSource);
    }

    [Fact]
    public void The_excel_overview_lists_the_templates_with_a_warning_when_the_action_groups_fail_after_it_checked()
    {
        var warnings = new List<object>();
        // The fake error sink records the first argument of each ReportWarning call.
        var errors = MyListsTests.Fake.Of<ZallaRen.Common.IErrorSink>(new() { ["ReportWarning"] = args => { warnings.Add(args[0]); return null; } });
        // The download is still running when the list is built, and fails afterwards.
        var groups = MyListsTests.Fake.Of<IActionGroupsLoader>(new()
        {
            ["DownloadGroups"] = _ => Task.Delay(200).ContinueWith<ActionGroupCollection>(_ => throw new IOException("The action groups could not be loaded.")),
        });

        // The warnings are checked as soon as TemplateReferences returns. By then the failure must
        // have been reported as exactly one warning carrying the IOException itself, not thrown to
        // the caller.
        Assert.NotNull(new OverviewTemplateReferenceViewModelCollectionSource(m_source, groups, errors).TemplateReferences);
        Assert.IsType<IOException>(Assert.Single(warnings));
    }

    [Fact]
    public void An_excel_entity_file_is_offered_for_the_entities_that_hold_its_file_attribute()
    {
        var definition = Assert.Single(m_entityFiles.EntityFiles);
        var withFile = new MetaAttributeCollection();
        // Only the definition's file attribute is set here. The matcher accepts this collection
        // and rejects an empty one.
        withFile.Add(definition.EntityFileAttribute, "fs-2024.xlsx");

        Assert.Equal("Financial statement", definition.Text);
        Assert.True(definition.Matcher.DoMetaAttributesMatch(withFile));
        Assert.False(definition.Matcher.DoMetaAttributesMatch(new MetaAttributeCollection()));
    }
}
