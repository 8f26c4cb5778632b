using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Translations;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.FileStorage;

namespace ZallaRen.Browse.TreeModel
{
    /// <summary>
    /// A node of a navigation tree read from the tree's XML. The attributes that every node has
    /// (Title, ChineseTitle, EntityName, EntityType, Id, HasEntities, SearchEntityType,
    /// AlwaysIncludeDiscontinuedSeries, SearchCueBanner) are read here; the derived node checks
    /// its element, reads the rest and makes its children. The entities under a node come from
    /// LoadEntitiesOverride. Such a node has no groups.
    /// </summary>
    public abstract class NavigationTreeNodeBase : INavigationTreeNode, IXmlLoadSave
    {
        protected NavigationTreeNodeBase(IResolver resolver)
        {
            Resolver = resolver;
        }

        protected IResolver Resolver { get; }

        /// <summary>
        /// The node above this one; null for a node at the top of the tree.
        /// </summary>
        public INavigationTreeNode? Parent { get; set; }

        public abstract string ProviderPrefix { get; }

        public string SearchEntityType { get; private set; } = "TimeSeries";

        public string Title => Titles.English;

        public StringWithTranslation Titles { get; private set; } = new(string.Empty);

        public string EntityName { get; private set; } = null!;

        public string EntityType { get; private set; } = null!;

        public string NodeId { get; private set; } = null!;

        public bool HasChildren { get; protected set; }

        public bool HasEntities { get; protected set; }

        public bool AlwaysIncludeDiscontinuedSeries { get; private set; }

        public ShareLevel? ShareLevel => null;

        public bool? IsRegionFilteringAllowed => null;

        public bool HasGroups => false;

        public string GroupQueryResultBy => null!;

        public string UnspecifiedGroupDescription => null!;

        public bool SupportSearch => HasEntities;

        public string SearchCueBanner { get; private set; } = null!;

        public abstract Task<IReadOnlyCollection<INavigationTreeNode>> LoadChildren(CachePreference cachePreference, WebRequestContext requestContext, CancellationToken cancellationToken);

        /// <summary>
        /// The entities under this node that the query matches.
        /// </summary>
        public Task<IEnumerable<IEntity>> LoadEntities(string rawQuery, ISearchFilter filter, CachePreference cachePreference, CancellationToken cancellationToken) =>
            LoadEntitiesOverride(rawQuery, filter, cachePreference, cancellationToken);

        public Task<GroupResult> LoadGroups(ISearchFilter searchFilter, CachePreference cachePreference, CancellationToken cancellationToken) => throw new NotSupportedException();

        public Task<GroupResult> LoadGroups(string entityName, ISearchFilter searchFilter, CachePreference cachePreference, CancellationToken cancellationToken) => throw new NotSupportedException();

        protected abstract Task<IEnumerable<IEntity>> LoadEntitiesOverride(string rawQuery, ISearchFilter filter, CachePreference cachePreference, CancellationToken cancellationToken);

        protected abstract void LoadFromXml(XElement element);

        void IXmlLoadSave.LoadFromXml(XElement document)
        {
            Titles = new StringWithTranslation((string?)document.Attribute("Title") ?? string.Empty, (string?)document.Attribute("ChineseTitle"));
            EntityName = (string?)document.Attribute("EntityName")!;
            EntityType = (string?)document.Attribute("EntityType")!;
            NodeId = (string?)document.Attribute("Id")!;
            HasEntities = (bool?)document.Attribute("HasEntities") ?? false;
            SearchEntityType = (string?)document.Attribute("SearchEntityType") ?? SearchEntityType;
            AlwaysIncludeDiscontinuedSeries = (bool?)document.Attribute("AlwaysIncludeDiscontinuedSeries") ?? false;
            SearchCueBanner = (string?)document.Attribute("SearchCueBanner")!;
            LoadFromXml(document);
        }

        void IXmlLoadSave.SaveToXml(XElement document) => throw new NotSupportedException("A navigation tree is only read.");
    }
}
