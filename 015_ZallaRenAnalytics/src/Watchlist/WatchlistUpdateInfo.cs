/*
 * Holds a watchlist item's update state and stores it as a State element inside an update_info
 * element. LoadFromXml and SaveToXml mirror each other. Optional values are written only when set
 * or when they differ from their defaults, and missing ones are read back as those defaults.
 * DayInterval defaults to 7 both ways, so a value of 7 is never written and still loads as 7. Any
 * malformed value in the state is reported as an InvalidOperationException that contains the
 * offending XML.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using ZallaRen.Collections;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication;

namespace ZallaRen.Analytics.Watchlist
{
    public class WatchlistUpdateInfo : IXmlLoadSave
    {
        private static readonly XName StateElementName = WatchlistUtilities.XmlNamespace + "State";
        private static readonly XName LastUpdateElementName = WatchlistUtilities.XmlNamespace + "LastUpdate";
        private static readonly XName NextReleaseElementName = WatchlistUtilities.XmlNamespace + "NextRelease";
        private static readonly XName IsAnySeriesDiscontinuedElementName = WatchlistUtilities.XmlNamespace + "IsAnySeriesDiscontinued";
        private static readonly XName MonitoredReleasesElementName = WatchlistUtilities.XmlNamespace + "MonitoredReleases";
        private static readonly XName DocumentPathElementName = WatchlistUtilities.XmlNamespace + "DocumentPath";
        private static readonly XName OldestDataUpdateElementName = WatchlistUtilities.XmlNamespace + "OldestDataUpdate";
        private static readonly XName AlertOnUpdatedName = WatchlistUtilities.XmlNamespace + "AlerOnUpdated";
        private static readonly XName DayIntervalName = WatchlistUtilities.XmlNamespace + "DayInterval";

        public DateTimeOffset? DataLastUpdated { get; set; }

        public DateTimeOffset? OldestDataUpdate { get; set; }

        public DateTimeOffset? NextRelease { get; set; }

        public bool IsAnySeriesDiscontinued { get; set; }

        /// <summary>
        /// On save these names are joined with single spaces, and on load they are split on
        /// StringConstants.SpaceSeparator. For example, "A B" loads as two releases.
        /// </summary>
        public IReadOnlyCollection<string> MonitoredReleases { get; set; }

        public string DocumentPath { get; set; }

        public bool AlertOnUpdated { get; set; }

        public int DayInterval { get; set; }

        public void LoadFromXml(XElement document)
        {
            // update_info is looked up by an unqualified name, while the elements and attributes
            // inside State use WatchlistUtilities.XmlNamespace.
            XElement state = document.Element("update_info")?.Element(StateElementName);

            if (state != null)
            {
                try
                {
                    DataLastUpdated = (DateTimeOffset?)state.Attribute(LastUpdateElementName);
                    OldestDataUpdate = (DateTimeOffset?)state.Attribute(OldestDataUpdateElementName);
                    NextRelease = (DateTimeOffset?)state.Attribute(NextReleaseElementName);
                    IsAnySeriesDiscontinued = (bool?)state.Attribute(IsAnySeriesDiscontinuedElementName) ?? false;

                    string releases = (string)state.Element(MonitoredReleasesElementName);
                    MonitoredReleases = releases.IsNullOrEmpty() ?
                        Array.Empty<string>() :
                        releases.Split(StringConstants.SpaceSeparator);

                    DocumentPath = (string)state.Element(DocumentPathElementName);
                    AlertOnUpdated = (bool?)state.Attribute(AlertOnUpdatedName) ?? false;
                    try
                    {
                        // This inner catch gives a DayInterval-specific message. The outer
                        // FormatException handler does not catch the InvalidOperationException
                        // thrown here.
                        DayInterval = (int?)state.Attribute(DayIntervalName) ?? 7;
                    }
                    catch (FormatException e)
                    {
                        throw new InvalidOperationException("Invalid DayInterval: " + state.Attribute(DayIntervalName), e);
                    }
                }
                catch (FormatException e)
                {
                    // Any other badly formatted date or boolean attribute is reported together
                    // with the whole State element's XML.
                    throw new InvalidOperationException("Invalid XML:\n" + state.ToString(SaveOptions.OmitDuplicateNamespaces), e);
                }
            }
            else
            {
                // Without a State element, only these four properties are cleared. The remaining
                // properties keep their current values.
                DataLastUpdated = null;
                NextRelease = null;
                MonitoredReleases = Array.Empty<string>();
                DocumentPath = null;
            }
        }

        public void SaveToXml(XElement document)
        {
            // When there is no last update, no next release and no monitored release, nothing is
            // written at all. OldestDataUpdate, AlertOnUpdated and DayInterval are then not stored
            // either.
            if (!DataLastUpdated.HasValue && !NextRelease.HasValue && (MonitoredReleases == null || MonitoredReleases.Count == 0))
            {
                return;
            }

            var state = new XElement(StateElementName);
            if (DataLastUpdated.HasValue)
            {
                state.Add(new XAttribute(LastUpdateElementName, DataLastUpdated.Value));
            }

            if (OldestDataUpdate.HasValue)
            {
                state.Add(new XAttribute(OldestDataUpdateElementName, OldestDataUpdate.Value));
            }

            if (NextRelease.HasValue)
            {
                state.Add(new XAttribute(NextReleaseElementName, NextRelease.Value));
            }

            // False values are left out because LoadFromXml treats a missing attribute as false.
            if (IsAnySeriesDiscontinued)
            {
                state.Add(new XAttribute(IsAnySeriesDiscontinuedElementName, true));
            }

            if (AlertOnUpdated)
            {
                state.Add(new XAttribute(AlertOnUpdatedName, true));
            }

            if (DayInterval != 7)
            {
                state.Add(new XAttribute(DayIntervalName, DayInterval));
            }

            if (MonitoredReleases != null && MonitoredReleases.Count > 0)
            {
                state.Add(new XElement(MonitoredReleasesElementName, string.Join(" ", MonitoredReleases)));
            }

            if (!string.IsNullOrEmpty(DocumentPath))
            {
                state.Add(new XElement(DocumentPathElementName, DocumentPath));
            }

            document.Add(new XElement("update_info", state));
        }
    }
}
