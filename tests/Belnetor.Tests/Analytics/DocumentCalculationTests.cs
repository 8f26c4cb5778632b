/*
 * Builds analytics documents with Program, an analytics bootstrapper whose settings use in-memory
 * registries; the user registry holds an account at the DataServerFixture URL. Document creates a
 * ManuscriptDataModel with a root series list that has one channel per series expression. Tests
 * add analyses after that list with AddAnalysisAfter, run CalculateAsync, and read each analysis's
 * output through GetCalculationResult under its id. Other tests work through container services
 * instead: the central database communicator, the function library, the calculated-series
 * controller and XML saving. CrossSectionTests reuses Program as well.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Belnetor.ComApi;
using Belnetor.Tests.Communication;
using Unity;
using Xunit;
using ZallaRen;
using ZallaRen.Analytics;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.CalculatedSeries;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.MyCalculatedSeries;
using ZallaRen.AnalyticsProperties.Analyses.RateOfChange;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.AnalyticsProperties.Analyses.Sort;
using ZallaRen.AnalyticsProperties.Analyses.UnitRootTest;
using ZallaRen.Common.Entities;
using ZallaRen.DataSeries.FormulaLanguage;
using ZallaRen.Settings2;
using ZallaRen.Unity;
using ZallaRen.Utilities;
using ZallaRen.WindowsClient.OAuth;
using Props = ZallaRen.AnalyticsProperties.Analyses;
using MemoryRegistry = Belnetor.Tests.Core.SettingsTests.MemoryRegistry;

namespace Belnetor.Tests.Analytics;

/// <summary>
/// Analytics documents as the programs calculate them: the document made by the container that the
/// analytics programs' bootstrapper fills (as the COM API's, with its foreground), signed in to the
/// data server stand-in.
/// </summary>
public sealed class DocumentCalculationTests : IClassFixture<DataServerFixture>, IDisposable
{
    private readonly Program m_program;

    public DocumentCalculationTests(DataServerFixture server)
    {
        m_program = new Program(server.Url);
        // Run fills the container; every test needs it before Document or Container is used.
        m_program.Run();
    }

    public void Dispose() => m_program.Dispose();

    [Fact]
    public async Task A_series_list_with_a_rate_of_change_under_it_calculates()
    {
        var (model, list) = m_program.Document("usgdp", "degdp");
        var rate = DataModel.CreateNewAnalysis("RateOfChange");
        // One rate-of-change channel per list channel.
        foreach (var channel in list.Channels)
        {
            // Keyed by the list channel's id, which links this rate channel to that input series.
            var percentage = rate.GetOrCreateChannelProperties(channel.Id);
            percentage.StoreRecord(new RateOfChangeChannelProperties { Method = RateOfChangeMethod.ChangeOverPeriodPercentage }, model.Converter);
            // The record is stored into the channel properties first, and those are then stored
            // back into the analysis; without this second step the setting would not reach the
            // analysis.
            rate.StoreChannelProperties(percentage);
        }
        model.AddAnalysisAfter(list.Id, [rate]);

        await model.CalculateAsync(null, CancellationToken.None);

        Assert.True(model.GetCalculationResult(list.Id).IsCalculated);
        Assert.True(model.GetCalculationResult(rate.Id).IsCalculated);
        var series = model.GetCalculationResult(list.Id).TimeSeries.ChannelCalculationResults.Select(c => c.Series).ToList();
        // The fixture gives each series its name as FullDescription, which shows the order of the
        // channels.
        Assert.Equal(["usgdp", "degdp"], series.Select(s => s.MetaAttributes.GetFirstValue<string>("FullDescription")));
        Assert.All(series, s => Assert.Equal(SeriesCalendarFrequency.Quarterly, s.Calendar.Frequency));
        Assert.All(series, s => Assert.Equal("quarterly", s.MetaAttributes.GetFirstValue<string>("Frequency")));
        Assert.Equal(16, series[0].Observations.Count);
        // Observations are indexed by calendar position, so the first value is at StartIndex and
        // not at 0.
        Assert.Equal(20953.2, series[0].Observations[series[0].Observations.StartIndex].Value);
        // 2021 Q1 on 2020 Q1.
        var growth = model.GetCalculationResult(rate.Id).TimeSeries.ChannelCalculationResults.First().Series;
        // StartIndex + 4 is four quarters on, 2021 Q1. The result is (21632.2 / 20953.2 − 1) ×
        // 100, about 3.24, compared to 9 decimal places.
        Assert.Equal((21632.2 / 20953.2 - 1) * 100, growth.Observations[series[0].Observations.StartIndex + 4].Value, 9);
    }

    [Fact]
    public async Task A_sort_with_an_observation_limit_of_0_keeps_a_calendar_for_all_its_values()
    {
        var (model, list) = m_program.Document("usgdp");
        var sort = DataModel.CreateNewAnalysis("Sorting");
        var channel = sort.GetOrCreateChannelProperties(list.Channels.Single().Id);
        // A limit of 0 together with descending order; the assertion below checks that 0 caps
        // nothing.
        channel.StoreRecord(new SortChannelProperties { SortDirection = SortDirection.Descending, OutputObservationLimit = 0 }, model.Converter);
        sort.StoreChannelProperties(channel);
        model.AddAnalysisAfter(list.Id, [sort]);

        await model.CalculateAsync(null, CancellationToken.None);

        // 0 is no cap: all 16 quarters come out sorted, and the calendar holds them all.
        var sorted = model.GetCalculationResult(sort.Id).TimeSeries.ChannelCalculationResults.Single().Series;
        Assert.Equal((16, 16), (sorted.Observations.Count, sorted.Calendar.Count));
    }

    [Fact]
    public async Task An_annual_series_calculates_and_an_unknown_one_reports_its_channel()
    {
        // The unknown name gets its own channel in the list, after the annual series.
        var (model, list) = m_program.Document("uspop", "nosuchseries");

        await model.CalculateAsync(null, CancellationToken.None);

        Assert.True(model.GetCalculationResult(list.Id).IsCalculated);
        var results = model.GetCalculationResult(list.Id).TimeSeries.ChannelCalculationResults.ToList();
        Assert.Equal(SeriesCalendarFrequency.Annual, results[0].Series.Calendar.Frequency);
        Assert.Null(results[0].ErrorMessage);
        // The failure stays on that channel, and the list as a whole still counts as calculated.
        Assert.Null(results[1].Series);
        Assert.NotNull(results[1].ErrorMessage);
    }

    [Fact]
    public async Task A_series_of_the_in_house_database_calculates_under_its_mb_name()
    {
        // The series named in the in-house database form; the second name does not exist there.
        var (model, list) = m_program.Document("ih:mb:main:costs_total", "ih:mb:main:nosuchseries");

        await model.CalculateAsync(null, CancellationToken.None);

        var results = model.GetCalculationResult(list.Id).TimeSeries.ChannelCalculationResults.ToList();
        var series = results[0].Series;
        Assert.Null(results[0].ErrorMessage);
        Assert.Equal((SeriesCalendarFrequency.Quarterly, 8), (series.Calendar.Frequency, series.Observations.Count));
        // The first and last of the 8 quarters.
        Assert.Equal((610.0, 702.3), (series.Observations[series.Observations.StartIndex].Value, series.Observations.Last().Value));
        Assert.Equal("Account in-house", series.MetaAttributes.GetFirstValue<string>("Database"));
        Assert.Null(results[1].Series);
        Assert.NotNull(results[1].ErrorMessage);
    }

    [Fact]
    public async Task An_in_house_series_with_a_scale_calculates_all_its_values_scaled()
    {
        // Stored with Scale 3 on a calendar whose first period has the index 2.
        var meta = new MetaAttributeCollection();
        meta.SetValue("Scale", 3);
        meta.SetValue("Frequency", "Annual");
        // The series is stored as "Main" but read below as "main", and the test expects it to be
        // found. The values start at index 2 to match the calendar's first index.
        var stored = new Series("ih:mb:Main:scaled_sales", "ih:mb:Main:scaled_sales", new ObservationValueCollection(new[] { 1.5, 2.5, 3.5 }, 2),
            new SeriesCalendar(SeriesCalendarFrequency.Annual, Weekdays.FullWeek, new DateTime(2020, 1, 1), 2, 3), meta.MakeReadOnly());
        // Stores the series before any document refers to it, and awaits every task the update
        // returns.
        await Task.WhenAll(m_program.Container!.Resolve<ZallaRen.Analytics.Providers.CentralDatabase.ICentralDatabaseCommunicator>().UpdateEntities(new[] { stored }, CancellationToken.None));
        var (model, list) = m_program.Document("ih:mb:main:scaled_sales");

        await model.CalculateAsync(null, CancellationToken.None);

        var series = model.GetCalculationResult(list.Id).TimeSeries.ChannelCalculationResults.Single().Series;
        // Scale 3 multiplies each stored value by 1000: 1.5 becomes 1500, 2.5 becomes 2500 and 3.5
        // becomes 3500.
        Assert.Equal(new[] { 1500.0, 2500, 3500 }, series.Observations.Select(o => o.Value));
    }

    [Fact]
    public async Task A_unit_root_test_reports_its_MacKinnon_p_value()
    {
        var (model, list) = m_program.Document("usdeur");
        var test = DataModel.CreateNewAnalysis("UnitRootTest");
        var channel = test.GetOrCreateChannelProperties(list.Channels.Single().Id);
        channel.StoreRecord(new UnitRootTestChannelProperties { Method = UnitRootTestMethod.AugmentedDickeyFuller }, model.Converter);
        test.StoreChannelProperties(channel);
        model.AddAnalysisAfter(list.Id, [test]);

        await model.CalculateAsync(null, CancellationToken.None);

        // A failed test reports only its error message, without this row.
        var row = model.GetCalculationResult(test.Id).ReportGridData.Rows.Single(r => Equals(r.First()?.Content, "MacKinnon 1996, one sided p-value"));
        // The report formats numbers in the current culture, so the cell is parsed in it. Being a
        // p-value, it has to lie between 0 and 1.
        Assert.InRange(double.Parse((string)row.ElementAt(1).Content!, CultureInfo.CurrentCulture), 0, 1);
    }

    [Fact]
    public async Task After_a_calculation_stopped_in_its_announcements_the_next_one_runs()
    {
        var (model, list) = m_program.Document("usgdp");
        model.AddAnalysisAfter(list.Id, [DataModel.CreateNewAnalysis("RateOfChange")]);
        // Cancels as soon as the first node has been calculated.
        EventHandler<PartialCalculationResult> stop = (_, _) => model.CancelCalculation();
        model.NodeCalculated += stop;
        await model.CalculateAsync(null, CancellationToken.None);
        // Detached before the second run so that it does not cancel that one as well.
        model.NodeCalculated -= stop;

        // This run has to calculate completely even though the one before was cancelled.
        await model.CalculateAsync(null, CancellationToken.None);

        Assert.True(model.GetCalculationResult(list.Id).IsCalculated);
    }

    [Fact]
    public async Task A_function_stored_in_the_users_library_is_called_by_a_formula()
    {
        // As the main application's function editor stores what the user wrote.
        var functions = m_program.Container!.Resolve<IFunctionProviderSource>();
        // Exactly one library is expected, and the new definition is stored into it.
        var library = Assert.Single(await functions.LoadDefinitions());
        await library.StoreDefinitions([("twice", new FunctionDefinition(string.Empty, "twice(x) = x * 2", string.Empty))]);
        // Resets the source so that the new function is known before the formula below is parsed.
        functions.Reset(true);
        var (model, list) = m_program.Document("twice(usgdp)");

        await model.CalculateAsync(null, CancellationToken.None);

        Assert.True(model.GetCalculationResult(list.Id).IsCalculated);
        // twice doubles the first GDP value: 2 × 20953.2.
        Assert.Equal(2 * 20953.2, model.GetCalculationResult(list.Id).TimeSeries.ChannelCalculationResults.Single().Series.Observations.First().Value, 9);
    }

    [Fact]
    public async Task A_document_variable_is_read_by_a_formula_in_the_series_list()
    {
        // var:factor reads the document variable named "factor".
        var (model, list) = m_program.Document("usgdp * var:factor");
        var factor = (Props.DecimalVariable)Props.VariableFactory.FromType(Props.VariableType.Decimal);
        factor.Name = "factor";
        factor.Value = 3;
        var variables = new Props.VariableProperties();
        variables.Variables.Items.Add(factor);
        // The variables are stored as a nested record in the list's properties.
        list.StoreNestedRecord(variables, model.Converter);
        // The changed list properties are given back to the model, in the same way as the currency
        // test does.
        model.UpdateManuscriptProperties(list);

        await model.CalculateAsync(null, CancellationToken.None);

        var output = model.GetCalculationResult(list.Id).TimeSeries.ChannelCalculationResults.Single();
        Assert.Null(output.ErrorMessage);
        Assert.Equal(3 * 20953.2, output.Series.Observations.First().Value, 9);
    }

    [Fact]
    public async Task A_series_list_in_another_currency_converts_its_series_at_the_exchange_rates_of_the_currency_list()
    {
        var (model, list) = m_program.Document("degdp");
        // The list is asked for dollars while the series itself is in euros.
        list.StoreProperty("Currency", "usd");
        model.UpdateManuscriptProperties(list);

        await model.CalculateAsync(null, CancellationToken.None);

        // The euro series at the rate of the first month of each quarter (usdeur: euros per dollar).
        var output = model.GetCalculationResult(list.Id).TimeSeries.ChannelCalculationResults.Single();
        Assert.Null(output.ErrorMessage);
        // usdeur is euros per dollar, so the euro value divided by the rate gives dollars: 3448.2
        // / 0.9019 ≈ 3823.27.
        Assert.Equal(3448.2 / 0.9019, output.Series.Observations.First().Value, 9);
        // The second quarter uses its own rate, 0.9211.
        Assert.Equal(3500.4 / 0.9211, output.Series.Observations[output.Series.Observations.StartIndex + 1].Value, 9);
        Assert.Equal("usd", output.Series.MetaAttributes.GetFirstValue<string>("Currency"));
        Assert.Equal("eur", output.Series.MetaAttributes.GetFirstValue<string>("OriginalCurrency"));
    }

    [Fact]
    public async Task A_calculated_series_document_saves_its_published_series()
    {
        // A calculated-series document from the controller; its manuscript model is then filled
        // like a normal document.
        var calculated = m_program.Container!.Resolve<ICalculatedSeriesController>().CreateNewCalculatedSeriesDataModel();
        var model = calculated.ManuscriptDataModel;
        var list = DataModel.CreateNewAnalysis("SeriesList");
        model.AddRootAnalysis(list);
        model.AddDataSeriesToDocument(new SeriesListChannelProperties { SeriesExpression = "usgdp" }, false);
        var mine = DataModel.CreateNewAnalysis("MyCalculatedSeries");
        var channel = mine.GetOrCreateChannelProperties(model.GetAnalysisProperties(list.Id).Channels.Single().Id);
        // Only published channels get saved under a name, and this one is named "gdp".
        channel.StoreRecord(new MyCalculatedSeriesChannelProperties { ChannelName = "gdp", IsPublished = true }, model.Converter);
        mine.StoreChannelProperties(channel);
        model.AddAnalysisAfter(list.Id, [mine]);

        // The published name is this prefix followed by the channel name, which gives
        // "ih:mb:calc:doc:gdp".
        var saved = await calculated.SaveToXmlDocument("ih:mb:calc:doc:");

        Assert.Equal("ih:mb:calc:doc:gdp", (string)saved.Descendants(CalculatedSeriesDataModel.CalculatedSeriesXmlNamespace + "PrimName").Single());
        Assert.True(calculated.HasAnyCalculatedSeriesInManuscriptProperties());
    }

    [Fact]
    public async Task A_statistics_document_with_a_report_still_needs_the_reports_version_when_saved()
    {
        var (model, list) = m_program.Document("usgdp");
        var statistics = DataModel.CreateNewAnalysis("Statistics2");
        statistics.StoreProperty("UseDefaultChannelIdForAutoMethod", true);
        // The statistics analysis comes first, with the report generator after it.
        model.AddAnalysisAfter(list.Id, [statistics, DataModel.CreateNewAnalysis("SeriesReportGenerator")]);
        await model.CalculateAsync(null, CancellationToken.None);

        var saved = new XElement("Saved");
        model.SaveToXml(saved);

        // The saved document asks for the report generator's new-format version in its
        // RequiredVersion element.
        Assert.Equal(DocumentUpgrade.ReportGeneratorNewFormatVersion.ToString(), (string)saved.Descendants(ManuscriptDataModel.DocumentXmlNamespace + "RequiredVersion").Single());
    }

    /// <summary>
    /// The configurator of a program that keeps its settings in the registry (DefaultAnalyticsConfigurator
    /// starts on Windows only).
    /// </summary>
    internal sealed class Configurator : DefaultFrameworkConfigurator, IAnalyticsConfigurator
    {
        public Configurator(IResolver resolver) : base(resolver)
        {
        }

        /// <summary>
        /// This and the next section read the registry that Program.ConfigureSettings registers, so
        /// in these tests they are in memory.
        /// </summary>
        public ISettingsSource[] ConfigureExcelDefinitionConfiguration() => Registry(@"InhouseData\ExcelDefinitionSetting");

        public ISettingsSource[] ConfigureAnalysisCacheConfiguration() => Registry("AnalysisCache");
    }

    /// <summary>
    /// An analytics program whose registry is in memory and holds the account at the stand-in.
    /// </summary>
    internal sealed class Program : AnalyticsBootstrapper<Configurator, ApplicationInformationBase>
    {
        /// <summary>
        /// The URL of the DataServerFixture that the user account points at.
        /// </summary>
        private readonly string m_server;

        public Program(string server) => m_server = server;

        /// <summary>
        /// A new document of a series list naming the series, as the COM API makes one.
        /// </summary>
        public (ManuscriptDataModel Model, AnalysisProperties List) Document(params string[] series)
        {
            // Resolved from the container, as the COM API does, so the model gets the container's
            // registrations.
            var model = Container!.Resolve<ManuscriptDataModel>();
            var list = DataModel.CreateNewAnalysis("SeriesList");
            model.AddRootAnalysis(list);
            foreach (var name in series)
            {
                model.AddDataSeriesToDocument(new SeriesListChannelProperties { SeriesExpression = name }, false);
            }
            // The list's properties are read back from the model so that they include the channels
            // added above.
            return (model, model.GetAnalysisProperties(list.Id));
        }

        protected override void ConfigureContainer()
        {
            // Registered ahead of the base container configuration.
            Container!.RegisterInstance<IApplicationInformation>(new ApplicationInformationBase("Belnetor", "belnetor", "help"));
            base.ConfigureContainer();
            Container.RegisterSingleton<IForeground, SynchronizedForeground>();
            // The per-document resolver wraps this same container.
            Container.RegisterInstance<IPerDocumentResolver>(new PerDocumentUnityContainerAdapter(Container));
            OAuthConnectorConfiguration.RegisterFacadeWebConnector(Container);
        }

        protected override void ConfigureSettings(ISettingsRepository settings, Configurator configurator)
        {
            // The user registry holds the account for m_server, and the machine registry starts
            // empty; both are registered before the base settings configuration runs.
            Container!.RegisterInstance<IRegistryAccessor>(SettingsUtilities.UserRegistryName, CommunicationRegistrationTests.User(m_server));
            Container.RegisterInstance<IRegistryAccessor>(SettingsUtilities.MachineRegistryName, new MemoryRegistry(SettingsUtilities.MachineRegistryName));
            base.ConfigureSettings(settings, configurator);
        }

        /// <summary>
        /// Empty on purpose: Run then only configures the container and settings, and the tests
        /// drive what follows.
        /// </summary>
        protected override void RunCore()
        {
        }
    }
}
