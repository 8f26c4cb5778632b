using System.Linq;
using System.Threading.Tasks;
using Belnetor.Tests.Communication;
using Unity;
using Xunit;
using ZallaRen.Browse.TreeModel;
using ZallaRen.Communication;
using ZallaRen.Communication.EntityLocations;
using ZallaRen.DataSeries;
using ZallaRen.Providers.DefaultDatabase;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Modules.EntityBrowser;
using ZallaRen.WpfClient.Modules.EntityBrowser.ViewModel;
using Program = Belnetor.Tests.Analytics.DocumentCalculationTests.Program;

namespace Belnetor.Tests.MainApp;

/// <summary>
/// The database's own trees in the entity browser, as Browse's overview ("browse") and series tab
/// ("selectseries") load them: the container that the analytics registrations fill (the series
/// provider manager with its built-in providers, as the main application's bootstrapper repeats
/// them) with the entity browser module's catalog and view model, against the data server stand-in.
/// </summary>
public sealed class DatabaseBrowseTreeTests : IClassFixture<DataServerFixture>, System.IDisposable
{
    private readonly Program m_program;

    public DatabaseBrowseTreeTests(DataServerFixture server)
    {
        m_program = new Program(server.Url);
        m_program.Run();
        // As EntityBrowserModule registers the browser (its view is WPF's).
        m_program.Container!.RegisterType<IBrowseCatalog, BrowseCatalog>();
        m_program.Container.RegisterType<IEntityBrowseViewModel, EntityBrowseViewModel>();
        m_program.Container.RegisterType<IView<IEntityBrowseViewModel>, View>();
    }

    public void Dispose() => m_program.Dispose();

    private async Task<EntityBrowseViewModel> LoadBrowser(string treeName)
    {
        var browser = (EntityBrowseViewModel)m_program.Container!.Resolve<IEntityBrowseViewModel>();
        browser.TreeName = treeName;
        await browser.LoadAsync(CachePreference.DownloadIfExpired);
        return browser;
    }

    [Fact]
    public async Task The_overview_shows_the_databases_tree_with_the_series_of_a_region()
    {
        var browser = await LoadBrowser("browse");

        Assert.Equal(["Regions", "Concepts"], browser.Tree.Select(i => i.Title));
        Assert.All(browser.Tree, i => Assert.Equal(DefaultSeriesProvider.Prefix, i.TreeSource.ProviderPrefix));
        var regions = await browser.Tree[0].ExpandAsync();
        var series = await regions.Single(i => i.Title == "United States").ExpandAsync();
        Assert.Equal(["usgdp", "uscpi", "usunemp", "uspop", "useaster"], series.Select(i => i.PrimaryName));
        Assert.Equal("United States, gross domestic product, current prices", series[0].Title);
        Assert.Equal("TimeSeries", series[0].EntityType);
    }

    [Fact]
    public async Task The_path_that_the_server_gives_for_a_series_opens_to_it_in_the_series_tab()
    {
        var browser = await LoadBrowser("selectseries");
        var locations = (await m_program.Container!.Resolve<IEntityLocationDownloader>().Download("degdp", CachePreference.DownloadIfExpired)).Result().Single();

        // As Browse's view model handles the locate action: the path opened, then the series selected.
        await browser.ExpandToPathAsync(locations.Roots[0]);
        browser.SelectPrimaryName("degdp");

        Assert.Equal("degdp", browser.SelectedItem!.PrimaryName);
        Assert.Equal("Germany", browser.SelectedItem.Parent!.Title);
        Assert.Equal("Regions", browser.SelectedRootNode!.Title);
    }

    [Fact]
    public async Task A_tree_that_the_database_does_not_have_is_no_tree_of_its_provider()
    {
        Assert.True(m_program.Container!.Resolve<ISeriesProviderManager>().TryGetBrowseProvider(DefaultSeriesProvider.Prefix, out var provider));

        Assert.Null(await provider.LoadTree("inhouse", CachePreference.DownloadIfExpired));
    }

    private sealed class View : IView<IEntityBrowseViewModel>
    {
        public IEntityBrowseViewModel Model { get; set; } = null!;
    }
}
