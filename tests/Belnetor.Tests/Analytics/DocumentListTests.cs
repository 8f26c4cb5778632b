using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Belnetor.MainApp.Documents.Lists;
using Belnetor.Tests.Communication;
using Xunit;
using ZallaRen.Analytics.Analyses.SeriesList;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using Props = ZallaRen.AnalyticsProperties.Analyses;
using VariableFactory = ZallaRen.AnalyticsProperties.VariableFactory;

namespace Belnetor.Tests.Analytics;

/// <summary>
/// The lists of a series list as its lists panel (the main application's ListsViewProperties) leaves
/// them in the document, calculated by the document as the analytics programs make it against the
/// data server stand-in: a list with its keys named in the series list by the identifier that its
/// preparation gives it (the one the panel's Add to series list adds), a list pasted as a child of
/// another, a list variable. The panel and the series list's view model themselves need WPF.
/// </summary>
public sealed class DocumentListTests : IClassFixture<DataServerFixture>, IDisposable
{
    private readonly DocumentCalculationTests.Program m_program;

    public DocumentListTests(DataServerFixture server)
    {
        m_program = new DocumentCalculationTests.Program(server.Url);
        m_program.Run();
    }

    public void Dispose() => m_program.Dispose();

    private static ListProperties List(string name, params (string Key, string Expression)[] rows)
    {
        var list = new ListProperties { Id = Manuscript.CreateChannelId(), Name = name, KeyType = "Region" };
        foreach (var (key, expression) in rows)
            list.Channels.Add(new ListChannelProperties { AnalysisChannelId = Manuscript.CreateChannelId(), Index = list.Channels.Count, Key = key, Expression = expression });
        return list;
    }

    /// <summary>
    /// The lists stored under the series list's Lists, as the manuscript stores the panel's lists
    /// when they change, then the expression that the panel adds to the series list.
    /// </summary>
    private static void Add(ManuscriptDataModel model, AnalysisProperties seriesList, string expression, params ListProperties[] lists)
    {
        var record = new ListsProperties();
        foreach (var list in lists)
            record.Lists.Add(list);
        var store = new AnalysisChannelProperties(nameof(SeriesListProperties.Lists));
        store.StoreNestedRecord(record, model.Converter);
        seriesList.StoreProperty(nameof(SeriesListProperties.Lists), store.ManuscriptPropertyStore);
        model.UpdateManuscriptProperties(seriesList);
        model.AddDataSeriesToDocument(new SeriesListChannelProperties { SeriesExpression = expression }, false);
    }

    private static string[] Series(ManuscriptDataModel model, AnalysisProperties seriesList) =>
        model.GetCalculationResult(seriesList.Id).TimeSeries.ChannelCalculationResults.Select(c => c.Series?.MetaAttributes.GetFirstValue<string>("FullDescription")).ToArray();

    [Fact]
    public async Task A_new_list_added_to_the_series_list_gives_a_series_for_each_of_its_keys()
    {
        var (model, seriesList) = m_program.Document();
        Add(model, seriesList, "list:doc:gdp", List("gdp", ("US", "usgdp"), ("DE", "degdp")));

        await model.CalculateAsync(null, CancellationToken.None);

        var prepared = ((SeriesListInternalData)model.GetCalculationResult(seriesList.Id).InternalSettings).CalculationProperties.Lists.Lists.Single();
        Assert.Equal("list:doc:gdp", prepared.FullName);
        Assert.Null(prepared.NameError);
        Assert.True(prepared.InUse);
        Assert.Equal(["usgdp", "degdp"], Series(model, seriesList));
    }

    [Fact]
    public async Task A_list_copied_and_pasted_as_a_child_of_another_gives_its_series()
    {
        var (model, seriesList) = m_program.Document();
        var gdp = List("gdp", ("US", "usgdp"), ("DE", "degdp"));
        // The clipboard's copy of the list, pasted under gdp as the panel's paste as child does:
        // its series take gdp's rows by position.
        var copied = new ListsViewProperties.SerializableList(List("pop", ("US", "uspop"), ("DE", "depop")), model.Converter).Load(model.Converter);
        var child = new ChildListProperties { Id = Manuscript.CreateChannelId(), Name = copied.Name };
        foreach (var (row, channel) in gdp.Channels.Zip(copied.Channels))
            child.Channels.Add(new ChildListChannelProperties { AnalysisChannelId = row.AnalysisChannelId, Expression = channel.Expression });
        gdp.ChildLists.Items.Add(child);
        Add(model, seriesList, "list:doc:pop", gdp);

        await model.CalculateAsync(null, CancellationToken.None);

        Assert.Equal(["uspop", "depop"], Series(model, seriesList));
    }

    [Fact]
    public async Task The_series_of_a_list_without_key_type_named_with_capitals_are_the_documents_custom_list_series()
    {
        var (model, seriesList) = m_program.Document();
        var peers = List("Peers", ("US", "usgdp"), ("DE", "degdp"));
        peers.KeyType = null;
        Add(model, seriesList, "list:doc:peers", peers);

        var names = await model.GetUsedEntityNames("TimeSeries", EntitySourceFilter.CustomList, null, CancellationToken.None);

        Assert.Contains("usgdp", names);
        Assert.Contains("degdp", names);
    }

    [Fact]
    public async Task A_list_variable_names_its_list_in_the_series_list()
    {
        var (model, seriesList) = m_program.Document();
        // As the panel's Create list variable makes it, and the series list keeps it.
        var variable = (ListVariable)VariableFactory.FromType(Props.VariableType.List);
        ((ListRestriction)variable.Restriction).Lists.Items.Add(new() { AnalysisChannelId = Manuscript.CreateChannelId(), Identifier = "list:doc:gdp", Description = "gdp" });
        variable.Value = "list:doc:gdp";
        variable.Name = "gdp";
        var variables = new Props.VariableProperties();
        variables.Variables.Items.Add(variable);
        seriesList.StoreNestedRecord(variables, model.Converter);
        Add(model, seriesList, "var:gdp", List("gdp", ("US", "usgdp"), ("DE", "degdp")));

        await model.CalculateAsync(null, CancellationToken.None);

        Assert.Equal(["usgdp", "degdp"], Series(model, seriesList));
    }
}
