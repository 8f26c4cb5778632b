/*
 * Holds one watchlist entry's settings and reads and writes them as XML: a comment, monitored
 * series names, related document links, an alert flag and a day interval. SaveToXml appends a
 * watchlist_configuration element that wraps a namespaced Item element. LoadFromXml reads that
 * same path back from the element it is given, so both methods work against a common parent
 * element.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication;

namespace ZallaRen.Analytics.Watchlist
{
    public class WatchlistConfigurationItem : IXmlLoadSave
    {
        /// <summary>
        /// Child names use WatchlistUtilities.XmlNamespace, while the outer watchlist_configuration
        /// element has no namespace.
        /// </summary>
        private static readonly XName MonitoredSeriesElementName = WatchlistUtilities.XmlNamespace + "MonitoredSeries";
        private static readonly XName RelatedDocumentsElementsName = WatchlistUtilities.XmlNamespace + "RelatedDocuments";
        private static readonly XName ReferenceElementName = WatchlistUtilities.XmlNamespace + "Reference";
        /// <summary>
        /// Used as an attribute name on Reference elements, so the Link attribute is namespaced
        /// too.
        /// </summary>
        private static readonly XName LinkElementName = WatchlistUtilities.XmlNamespace + "Link";
        private static readonly XName ItemElementName = WatchlistUtilities.XmlNamespace + "Item";
        private static readonly XName CommentElementName = WatchlistUtilities.XmlNamespace + "Comment";
        private static readonly XName DayIntervalName = WatchlistUtilities.XmlNamespace + "DayInterval";
        private static readonly XName AlertOnUpdatedName = WatchlistUtilities.XmlNamespace + "AlertOnUpdated";

        public Boolean AlertOnUpdated { get; set; }
        /// <summary>
        /// DefaultDayInterval is used when the element is absent on load, and SaveToXml omits the
        /// element at this value, so a round trip keeps 7.
        /// </summary>
        public const Int32 DefaultDayInterval = 7;
        public Int32 DayInterval { get; set; }
        public String Comment { get; set; }
        public IReadOnlyList<String> MonitoredSeries { get; set; }
        public IReadOnlyList<ResourceLink> RelatedDocuments { get; set; }

        public void LoadFromXml(XElement document)
        {
            // Both outer elements are fetched with ElementOrThrow. The optional children below use
            // explicit XElement casts, which turn an absent element into null.
            var item = document.ElementOrThrow("watchlist_configuration").ElementOrThrow(ItemElementName);

            Comment = (String)item.Element(CommentElementName);

            // An absent element becomes an empty string, and splitting it yields one empty entry,
            // so MonitoredSeries then has a count of 1 rather than 0.
            String monitoredSeriesOrEmpty = (String)item.Element(MonitoredSeriesElementName) ?? String.Empty;

            MonitoredSeries = monitoredSeriesOrEmpty.Split(StringConstants.SpaceSeparator);

            AlertOnUpdated = (Boolean?)item.Element(AlertOnUpdatedName) ?? false;
            DayInterval = (Int32?)item.Element(DayIntervalName) ?? DefaultDayInterval;

            var references = item.Element(RelatedDocumentsElementsName);

            // All other properties are already set before this early return, so a document without
            // RelatedDocuments still loads fully, with an empty list.
            if (references == null)
            {
                RelatedDocuments = Array.Empty<ResourceLink>();
                return;
            }

            var list = new List<ResourceLink>();

            foreach (var reference in references.Elements(ReferenceElementName))
            {
                // Each Reference must carry the Link attribute, and its element text becomes the
                // description. RelativeOrAbsolute accepts relative paths, but malformed text
                // throws UriFormatException.
                var link = (String)reference.AttributeOrThrow(LinkElementName);
                var description = (String)reference;

                list.Add(new ResourceLink(new Uri(link, UriKind.RelativeOrAbsolute), description));
            }

            RelatedDocuments = list;
        }

        /// <summary>
        /// MonitoredSeries and RelatedDocuments must be non-null before saving, because their Count
        /// is read.
        /// </summary>
        public void SaveToXml(XElement document)
        {
            XElement item = new XElement(ItemElementName);

            // Blank comments are dropped, so a whitespace-only Comment loads back as null.
            if (!String.IsNullOrWhiteSpace(Comment))
            {
                item.Add(new XElement(CommentElementName, Comment));
            }

            if (MonitoredSeries.Count > 0)
            {
                // Names are joined with single spaces and split again on load.
                item.Add(new XElement(MonitoredSeriesElementName, String.Join(" ", MonitoredSeries)));
            }

            if (RelatedDocuments.Count > 0)
            {
                var relatedDocuments = new XElement(RelatedDocumentsElementsName);

                foreach (var relatedResource in RelatedDocuments)
                {
                    // OriginalString writes the link text back exactly as it was parsed.
                    relatedDocuments.Add(new XElement(ReferenceElementName,
                        new XAttribute(LinkElementName, relatedResource.Uri.OriginalString),
                        relatedResource.Description));
                }

                item.Add(relatedDocuments);
            }

            // AlertOnUpdated is always written, even when false.
            item.Add(new XElement(AlertOnUpdatedName, AlertOnUpdated));

            if (DayInterval != DefaultDayInterval)
            {
                item.Add(new XElement(DayIntervalName, DayInterval));
            }

            // The Item element is wrapped in watchlist_configuration and appended, which is the
            // path LoadFromXml expects under its argument.
            document.Add(new XElement("watchlist_configuration", item));
        }
    }
}
