/*
 * Checks three services behind the main application's activities that need no WPF.
 * RegionsForRegionKeyLoader finds the series of one concept for each region on the shared
 * DataServerFixture. IndexBuilderImportFileHandler reads a tab-separated weights file picked
 * through an IOpenDialogFacade. ListRecentExpressionTracker publishes only newly added, error-free
 * expressions through a Prism event aggregator.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Belnetor.MainApp.Documents;
using Belnetor.MainApp.Documents.Lists;
using Belnetor.MainApp.Modules.AnalyticsActivity;
using Belnetor.Tests.Communication;
using Prism.Events;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Modules.MruBrowser;
using ZallaRen.WpfClient.Utilities;
using Xunit;

namespace Belnetor.Tests.MainApp
{
    // Services under the main application's activities that run without WPF.
    public sealed class ActivityServiceTests : IClassFixture<DataServerFixture>
    {
        private readonly DataServerFixture m_server;

        public ActivityServiceTests(DataServerFixture server) => m_server = server;

        [Fact]
        public async Task ChangeRegionFindsTheSeriesOfTheConceptInEachRegion()
        {
            var loader = new RegionsForRegionKeyLoader(DataServerFixture.CreateConnector(m_server.Configuration()));

            // Asks for the concept's series across all regions.
            var items = await loader.Load("GDP");

            // RegionItem is compared by value: a region key of one region code together with the
            // series code.
            Assert.Contains(new RegionItem(new RegionKey(new List<string> { "US" }), "usgdp"), items);
            Assert.Contains(new RegionItem(new RegionKey(new List<string> { "DE" }), "degdp"), items);
            // A series of another concept in the same region is not returned.
            Assert.DoesNotContain(items, i => i.SeriesCode == "uscpi");
        }

        // The file the user picks in the open dialog.
        private sealed class PickedFile(string path) : IOpenDialogFacade
        {
            public bool AddExtension { get; set; }
            public string DefaultExtension { get; set; }
            public string Title { get; set; }
            public string InitialDirectory { get; set; }
            public string DefaultDirectory { get; set; }
            public string FileName { get; set; } = path;
            public IList<DialogFilter> Filter { get; } = new List<DialogFilter>();
            public bool ShowDialog() => FileName != null;
            public IReadOnlyList<string> FileNames => new[] { FileName };
            public bool Multiselect { get; set; }
            public bool ValidateNames { get; set; }
            public bool FoldersOnly { get; set; }
        }

        [Fact]
        public void IndexBuilderWeightImportReadsTabSeparatedRowsAndSkipsEmptyLines()
        {
            var path = Path.GetTempFileName();
            // Three lines: a full row, an empty line, and a row whose weight field is empty after
            // the tab.
            File.WriteAllText(path, "usgdp\t0.6\n\ndegdp\t\n");
            IIndexBuilderImportFileHandler handler = new IndexBuilderImportFileHandler(
                new ZallaRen.AnalyticsProperties.Services.ErrorSink(), new FileOnDisk(), () => new PickedFile(path));

            var import = handler.ImportFile();
            // The file is removed before the asserts run.
            File.Delete(path);

            Assert.True(import.HasContent);
            // The empty line is skipped, and the empty trailing field is kept as an empty string
            // rather than being dropped.
            Assert.Equal(new[] { new[] { "usgdp", "0.6" }, new[] { "degdp", "" } }, import.Data.Select(r => r.ToArray()));
            // With a null path the dialog reports no choice, and ImportFile returns null.
            Assert.Null(((IIndexBuilderImportFileHandler)new IndexBuilderImportFileHandler(
                new ZallaRen.AnalyticsProperties.Services.ErrorSink(), new FileOnDisk(), () => new PickedFile(null))).ImportFile());
        }

        [Fact]
        public void ListEditsAddOnlyTheirNewValidExpressionsToTheRecentExpressions()
        {
            var aggregator = new EventAggregator();
            var published = new List<string[]>();
            // Each published batch of expressions is recorded as an array.
            aggregator.GetEvent<AddRecentExpressionsEvent>().Subscribe(e => published.Add(e.ToArray()));
            var tracker = new ListRecentExpressionTracker(aggregator);
            var channels = new ObservableCollection<ListChannelProperties> { new() { Expression = "usgdp" } };

            // The first update only establishes the existing expressions. Nothing is published for
            // them.
            tracker.Update(channels);
            channels.Add(new ListChannelProperties { Expression = "degdp" });
            // An expression with an error is added but must not be published.
            channels.Add(new ListChannelProperties { Expression = "usgdp +", ExpressionError = "syntax" });
            tracker.Update(channels);

            // One batch holding only the new valid expression. The expression that existed before
            // is not published again, and the erroneous one is left out.
            Assert.Equal(new[] { new[] { "degdp" } }, published);
        }
    }
}
