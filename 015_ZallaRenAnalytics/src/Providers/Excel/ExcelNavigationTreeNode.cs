/*
 * Builds the navigation tree for the Excel provider's series. The public constructor makes the
 * root, whose children are computed only when first requested. At that point the entity
 * definitions are fetched to learn the time series' title attributes, every series definition
 * becomes a leaf node, and Group nests the leaves under one level of nodes per grouping attribute
 * that was given. Group nodes hold a closure over their members and build their own children on
 * request, so each level is grouped only when it is opened.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Browse.TreeModel;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Translations;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;
using ZallaRen.FileStorage;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Providers.Excel
{
    /// <summary>
    /// The root of the Excel provider's tree, titled with the provider's description: the series
    /// definitions grouped by their region and then by their category (a group is titled with the
    /// value's description; a series without the attribute stays one level up), each series a
    /// node that points at its entity, titled with the time series' title attributes.
    /// </summary>
    public sealed class ExcelNavigationTreeNode : INavigationTreeNode
    {
        /// <summary>
        /// Serves both as the key of the entity definition looked up for titles and as the entity
        /// type of every leaf.
        /// </summary>
        private const string TimeSeries = "TimeSeries";

        private readonly Func<CancellationToken, Task<IReadOnlyCollection<INavigationTreeNode>>>? m_loadChildren;

        public ExcelNavigationTreeNode(ExcelSeriesProvider provider, ExcelSeriesDefinitionCollection seriesCollection,
            IEntityDefinitionCollectionSource entityDefinitionCollectionSource, DictionaryAttributeDefinition? region, DictionaryAttributeDefinition? category)
            : this(provider.Descriptor.Prefix, provider.Description, provider.Descriptor.Prefix, null, null)
        {
            // Only the attributes that were given become levels, so the tree has zero, one or two
            // grouping levels.
            var levels = new[] { region, category }.Where(a => a != null).Select(a => a!).ToList();
            // The series are copied once here, so later changes to the collection do not reach
            // this tree.
            var definitions = seriesCollection.ToList();
            m_loadChildren = async cancellationToken =>
            {
                var entityDefinitions = await entityDefinitionCollectionSource.EntityDefinitionCollectionAsync.ConfigureAwait(false);
                // Without a TimeSeries entity definition there are no title attributes, and every
                // leaf falls back to its PrimaryName.
                var titleAttributes = entityDefinitions.TryGetValue(TimeSeries, out var timeSeries) ? timeSeries.TitleAttributes : Array.Empty<string>();
                var leaves = definitions
                    .Select(d => (d.MetaAttributes, (INavigationTreeNode)new ExcelNavigationTreeNode(ProviderPrefix, SeriesTitle(d, titleAttributes),
                        d.PrimaryName!, SeriesCatalog.MakeSeriesNameWithPrefix(d.PrimaryName, provider), null)))
                    .ToList();
                return await Group(leaves, levels, 0, NodeId, cancellationToken).ConfigureAwait(false);
            };
            // This replaces the false that the chained constructor set while there was no loader
            // yet. A provider with no series therefore shows no children even though a loader
            // exists.
            HasChildren = definitions.Count > 0;
        }

        private ExcelNavigationTreeNode(string prefix, string title, string nodeId, string? entityName,
            Func<CancellationToken, Task<IReadOnlyCollection<INavigationTreeNode>>>? loadChildren)
        {
            ProviderPrefix = prefix;
            Titles = new StringWithTranslation(title);
            NodeId = nodeId;
            EntityName = entityName;
            EntityType = entityName == null ? null : TimeSeries;
            m_loadChildren = loadChildren;
            HasChildren = loadChildren != null;
        }

        private static string SeriesTitle(ExcelSeriesDefinition definition, IReadOnlyList<string> titleAttributes)
        {
            // Example: title attributes A and B with values "Spain" and "EUR" give "Spain, EUR". A
            // missing or empty value is skipped, and if none remains the primary name is used.
            var parts = titleAttributes
                .Select(a => definition.MetaAttributes.TryGetFirstString(a, out var text) ? text : null)
                .Where(t => !string.IsNullOrEmpty(t))
                .ToList();
            return parts.Count > 0 ? string.Join(", ", parts) : definition.PrimaryName ?? string.Empty;
        }

        private async Task<IReadOnlyCollection<INavigationTreeNode>> Group(IReadOnlyList<(MetaAttributeCollection Meta, INavigationTreeNode Node)> items,
            IReadOnlyList<DictionaryAttributeDefinition> levels, int level, string parentId, CancellationToken cancellationToken)
        {
            // Past the last level the leaves are returned sorted by title with
            // StringNumericComparer.Default.
            if (level == levels.Count)
            {
                return items.Select(i => i.Node).OrderBy(n => n.Title, StringNumericComparer.Default).ToList();
            }

            var attribute = levels[level];
            var result = new List<INavigationTreeNode>();
            // Series are grouped by the first value of this level's attribute, and a series
            // without that attribute falls into the group whose key is null.
            foreach (var group in items.GroupBy(i => i.Meta.TryGetFirstValue(attribute.Id, out object value) ? value : null))
            {
                var members = group.ToList();
                if (group.Key == null)
                {
                    // Such series get no node of their own but are grouped by the next level in
                    // place. For example, a series with a category but no region appears under a
                    // category node directly below the root.
                    result.AddRange(await Group(members, levels, level + 1, parentId, cancellationToken).ConfigureAwait(false));
                    continue;
                }

                var title = await attribute.GetValuePresentationText(group.Key, cancellationToken).ConfigureAwait(false);
                // Ids extend the parent's path. For example, parent "P" with attribute "r" and
                // value "E" gives "P/r=E", and one more level with "c" and "F" gives "P/r=E/c=F".
                var nodeId = parentId + "/" + attribute.Id + "=" + group.Key;
                result.Add(new ExcelNavigationTreeNode(ProviderPrefix, title ?? group.Key.ToString()!, nodeId, null,
                    c => Group(members, levels, level + 1, nodeId, c)));
            }

            // Group nodes, which have no entity name, sort before series, and each kind is then
            // sorted by title.
            return result.OrderBy(n => n.EntityName != null).ThenBy(n => n.Title, StringNumericComparer.Default).ToList();
        }

        public string ProviderPrefix { get; }

        public string SearchEntityType => TimeSeries;

        public string Title => Titles.English;

        public StringWithTranslation Titles { get; }

        public string? EntityName { get; }

        public string? EntityType { get; }

        public bool HasChildren { get; }

        /// <summary>
        /// The cache preference and request context are not used. A leaf has no loader and gets an
        /// empty collection.
        /// </summary>
        public Task<IReadOnlyCollection<INavigationTreeNode>> LoadChildren(CachePreference cachePreference, WebRequestContext requestContext, CancellationToken cancellationToken)
            => m_loadChildren?.Invoke(cancellationToken) ?? Task.FromResult<IReadOnlyCollection<INavigationTreeNode>>(Array.Empty<INavigationTreeNode>());

        public string NodeId { get; }

        public bool AlwaysIncludeDiscontinuedSeries => true;

        public ShareLevel? ShareLevel => null;

        public bool? IsRegionFilteringAllowed => false;

        public bool HasEntities => false;

        public bool HasGroups => false;

        public Task<GroupResult> LoadGroups(ISearchFilter searchFilter, CachePreference cachePreference, CancellationToken cancellationToken) => throw new NotSupportedException();

        public string? GroupQueryResultBy => null;

        public string? UnspecifiedGroupDescription => null;

        public bool SupportSearch => false;

        public string? SearchCueBanner => null;

        public Task<GroupResult> LoadGroups(string entityName, ISearchFilter searchFilter, CachePreference cachePreference, CancellationToken cancellationToken) => throw new NotSupportedException();
    }
}
