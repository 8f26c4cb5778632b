/*
 * Checks how EntityHighlightManager assigns highlights to series rows. It asks each provider for
 * highlights keyed by entity name and gives each row the one found for its name. A later
 * assignment replaces an earlier highlight of the same provider type, and the result can be read
 * through Highlights or through HighlightIndexer by type name.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Translations;
using ZallaRen.WpfClient.Modules.EntityHighlighting;
using ZallaRen.WpfClient.ViewModels;
using Xunit;

namespace Belnetor.Tests.WpfClient
{
    /// <summary>
    /// The highlights that a search result's series rows get from the highlight providers.
    /// </summary>
    public sealed class EntityHighlightTests
    {
        /// <summary>
        /// Always returns one Favorites highlight for the name usgdp and none for any other row.
        /// </summary>
        private sealed class Favorites : IEntityHighlightProvider
        {
            /// <summary>
            /// Read at every call, so changing it between assignments shows which result a row
            /// keeps.
            /// </summary>
            public string Text = "favourite";

            public Task<IDictionary<string, EntityHighlightResult>> GetHighlightsForEntities(
                IReadOnlyCollection<EntityInstanceThatHasAnInstanceViewModel> entities, CancellationToken cancellationToken) =>
                Task.FromResult<IDictionary<string, EntityHighlightResult>>(new Dictionary<string, EntityHighlightResult>
                {
                    ["usgdp"] = new(HighlightProviderType.Favorites, Text)
                });
        }

        /// <summary>
        /// Builds a TimeSeries row whose name serves as both the display text and the key the
        /// provider's dictionary is matched on.
        /// </summary>
        private static EntityInstanceThatHasAnInstanceViewModel Row(string name) =>
            new(new StringWithTranslation(name), new BasicEntity(name, "TimeSeries", MetaAttributeCollection.Empty),
                true, 0, false, false, false, false, null, null, null, null);

        [Fact]
        public async Task A_row_gets_the_highlight_found_for_its_name_and_a_new_one_of_the_same_kind_replaces_it()
        {
            var provider = new Favorites();
            var manager = new EntityHighlightManager(new IEntityHighlightProvider[] { provider });
            var found = Row("usgdp");
            var other = Row("segdp");

            await manager.AssignHighlights(new[] { found, other }, CancellationToken.None);
            provider.Text = "favourite again";
            // The second pass must replace the first highlight, not add a second one, so Single
            // must find exactly one.
            await manager.AssignHighlights(new[] { found, other }, CancellationToken.None);

            Assert.Equal("favourite again", Assert.Single(found.Highlights).Description);
            Assert.Equal("favourite again", found.HighlightIndexer["Favorites"]?.Description);
            // A highlight type that no provider returned reads as null through the indexer.
            Assert.Null(found.HighlightIndexer["KeySeries"]);
            // segdp is not among the provider's keys, so that row gets no highlight.
            Assert.Empty(other.Highlights);
        }
    }
}
