/*
 * Turns requested entity names into download items, and BuildQuery packs queued items that share a
 * revision choice into one request. For each item, the item's result element is picked out of the
 * shared answer. ProcessItemDownloadResult checks that element's type and deserializes it into
 * EntityData. CacheStoreProcessor writes only that element, so each item is cached on its own
 * under its item's cache policy. Two items are equal when their id and cache policy match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Communication.Cache;
using ZallaRen.Communication.Download;

namespace ZallaRen.Communication.Entity
{
    /// <summary>
    /// Downloads entities by name in batched "Entities?ids=a;b[&amp;rev=1]" requests; the answer
    /// holds one result element per name, an error result for a name the server does not know.
    /// Each entity's element is cached on its own under "entity.&lt;type&gt;".
    /// </summary>
    public sealed class EntityLoader : DownloadController<EntityData, XDocument, EntityLoader.EntityItemInformation>, IEntityLoader
    {
        /// <summary>
        /// One transformer instance serves every loader, and DownloadTransformer returns it.
        /// </summary>
        private static readonly DownloadedXmlDataTransformer XmlTransformer = new DownloadedXmlDataTransformer();

        public sealed class EntityItemInformation : DownloadItemInformation
        {
            public EntityItemInformation(string id, string expectedEntityType, bool includeRevisionHistory, bool avoidCache)
                : base(id, avoidCache, CachePolicyFor(expectedEntityType, includeRevisionHistory), null)
            {
                ExpectedEntityType = expectedEntityType;
                IncludeRevisionHistory = includeRevisionHistory;
            }

            public string ExpectedEntityType { get; }

            public bool IncludeRevisionHistory { get; }

            private static string CachePolicyFor(string entityType, bool includeRevisionHistory)
            {
                // Example: no expected type and no revisions give
                // WellKnownCachePolicyNames.Entity. Type "TimeSeries" with revisions gives
                // EntityPrefix plus "TimeSeries.revisions".
                var name = string.IsNullOrEmpty(entityType) ? WellKnownCachePolicyNames.Entity : WellKnownCachePolicyNames.EntityPrefix + entityType;
                // Kept apart from the entity without its revisions, which is cached under the same id.
                return includeRevisionHistory ? name + ".revisions" : name;
            }

            /// <summary>
            /// Two requests for the same id and the same cache policy are one item.
            /// ExpectedEntityType counts only through the policy name, and avoidCache does not
            /// count at all.
            /// </summary>
            public override bool Equals(object obj) => obj is EntityItemInformation other && other.Id == Id && other.CachePolicyName == CachePolicyName;

            public override int GetHashCode() => HashCode.Combine(Id, CachePolicyName);
        }

        public EntityLoader(IWebConnector webConnector, IDataCache cache, IClock clock, IErrorSink errorSink, ILogger logger, IForeground foreground)
            : base(webConnector, cache, clock, errorSink, logger, foreground)
        {
        }

        protected override IDownloadedDataTransformer<XDocument> DownloadTransformer => XmlTransformer;

        protected override bool StoreInCache => true;

        public IEnumerable<Task<DownloadResult<EntityData>>> DownloadEntitiesAndDeserializeAsync(IEnumerable<string> names, string expectedEntityType, bool includeRevisionHistory, CachePreference cachePreference, CancellationToken cancellationToken)
        {
            return DownloadEntitiesAndDeserializeAsync(names, expectedEntityType, includeRevisionHistory, cachePreference, null, cancellationToken);
        }

        public IEnumerable<Task<DownloadResult<EntityData>>> DownloadEntitiesAndDeserializeAsync(IEnumerable<string> names, string expectedEntityType, bool includeRevisionHistory, CachePreference cachePreference, WebRequestContext requestContext, CancellationToken cancellationToken)
        {
            // Each name becomes its own item, in the order given, and the AvoidCache preference
            // marks every item to bypass the cache.
            var items = names.Select(name => new EntityItemInformation(name, expectedEntityType, includeRevisionHistory, cachePreference == CachePreference.AvoidCache)).ToList();
            return DownloadAsync(items, cachePreference, requestContext, cancellationToken);
        }

        public IEnumerable<Task<DownloadResult<EntityData>>> DownloadEntitiesAndDeserializeAsync(IEnumerable<ItemRequest> names, string expectedEntityType, bool includeRevisionHistory, CachePreference cachePreference, CancellationToken cancellationToken)
        {
            // Only the name of each ItemRequest is used, and its other members are dropped here.
            return DownloadEntitiesAndDeserializeAsync(names.Select(n => n.Name.Name), expectedEntityType, includeRevisionHistory, cachePreference, null, cancellationToken);
        }

        public IEnumerable<Task<DownloadResult<EntityData>>> DownloadEntitiesAndDeserializeAsync(IEnumerable<ItemRequest> names, string expectedEntityType, bool includeRevisionHistory, CachePreference cachePreference, WebRequestContext requestContext, CancellationToken cancellationToken)
        {
            return DownloadEntitiesAndDeserializeAsync(names.Select(n => n.Name.Name), expectedEntityType, includeRevisionHistory, cachePreference, requestContext, cancellationToken);
        }

        /// <summary>
        /// Packs names with the same revision choice into one request while the query stays under
        /// the connector's maximum length.
        /// </summary>
        protected override DownloadTask<EntityItemInformation> BuildQuery(IQueue<RequestItem<EntityItemInformation>> items)
        {
            // A null first item gives no task.
            var first = items.Dequeue();
            if (first == null)
            {
                return null;
            }

            var builder = new StringBuilder("Entities?ids=").Append(Uri.EscapeDataString(first.Item.Id));
            var batch = new List<EntityItemInformation> { first.Item };
            var requestContext = first.RequestContext;
            // The loop stops at the first queued item whose revision flag differs, because
            // "&rev=1" applies to every id in the query. That item stays queued for a later query.
            for (var next = items.Peek(); next != null && next.Item.IncludeRevisionHistory == first.Item.IncludeRevisionHistory; next = items.Peek())
            {
                var escapedId = Uri.EscapeDataString(next.Item.Id);
                // The 1 is the ';', and the 6 is the length of "&rev=1", reserved even without
                // revisions. Example with a limit of 30: "Entities?ids=abc" has 16 characters, and
                // the next id "defghi" gives 16+1+6+6=29, so it is added. The first id is always
                // taken, whatever its length.
                if (builder.Length + 1 + escapedId.Length + 6 >= MaxQueryLength)
                {
                    break;
                }
                builder.Append(';').Append(escapedId);
                batch.Add(next.Item);
                // The request carries the merged contexts of every batched item.
                requestContext = WebRequestContext.Merge(requestContext, next.RequestContext);
                // Peek only looked at the item; Pop removes it now that it is in the batch.
                items.Pop();
            }
            if (first.Item.IncludeRevisionHistory)
            {
                builder.Append("&rev=1");
            }
            return new DownloadTask<EntityItemInformation>(builder.ToString(), batch, requestContext);
        }

        protected override EntityData ProcessItemDownloadResult(EntityItemInformation id, XDocument receivedData)
        {
            // FindResult throws when the answer holds no result element for this id.
            var fragment = FindResult(id, receivedData);
            var type = (string)fragment.Attribute("type");
            // An error result fails with its own text, or with "Not found: <id>" when it has none.
            if (type == WellKnownEntityTypeNames.Error)
            {
                throw new DownloadException(string.IsNullOrEmpty(fragment.Value) ? "Not found: " + id.Id : fragment.Value);
            }
            // With no expected type any type is accepted. Otherwise, expecting "TimeSeries" and
            // getting another type fails with "<id> is a <type>, not a TimeSeries".
            if (!string.IsNullOrEmpty(id.ExpectedEntityType) && type != id.ExpectedEntityType)
            {
                throw new DownloadException($"{id.Id} is a {type}, not a {id.ExpectedEntityType}");
            }
            return EntityData.LoadFromXml(fragment);
        }

        protected override void CacheStoreProcessor(EntityItemInformation id, XDocument receivedData, System.IO.Stream outputCacheStore)
        {
            // Only this item's element is stored, not the whole batched answer, so a later cache
            // read gets one entity whichever names shared its request.
            FindResult(id, receivedData).Save(outputCacheStore);
        }

        private static XElement FindResult(EntityItemInformation id, XDocument receivedData)
        {
            // Searches every descendant named result, not only direct children, and takes the
            // first whose identifier attribute matches ignoring case.
            return receivedData.Descendants("result").FirstOrDefault(e => string.Equals((string)e.Attribute("identifier"), id.Id, StringComparison.OrdinalIgnoreCase))
                ?? throw new DownloadException($"Could not find identifier '{id.Id}' in received data");
        }
    }
}
