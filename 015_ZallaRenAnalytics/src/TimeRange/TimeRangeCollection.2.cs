/*
 * Holds a named list of start/end time pairs and reads and writes it as XML in one fixed
 * namespace. Either end of a pair may be null, meaning that side is open. Saving writes a null end
 * as an empty attribute, and loading turns an empty or missing attribute back into null, so open
 * ends survive a round trip.
 */
using ZallaRen.Collections;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Xml.Linq;

namespace ZallaRen.Analytics.TimeRange;

public class TimeRangeCollection : Collection<
    Pair<PointInTime, PointInTime>>, IXmlLoadSave
{
    public string Name { get; set; } = null!;

    public void LoadFromXml(XElement document)
    {
        // Name is required; a missing attribute throws rather than leaving Name unset.
        Name = (string)document.AttributeOrThrow(Namespace + "Name");

        // Pairs are appended to whatever the collection already holds; loading does not clear it
        // first.
        foreach (var timeRange in document
                     .Elements(Namespace + "TimeRange"))
        {
            // A missing attribute casts to null, so both missing and empty Start give a null
            // start.
            var startStr = (string)timeRange.Attribute(
                Namespace + "Start");
            PointInTime? start = null;
            if (!string.IsNullOrEmpty(startStr))
                start = new PointInTime(
                    startStr,
                    CultureInfo.InvariantCulture);

            var endStr = (string)timeRange.Attribute(
                Namespace + "End");

            PointInTime? end = null;
            if (!string.IsNullOrEmpty(endStr))
                end = new PointInTime(
                    endStr,
                    CultureInfo.InvariantCulture);

            // The null-forgiving marks only quiet the compiler; null entries are stored as is and
            // mean an open end.
            Add(Pair.Create(
                    start!,
                    end!));
        }
    }

    public void SaveToXml(XElement document)
    {
        document.Add(new XAttribute(Namespace + "Name", Name));
        for (int i = 0; i < Count; i++)
        {
            var pair = this[i];
            XElement range =
                new(
                    Namespace + "TimeRange",
                    new XAttribute(
                        Namespace + "Start", pair.First?.ToInvariantString() ?? string.Empty),
                    new XAttribute(
                        Namespace + "End", pair.Second?.ToInvariantString() ?? string.Empty));

            document.Add(range);
        }
    }

    /// <summary>
    /// Wraps SaveToXml output in a TimeRangeCollection root element so the result is a complete
    /// document.
    /// </summary>
    public XDocument SaveToXmlDocument()
    {
        var document = new XDocument();
        var element = new XElement(Namespace + "TimeRangeCollection");
        SaveToXml(element);
        document.Add(element);
        return document;
    }

    /// <summary>
    /// Appends the given intervals in order without clearing existing entries.
    /// </summary>
    public void LoadFromRangePaintIntervals(
       IEnumerable<Pair<PointInTime, PointInTime>> intervals)
    {
        foreach (var interval in intervals)
            Add(interval);
    }

    private static readonly XNamespace Namespace =
        "http://schemas.example/2011/configuration/timerangecollection";
}
