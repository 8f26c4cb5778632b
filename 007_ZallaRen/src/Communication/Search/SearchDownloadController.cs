using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.Communication.Cache;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Entity;

namespace ZallaRen.Communication.Search
{
    /// <summary>
    /// Runs searches: an item's id is the search's query string, sent as "Search?&lt;id&gt;", one
    /// request per search; the answer lists the entities found as result elements, best first.
    /// </summary>
    public sealed class SearchDownloadController : DownloadController<SearchResultCollection, XDocument, DownloadItemInformation>
    {
        private static readonly DownloadedXmlDataTransformer XmlTransformer = new DownloadedXmlDataTransformer();

        public SearchDownloadController(IWebConnector webConnector, IDataCache cache, IClock clock, IErrorSink errorSink, ILogger logger, IForeground foreground)
            : base(webConnector, cache, clock, errorSink, logger, foreground)
        {
        }

        protected override IDownloadedDataTransformer<XDocument> DownloadTransformer => XmlTransformer;

        protected override bool StoreInCache => true;

        /// <summary>
        /// The item for a free-text search: the words must all be found in a name or attribute
        /// value; the frequency and the types, when given, must match.
        /// </summary>
        public static DownloadItemInformation CreateItem(string text, SeriesCalendarFrequency? frequency, bool includeDiscontinued, IEnumerable<string> entityTypes, bool avoidCache)
        {
            var query = new StringBuilder("q=").Append(Uri.EscapeDataString(text ?? string.Empty));
            foreach (var type in entityTypes ?? Enumerable.Empty<string>())
            {
                query.Append("&type=").Append(Uri.EscapeDataString(type));
            }
            if (frequency != null)
            {
                query.Append("&freq=").Append(frequency);
            }
            if (includeDiscontinued)
            {
                query.Append("&disc=1");
            }
            return new DownloadItemInformation(query.ToString(), avoidCache, WellKnownCachePolicyNames.IndexSearch, null);
        }

        /// <summary>
        /// The item for a search by attribute values: for each set, entities of one of its types
        /// that have, for each group, one of its values ("attr=Region:US,CA"), with the set's free
        /// text, with its included attributes ("hasattr=Unit") and none of its excluded attributes
        /// ("noattr=Unit") or values ("notattr=Region:SE").
        /// </summary>
        public static IEnumerable<DownloadItemInformation> CreateItems(SearchQuery searchQuery, bool avoidCache)
        {
            foreach (var set in searchQuery.Sets)
            {
                var query = new StringBuilder("q=").Append(Uri.EscapeDataString(set.FreeText ?? string.Empty));
                foreach (var type in set.EntityTypes)
                {
                    query.Append("&type=").Append(Uri.EscapeDataString(type.TypeName));
                }
                foreach (var group in set.IncludedAttributeValues.Where(g => g.Count > 0))
                {
                    var attribute = group.First().AttributeDefinitionId;
                    query.Append("&attr=").Append(Uri.EscapeDataString(attribute + ":" + string.Join(",", group.Select(v => v.Value))));
                }
                foreach (var attribute in set.IncludedAttributes)
                {
                    query.Append("&hasattr=").Append(Uri.EscapeDataString(attribute.Id));
                }
                foreach (var attribute in set.ExcludedAttributes)
                {
                    query.Append("&noattr=").Append(Uri.EscapeDataString(attribute.Id));
                }
                foreach (var group in set.ExcludedAttributeValues.GroupBy(v => v.AttributeDefinitionId))
                {
                    query.Append("&notattr=").Append(Uri.EscapeDataString(group.Key + ":" + string.Join(",", group.Select(v => v.Value))));
                }
                if (searchQuery.IncludeDiscontinuedSeries)
                {
                    query.Append("&disc=1");
                }
                yield return new DownloadItemInformation(query.ToString(), avoidCache, WellKnownCachePolicyNames.IndexSearch, null);
            }
        }

        protected override DownloadTask<DownloadItemInformation> BuildQuery(IQueue<RequestItem<DownloadItemInformation>> items)
        {
            var item = items.Dequeue();
            return item == null ? null : new DownloadTask<DownloadItemInformation>("Search?" + item.Item.Id, new[] { item.Item }, item.RequestContext);
        }

        protected override SearchResultCollection ProcessItemDownloadResult(DownloadItemInformation id, XDocument receivedData)
        {
            var error = receivedData.Root?.Element("error");
            if (error != null)
            {
                throw new DownloadException(error.Value);
            }
            return new SearchResultCollection(receivedData.Descendants("result").Select(e => (IEntity)EntityData.LoadFromXml(e)))
            {
                IsTruncated = (string)receivedData.Root?.Attribute("truncated") == "1",
            };
        }

        protected override void CacheStoreProcessor(DownloadItemInformation id, XDocument receivedData, System.IO.Stream outputCacheStore)
        {
            receivedData.Save(outputCacheStore);
        }
    }
}
