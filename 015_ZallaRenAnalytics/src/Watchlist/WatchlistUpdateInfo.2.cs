/*
 * Holds a watchlist's update state and reads and writes it under an unqualified "update_info"
 * element whose "State" child uses the watchlist namespace. Values that equal their defaults are
 * left out of the XML, and loading restores those defaults: false for the flags and 7 for
 * DayInterval. Badly formatted values surface as InvalidOperationException carrying the offending
 * XML, not as FormatException.
 */
using ZallaRen.Collections;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace ZallaRen.Analytics.Watchlist;

public class WatchlistUpdateInfo : IXmlLoadSave
{
    public DateTimeOffset? DataLastUpdated { get; set; }

    public DateTimeOffset? OldestDataUpdate { get; set; }

    public DateTimeOffset? NextRelease { get; set; }

    public bool IsAnySeriesDiscontinued { get; set; }

    public IReadOnlyCollection<string> MonitoredReleases { get; set; } = null!;

    public string? DocumentPath { get; set; }

    public bool AlertOnUpdated { get; set; }

    public int DayInterval { get; set; }

    public void LoadFromXml(XElement document)
    {
        // The null-conditional lets a missing "update_info" or missing State fall to the else
        // branch instead of throwing.
        var element = document.Element("update_info")?.Element(
            StateElementName);

        if (element != null)
        {
            try
            {
                // Casting an XAttribute to a nullable type gives null when the attribute is
                // missing and throws FormatException when its text cannot be parsed.
                DataLastUpdated =
                    (DateTimeOffset?)element.Attribute(
                        LastUpdateElementName);

                OldestDataUpdate =
                    (DateTimeOffset?)element.Attribute(
                        OldestDataUpdateElementName);

                NextRelease =
                    (DateTimeOffset?)element.Attribute(
                        NextReleaseElementName);

                // A missing flag reads as false, matching SaveToXml, which writes it only when
                // true.
                IsAnySeriesDiscontinued =
                    (bool?)element.Attribute(
                        IsAnySeriesDiscontinuedElementName) ?? default;

                var monitoredReleasesString =
                    (string?)element.Element(MonitoredReleasesElementName);

                // Releases are stored as one space-separated string; null or empty gives an empty
                // array, never null.
                MonitoredReleases = monitoredReleasesString.IsNullOrEmpty()
                    ? Array.Empty<string>()
                    : monitoredReleasesString.Split(
                        StringConstants.SpaceSeparator);

                DocumentPath =
                    (string?)element.Element(DocumentPathElementName);

                AlertOnUpdated =
                    (bool?)element.Attribute(AlertOnUpdatedName)
                    ?? default;

                try
                {
                    // A missing DayInterval reads as 7, the value SaveToXml leaves out. The inner
                    // catch reports just the bad attribute, so this failure never reaches the
                    // outer catch.
                    DayInterval = (int?)element.Attribute(DayIntervalName) ?? 7;
                }
                catch (FormatException ex)
                {
                    throw new InvalidOperationException(
                        "Invalid DayInterval: " +
                        element.Attribute(DayIntervalName),
                        ex);
                }
            }
            catch (FormatException ex)
            {
                // Any other parse failure reports the whole State element so the bad value can be
                // located.
                throw new InvalidOperationException(
                    "Invalid XML:\n" +
                    element.ToString(
                        SaveOptions.OmitDuplicateNamespaces),
                    ex);
            }
        }
        else
        {
            // Only these four properties are cleared; OldestDataUpdate, IsAnySeriesDiscontinued,
            // AlertOnUpdated and DayInterval keep their previous values.
            DataLastUpdated = null;
            NextRelease = null;
            MonitoredReleases = Array.Empty<string>();
            DocumentPath = null;
        }
    }

    public void SaveToXml(XElement document)
    {
        // Nothing is written unless DataLastUpdated, NextRelease or at least one monitored release
        // is present. For example, with only AlertOnUpdated set, no update_info element is added.
        if (DataLastUpdated == null &&
            NextRelease == null &&
            (MonitoredReleases == null ||
             MonitoredReleases.Count == 0))
            return;

        var element = new XElement(StateElementName);
        if (DataLastUpdated != null)
            element.Add(
                new XAttribute(
                    LastUpdateElementName, DataLastUpdated.Value));

        if (OldestDataUpdate != null)
            element.Add(
                new XAttribute(
                    OldestDataUpdateElementName, OldestDataUpdate.Value));

        if (NextRelease != null)
            element.Add(
                new XAttribute(
                    NextReleaseElementName, NextRelease.Value));

        // Flags are written only when true; loading reads a missing flag back as false.
        if (IsAnySeriesDiscontinued)
            element.Add(
                new XAttribute(
                    IsAnySeriesDiscontinuedElementName,
                    IsAnySeriesDiscontinued));

        if (AlertOnUpdated)
            element.Add(
                new XAttribute(
                    AlertOnUpdatedName, AlertOnUpdated));

        // Writing DayInterval only when it differs from 7 keeps the default out of the file; a
        // value of 7 reloads as 7.
        if (DayInterval != 7)
            element.Add(
                new XAttribute(
                    DayIntervalName, DayInterval));

        if (MonitoredReleases != null && MonitoredReleases.Count > 0)
            element.Add(
                new XElement(
                    MonitoredReleasesElementName,
                    string.Join(" ", MonitoredReleases)));

        if (!string.IsNullOrEmpty(DocumentPath))
            element.Add(
                new XElement(
                    DocumentPathElementName, DocumentPath));

        document.Add(new XElement("update_info", element));
    }

    private static readonly XName StateElementName =
        WatchlistUtilities.XmlNamespace + "State";

    private static readonly XName LastUpdateElementName =
        WatchlistUtilities.XmlNamespace + "LastUpdate";

    private static readonly XName NextReleaseElementName =
        WatchlistUtilities.XmlNamespace + "NextRelease";

    private static readonly XName IsAnySeriesDiscontinuedElementName =
        WatchlistUtilities.XmlNamespace + "IsAnySeriesDiscontinued";

    private static readonly XName MonitoredReleasesElementName =
        WatchlistUtilities.XmlNamespace + "MonitoredReleases";

    private static readonly XName DocumentPathElementName =
        WatchlistUtilities.XmlNamespace + "DocumentPath";

    private static readonly XName OldestDataUpdateElementName =
        WatchlistUtilities.XmlNamespace + "OldestDataUpdate";

    private static readonly XName AlertOnUpdatedName =
        WatchlistUtilities.XmlNamespace + "AlerOnUpdated";

    private static readonly XName DayIntervalName =
        WatchlistUtilities.XmlNamespace + "DayInterval";
}
