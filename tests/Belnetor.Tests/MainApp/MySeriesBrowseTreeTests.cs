/*
 * Two groups of tests on the My series tree. The first three run the analytics program against the
 * data server fixture and browse the account's in-house databases through MySeriesBrowseCatalog:
 * databases, folders and series, a folder's listing, text searches with and without a frequency
 * filter, and the in-house editor loading a series picked in the tree. The others swap in the
 * Providers class, whose Provider stores build a Tree of Node objects from an XML string, to check
 * which roots show, how a failing store is reported and how a path is expanded. The View and
 * Errors classes take the place of the browser's view and error sink.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Belnetor.MainApp.Modules.MySeriesActivity;
using Belnetor.MainApp.Modules.MySeriesActivity.ViewModels;
using Belnetor.Tests.Analytics;
using Belnetor.Tests.Communication;
using Unity;
using ZallaRen;
using ZallaRen.Analytics.Providers.CentralDatabase;
using ZallaRen.Browse.TreeModel;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.EntityLocations;
using ZallaRen.DataSeries;
using ZallaRen.FileStorage;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Modules.EntityBrowser;
using ZallaRen.WpfClient.Modules.EntityBrowser.ViewModel;
using Xunit;

namespace Belnetor.Tests.MainApp
{
    // The My series browse tree: the series stores' trees through MySeriesBrowseCatalog into the
    // entity browser, as SeriesProviderViewModel reads them (root nodes and their provider prefix);
    // the account's in-house database as the data server stand-in keeps it.
    public sealed class MySeriesBrowseTreeTests : IClassFixture<DataServerFixture>
    {
        private readonly DataServerFixture m_server;

        public MySeriesBrowseTreeTests(DataServerFixture server) => m_server = server;

        [Fact]
        public async Task MySeriesShowsTheInHouseDatabasesTheirFoldersAndSeriesAndTheEditorOpensTheSeriesPicked()
        {
            // Each test starts its own program and disposes it through the using declaration, so
            // no container is shared between tests.
            using var program = new DocumentCalculationTests.Program(m_server.Url);
            program.Run();
            var providers = program.Container!.Resolve<ISeriesProviderManager>();
            var errors = new Errors();
            // The browser passes the tree name "inhouse" to each store's LoadTree, as the AskedFor
            // check further down shows.
            var browser = new EntityBrowseViewModel(new View(), new MySeriesBrowseCatalog(providers), errors) { TreeName = "inhouse" };

            await browser.LoadAsync(CachePreference.DownloadIfExpired);

            // One root for the account; below it the databases, below those the folders, below
            // those the series.
            var root = Assert.Single(browser.Tree);
            Assert.Equal("Account in-house", root.Title);
            var databases = await root.ExpandAsync();
            Assert.Equal(new[] { "Main database", "Project database", "Archive" }, databases.Select(i => i.Title));
            var main = await databases[0].ExpandAsync();
            Assert.Equal(new[] { "Budget", "Costs", "Sales" }, main.Select(i => i.Title));
            var sales = await main[2].ExpandAsync();
            // The series' primary names carry the name of their database, Main here.
            Assert.Equal(new[] { "ih:mb:Main:sales_north", "ih:mb:Main:sales_south" }, sales.Select(i => i.PrimaryName));

            // The series picked goes to the editor of the root's provider, as SeriesProviderViewModel hands it on.
            Assert.True(providers.TryGetSeriesProvider(browser.SelectedRootNode!.Node.ProviderPrefix, out var provider));
            // The view built by MyListsTests.Fake.Of answers only the Model setter, and the
            // move-or-copy controller answers nothing.
            var editor = new InHouseSeriesEditorViewModel(MyListsTests.Fake.Of<IView<InHouseSeriesEditorViewModel>>(new() { ["set_Model"] = _ => null! }),
                program.Container.Resolve<ICentralDatabaseCommunicator>(), MyListsTests.Fake.Of<IMoveOrCopyInHouseSeriesController>(new()), errors);
            // Initialize does not return the series, so the test waits for the first
            // PropertyChanged after which Series is set; TrySetResult ignores any later change.
            var opened = new TaskCompletionSource<Series>();
            editor.PropertyChanged += (_, _) =>
            {
                if (editor.Series != null)
                {
                    opened.TrySetResult(editor.Series);
                }
            };
            // sales[1] is sales_south, the second series of the Sales folder.
            editor.Initialize(provider, sales[1].PrimaryName);

            // WaitAsync ends the test with a TimeoutException if Series is still unset after 30
            // seconds.
            var series = await opened.Task.WaitAsync(TimeSpan.FromSeconds(30));
            Assert.Equal((SeriesCalendarFrequency.Monthly, 12), (series.Calendar.Frequency, series.Observations.Count));
            // Observations are indexed from StartIndex, not from zero, so StartIndex + 5 below is
            // the sixth monthly observation.
            Assert.Equal(98.1, series.Observations[series.Observations.StartIndex].Value);
            // June has no observation.
            Assert.True(series.Observations[series.Observations.StartIndex + 5].IsMissing);
            // Errors also records warnings and errors, so an empty list means the load reported
            // nothing but info.
            Assert.Empty(errors.Messages);
        }

        [Fact]
        public async Task AFoldersSeriesAndATextSearchComeFromTheInHouseDatabasesListings()
        {
            using var program = new DocumentCalculationTests.Program(m_server.Url);
            program.Run();
            var catalog = new MySeriesBrowseCatalog(program.Container!.Resolve<ISeriesProviderManager>());
            var browser = new EntityBrowseViewModel(new View(), catalog, new Errors()) { TreeName = "inhouse" };
            await browser.LoadAsync(CachePreference.DownloadIfExpired);
            // Tree[0] is the account root, its first child the Main database, and main[2] the
            // Sales folder, as in the first test.
            var main = await (await browser.Tree[0].ExpandAsync())[0].ExpandAsync();
            // The cast gives access to the node's NodeId and LoadEntities, which the browser item
            // does not offer.
            var sales = (NavigationTreeNodeBase)main[2].Node;

            // Passing the node's own id lists the folder's series straight from the in-house
            // database, without going through the browser.
            var listed = await sales.LoadEntities(sales.NodeId, null!, CachePreference.DownloadIfExpired, CancellationToken.None);
            // Although the folder is the context, the search finds sales_north in both the Archive
            // and the Main database, so it is not limited to the folder.
            var found = await catalog.Search(sales, "north sales", null!, CancellationToken.None);

            Assert.Equal(new[] { "ih:mb:Main:sales_north", "ih:mb:Main:sales_south" }, listed.Select(e => e.PrimaryName));
            // Each listed series carries its folder's name as its IHCategory attribute.
            Assert.All(listed, e => Assert.Equal("Sales", e.MetaAttributes.GetFirstValue<string>("IHCategory")));
            Assert.Equal(new[] { "ih:mb:Archive:sales_north", "ih:mb:Main:sales_north" }, found.Select(e => e.PrimaryName));
            // A query with no match gives an empty collection, not null.
            Assert.Empty(await catalog.Search(sales, "nothing of the kind", null!, CancellationToken.None));
        }

        [Fact]
        public async Task ATextSearchWithAFrequencyFilterGivesOnlyTheSeriesOfThatFrequency()
        {
            using var program = new DocumentCalculationTests.Program(m_server.Url);
            program.Run();
            var catalog = new MySeriesBrowseCatalog(program.Container!.Resolve<ISeriesProviderManager>());
            var browser = new EntityBrowseViewModel(new View(), catalog, new Errors()) { TreeName = "inhouse" };
            await browser.LoadAsync(CachePreference.DownloadIfExpired);
            // The filter answers only FrequencyFilter, always with Monthly.
            var monthly = MyListsTests.Fake.Of<ISearchFilter>(new() { ["FrequencyFilter"] = _ => SeriesCalendarFrequency.Monthly });

            // Searched from the account root; the Archive copy of sales_north, which the
            // unfiltered search above found, is left out, so it has another frequency.
            var found = await catalog.Search((ISearchContext)browser.Tree[0].Node, "north sales", monthly, CancellationToken.None);

            Assert.Equal(new[] { "ih:mb:Main:sales_north" }, found.Select(e => e.PrimaryName));
        }

        /// <summary>
        /// Two top nodes: Sales, with one child node North that names an entity, and Costs, with
        /// none.
        /// </summary>
        private const string StoreTree = "<Tree><Node Id='a' Title='Sales'><Node Id='a1' Title='North' EntityName='ih:mb:s1'/></Node><Node Id='b' Title='Costs'/></Tree>";

        [Fact]
        public async Task MySeriesShowsTheWritableStoresRootsAndSelectsTheFirst()
        {
            // "mb" is writable and "ro" read-only over the same XML; only the writable store's
            // roots appear, so Sales and Costs show once.
            var manager = new Providers(new Provider("mb", false, StoreTree), new Provider("ro", true, StoreTree));
            var browser = new EntityBrowseViewModel(new View(), new MySeriesBrowseCatalog(manager), new Errors()) { TreeName = "inhouse" };

            await browser.LoadAsync(CachePreference.DownloadIfExpired);

            Assert.Equal(new[] { "Sales", "Costs" }, browser.Tree.Select(i => i.Title));
            Assert.All(browser.Tree, i => Assert.Equal("mb", i.TreeSource.ProviderPrefix));
            Assert.Equal("mb", browser.SelectedRootNode!.Node.ProviderPrefix);
            // AskedFor is the tree name the catalog passed to the store's LoadTree.
            Assert.Equal("inhouse", manager.Get("mb").AskedFor);
        }

        [Fact]
        public async Task AStoreWhoseTreeFailsIsReportedAndTheOthersStillShow()
        {
            var errors = new Errors();
            // "xl" has no XML, so its LoadTree gives a faulted task; with BrowseCatalog the
            // failure becomes exactly one report and "mb" still loads.
            var manager = new Providers(new Provider("xl", false, null), new Provider("mb", false, StoreTree));
            var browser = new EntityBrowseViewModel(new View(), new BrowseCatalog(manager), errors) { TreeName = "inhouse" };

            await browser.LoadAsync(CachePreference.DownloadIfExpired);

            Assert.Single(errors.Messages);
            // The two roots are Sales and Costs of "mb"; "xl" adds none.
            Assert.Equal(2, browser.Tree.Count);
        }

        [Fact]
        public async Task ExpandToPathOpensEachLevelAndSelectsTheEntityBelow()
        {
            // Costs (Tree[1]) is selected first, so the test shows ExpandToPathAsync moving both
            // the selection and the selected root to Sales.
            var browser = new EntityBrowseViewModel(new View(), new BrowseCatalog(new Providers(new Provider("mb", false, StoreTree))), new Errors()) { TreeName = "browse" };
            await browser.LoadAsync(CachePreference.DownloadIfExpired);
            browser.SelectedItem = browser.Tree[1];

            // The path goes by title: Sales, then North below it.
            await browser.ExpandToPathAsync(new TreePathDefinition("Sales", new TreePathDefinition("North", null)));

            Assert.Equal("ih:mb:s1", browser.SelectedItem!.Node.EntityName);
            // The Sales root was opened on the way down to North.
            Assert.True(browser.Tree[0].IsExpanded);
            Assert.Same(browser.Tree[0], browser.SelectedRootNode);
        }

        private sealed class View : IView<IEntityBrowseViewModel>
        {
            public IEntityBrowseViewModel Model { get; set; } = null!;
        }

        /// <summary>
        /// Records the exception message or the unformatted format string of each user error, error
        /// and warning; info reports are dropped and format arguments are never applied.
        /// </summary>
        private sealed class Errors : IErrorSink
        {
            public List<string> Messages { get; } = new();

            public void ReportUserError(Exception exception) => Messages.Add(exception.Message);
            public void ReportUserError(string format, params object[] arguments) => Messages.Add(format);
            public void ReportUserError(Exception exception, string format, params object[] arguments) => Messages.Add(format);
            public void ReportError(Exception exception) => Messages.Add(exception.Message);
            public void ReportError(string format, params object[] arguments) => Messages.Add(format);
            public void ReportError(Exception exception, string format, params object[] arguments) => Messages.Add(format);
            public void ReportWarning(Exception exception) => Messages.Add(exception.Message);
            public void ReportWarning(string format, params object[] arguments) => Messages.Add(format);
            public void ReportWarning(Exception exception, string format, params object[] arguments) => Messages.Add(format);
            public void ReportInfo(Exception exception) { }
            public void ReportInfo(string format, params object[] arguments) { }
            public void ReportInfo(Exception exception, string format, params object[] arguments) { }
        }

        /// <summary>
        /// A series provider manager over a fixed set of Provider stores: browse providers are
        /// found by exact prefix, TryGetSeriesProvider always fails, and Update throws.
        /// </summary>
        private sealed class Providers : ISeriesProviderManager
        {
            private readonly Provider[] m_providers;

            public Providers(params Provider[] providers) => m_providers = providers;

            /// <summary>
            /// Single throws if no store, or more than one store, has the prefix.
            /// </summary>
            public Provider Get(string prefix) => m_providers.Single(p => p.Prefix == prefix);

            public ICollection<SeriesProviderDescriptor> GetDescriptors(bool includeDisabled = false) =>
                m_providers.Select(p => new SeriesProviderDescriptor(p.Prefix + "Provider", p.Prefix, p.Prefix, false)).ToList();

            public void Update(ICollection<SeriesProviderDescriptor> descriptors) => throw new NotSupportedException();

            public bool TryGetSeriesProvider(string providerPrefix, [NotNullWhen(true)] out ISeriesProvider? provider)
            {
                provider = null;
                return false;
            }

            public bool TryGetBrowseProvider(string providerPrefix, [NotNullWhen(true)] out IBrowseProvider? provider)
            {
                // The first store with that prefix wins; an unknown prefix gives false and a null
                // provider.
                provider = m_providers.FirstOrDefault(p => p.Prefix == providerPrefix);
                return provider != null;
            }

            public ICollection<IBrowseProvider> GetAllBrowseProviders() => m_providers.ToList<IBrowseProvider>();

            public ICollection<IStorageLocation> GetAllStorageLocationProviders() => Array.Empty<IStorageLocation>();
        }

        // A store whose tree is read from XML; with no XML its download fails.
        private sealed class Provider : IBrowseProvider
        {
            private readonly bool m_readOnly;
            private readonly string? m_xml;

            public Provider(string prefix, bool readOnly, string? xml)
            {
                Prefix = prefix;
                m_readOnly = readOnly;
                m_xml = xml;
            }

            public string Prefix { get; }

            /// <summary>
            /// Set on each LoadTree call before the XML is checked, so a failing store records the
            /// name too.
            /// </summary>
            public string? AskedFor { get; private set; }

            /// <summary>
            /// The short overload passes a null request context and a token that never cancels.
            /// </summary>
            public Task<INavigationTree> LoadTree(string name, CachePreference cachePreference) => LoadTree(name, cachePreference, null!, CancellationToken.None);

            public Task<INavigationTree> LoadTree(string name, CachePreference cachePreference, WebRequestContext requestContext, CancellationToken cancellationToken)
            {
                AskedFor = name;
                if (m_xml == null)
                {
                    // Returned as a faulted task instead of thrown, so the caller meets the
                    // failure when it awaits.
                    return Task.FromException<INavigationTree>(new DownloadException("The server did not answer"));
                }
                // The XML is parsed anew on each call, so every load builds a fresh tree.
                var tree = new Tree(Prefix);
                ((IXmlLoadSave)tree).LoadFromXml(XElement.Parse(m_xml));
                return Task.FromResult<INavigationTree>(tree);
            }

            public Task<IReadOnlyCollection<IEntity>> Search(ISearchContext context, string query, ISearchFilter searchFilter, CancellationToken cancellationToken) => throw new NotSupportedException();
            public string Description => Prefix;
            /// <summary>
            /// Answers the flag given to the constructor; the writable-roots test shows
            /// MySeriesBrowseCatalog leaving a read-only store out.
            /// </summary>
            public Task<bool> IsReadOnly() => Task.FromResult(m_readOnly);
            public bool SupportsSearchFiltering => false;
            public bool SupportsBrowseContext => false;
            public bool AllowManualRefresh => false;
            public Task ClearCache() => Task.CompletedTask;
        }

        /// <summary>
        /// One store's navigation tree: every child node it creates is a Node with the store's
        /// prefix.
        /// </summary>
        private sealed class Tree : NavigationTreeBase
        {
            private readonly string m_prefix;

            public Tree(string prefix) => m_prefix = prefix;

            public override string ProviderPrefix => m_prefix;

            /// <summary>
            /// The name is ignored, so every top node is a plain Node.
            /// </summary>
            protected override NavigationTreeNodeBase CreateChildNode(string name) => new Node(m_prefix);
        }

        /// <summary>
        /// Keeps its XML child elements when loaded and builds child Nodes from them on
        /// LoadChildren; its entity listing is always empty.
        /// </summary>
        private sealed class Node : NavigationTreeNodeBase
        {
            private readonly string m_prefix;
            /// <summary>
            /// Starts empty, so a node never loaded from XML has no children.
            /// </summary>
            private IReadOnlyList<XElement> m_children = Array.Empty<XElement>();

            public Node(string prefix) : base(null!) => m_prefix = prefix;

            public override string ProviderPrefix => m_prefix;

            /// <summary>
            /// New Node objects are made on each call, each loaded from its own element, so
            /// expanding twice gives different node objects.
            /// </summary>
            public override Task<IReadOnlyCollection<INavigationTreeNode>> LoadChildren(CachePreference cachePreference, WebRequestContext requestContext, CancellationToken cancellationToken) =>
                Task.FromResult<IReadOnlyCollection<INavigationTreeNode>>(m_children.Select(element =>
                {
                    var node = new Node(m_prefix);
                    ((IXmlLoadSave)node).LoadFromXml(element);
                    return (INavigationTreeNode)node;
                }).ToList());

            protected override Task<IEnumerable<IEntity>> LoadEntitiesOverride(string rawQuery, ISearchFilter filter, CachePreference cachePreference, CancellationToken cancellationToken) =>
                Task.FromResult(Enumerable.Empty<IEntity>());

            /// <summary>
            /// Only the direct child elements are kept; their own children are read when those
            /// nodes are loaded in LoadChildren.
            /// </summary>
            protected override void LoadFromXml(XElement element)
            {
                m_children = element.Elements().ToList();
                // False for leaves such as North and Costs.
                HasChildren = m_children.Count > 0;
            }
        }
    }
}
