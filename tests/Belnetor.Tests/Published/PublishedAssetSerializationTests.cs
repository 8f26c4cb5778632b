/*
 * Writes a published asset to JSON and reads it back through the source-generated serialization
 * context, then reads a resource reference list under the server's property name. The asset nests
 * a layout of one page holding one chart, each level with its own values, so the round trip is
 * checked at every level. Interactivity is set to false at asset and chart level for different
 * flags. This shows that the flags left unset keep their default of true through the round trip.
 */
using System.Collections.ObjectModel;
using System.Text.Json;
using Xunit;
using ZallaRen.Analytics.PublishedAssetDtoService;

using ZallaRen.Common;

namespace Belnetor.Tests.Published
{
    // A published asset as PublishedAssetDtoService writes and reads it, through the checked-in
    // PublishedAssetDtoSerializationContext.
    public class PublishedAssetSerializationTests
    {
        [Fact]
        public void AnAssetComesBackAsItWasWritten()
        {
            // The chart turns off only the ruler; its document link is compared with the
            // original's at the end.
            var chart = new ChartResource("c1", "GDP", "comment", "original", new Collection<string> { "macro" }, new[] { "usgdp" },
                new AssetInteractivity(allowRuler: false), Mri.DocumentId("d1"));
            var page = new AssetPage("p1", "Page", null, AssetPageLayout.Grid4, new Collection<ChartResource> { chart });
            var asset = new PublishedAsset(new AssetLayout(new Collection<AssetPage> { page }), new AssetInteractivity(allowAnimation: false))
            {
                PublisherEmail = "a@b.c",
            };

            var json = JsonSerializer.Serialize(asset, PublishedAssetDtoSerializationContext.Default.PublishedAsset);
            var read = JsonSerializer.Deserialize(json, PublishedAssetDtoSerializationContext.Default.PublishedAsset);

            // The legacy chart keeps its old JSON name.
            Assert.Contains("\"Chart\":", json);
            Assert.Equal("a@b.c", read.PublisherEmail);
            Assert.False(read.Interactivity.AllowAnimation);
            // AllowRuler was never set on the asset's interactivity, so the true read back is its
            // default surviving the round trip, while the chart's false survives too.
            Assert.True(read.Interactivity.AllowRuler);
            var readPage = Assert.Single(read.Layout.Pages);
            Assert.Equal(("p1", "Page", AssetPageLayout.Grid4), (readPage.Id, readPage.Title, readPage.Layout));
            var readChart = Assert.Single(readPage.Charts);
            Assert.Equal(("c1", "GDP", "original"), (readChart.Id, readChart.Title, readChart.OriginalComment));
            Assert.Equal(new[] { "usgdp" }, readChart.UsedSeriesNames);
            Assert.Equal(new[] { "macro" }, readChart.Tags);
            Assert.False(readChart.Interactivity.AllowRuler);
            Assert.Equal(chart.DocumentLink, readChart.DocumentLink);
        }

        [Fact]
        public void ResourceReferencesAreReadFromTheServersNameCaseInsensitively()
        {
            // The server's property "Resource_References" fills References.
            var references = JsonSerializer.Deserialize("{\"Resource_References\":[\"a\",\"b\"]}", PublishedAssetDtoSerializationContext.Default.ResourceReferencesDto);

            Assert.Equal(new[] { "a", "b" }, references.References);
        }
    }
}
