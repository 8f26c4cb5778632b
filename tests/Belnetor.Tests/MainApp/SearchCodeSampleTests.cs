/*
 * Builds a SearchCodeSampleViewModel against the DataServerFixture's URL and checks the code
 * samples it generates for a search text plus two attribute filters. The container comes from
 * CommunicationRegistrationTests with the server URL written under the ServerUrls key.
 * ServerUrlConfiguration is registered from that key and loaded before the model is created. After
 * Initialize, the search path is taken out of the HTTP sample, found again in the curl sample and
 * compared with the Python parameters. Finally it is sent through IWebConnector, so the server's
 * answer shows which series the search matches.
 */
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Belnetor.MainApp.Modules.SearchActivity.ViewModels;
using Belnetor.Tests.Communication;
using Unity;
using Unity.Lifetime;
using Xunit;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.EntityList;
using ZallaRen.Settings2;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.SearchFiltering.ViewModel;

namespace Belnetor.Tests.MainApp;

/// <summary>
/// "Generate search code samples" of the search activity: the code sample dialog's model sends the
/// search of its filters to the web API that the server URL settings name (registered as the
/// client bootstrapper does), here the data server stand-in.
/// </summary>
public sealed class SearchCodeSampleTests : IClassFixture<DataServerFixture>
{
    /// <summary>
    /// xUnit shares one fixture instance with every test in this class through IClassFixture.
    /// </summary>
    private readonly DataServerFixture m_server;

    public SearchCodeSampleTests(DataServerFixture server) => m_server = server;

    /// <summary>
    /// Lets the model be built without a window: both events have empty accessors, and Close only
    /// records the result.
    /// </summary>
    private sealed class DialogView : IDialogView<SearchCodeSampleViewModel>
    {
        public SearchCodeSampleViewModel Model { get; set; }
        public bool? DialogResult { get; set; }
        public event System.ComponentModel.CancelEventHandler Closing { add { } remove { } }
        public event EventHandler Closed { add { } remove { } }
        public void Close(bool result) => DialogResult = result;
    }

    [Fact]
    public async Task The_samples_for_a_search_with_two_filters_send_the_data_servers_search_for_them()
    {
        var user = CommunicationRegistrationTests.User(m_server.Url);
        // TrimEnd drops a trailing slash from the fixture URL, so the stored WebApiServerUrl ends
        // without one.
        user.Keys["ServerUrls"] = new() { ["WebApiServerUrl"] = m_server.Url.TrimEnd('/') };
        var container = CommunicationRegistrationTests.CreateContainer(user);
        container.RegisterRegistrySettings<ServerUrlConfiguration>(new ContainerControlledLifetimeManager(), true, "ServerUrls");
        var configuration = container.Resolve<ServerUrlConfiguration>();
        await configuration.Load();
        var samples = new SearchCodeSampleViewModel(new DialogView(), configuration, container.Resolve<IWebConnectorProxySelector>(), null, null, null);
        // Built without defaults and without its services, since only CombineFilter is used here
        // to hold the two attribute filters.
        var filters = new SearchFiltersViewModel(DefaultFilterOption.DoNotApplyDefaults, null!, null!, null!, null!, null!);
        await filters.CombineFilter(new AttributeValueListDataModel("Region", "Region", ["US", "DE"]), including: true);
        await filters.CombineFilter(new AttributeValueListDataModel("Concept", "Concept", ["GDP"]), including: true);

        await samples.Initialize(filters, new SearchSuggestionViewModel { SearchText = "product" });

        Assert.Equal("", samples.ErrorText);
        Assert.Equal(["HTTP", "curl", "Python"], samples.CodeSamples.Select(s => s.ProgrammingLanguage));
        Assert.Equal("HTTP", samples.SelectedCodeSamples.ProgrammingLanguage);
        // The search of each sample, sent to the data server, finds the two countries' GDP.
        var search = Regex.Match(samples.VisibleCodeSample, @"GET \S+/(Search\?\S+)").Groups[1].Value;
        Assert.Contains(search, samples.CodeSamples.Single(s => s.ProgrammingLanguage == "curl").CodeSample);
        // The Python sample passes the search text as q and each filter as an attr pair. Each
        // pair's values are joined by commas, in the order the filters were combined.
        Assert.Contains("params=[(\"q\", \"product\"), (\"attr\", \"Region:US,DE\"), (\"attr\", \"Concept:GDP\")]",
            samples.CodeSamples.Single(s => s.ProgrammingLanguage == "Python").CodeSample);
        // Downloads the search path taken from the HTTP sample and reads the identifier attribute
        // of each result element.
        using var response = await container.Resolve<IWebConnector>().DownloadAsync(search, XmlRequestData.Get(), CancellationToken.None);
        var found = XDocument.Load(response.ResponseStream()).Root!.Elements("result").Select(r => (string)r.Attribute("identifier"));
        // Order makes the check independent of the order in which the server lists its results.
        Assert.Equal(["degdp", "usgdp"], found.Order());
    }
}
