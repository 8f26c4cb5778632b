/*
 * Reads and writes a named list of time ranges as XML, where each range is a pair of optional
 * start and end points. LoadFromXml and LoadFromRangePaintIntervals both add to the items already
 * in the list and never clear them. SaveToXml and LoadFromXml use the same attribute names, so a
 * saved list can be loaded back. An absent end is written as an empty attribute and read back as
 * null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Xml.Linq;

using ZallaRen.Collections;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.Common.Extensions;
using System.CodeDom;

namespace ZallaRen.Analytics.TimeRange
{
    public class TimeRangeCollection : Collection<Pair<PointInTime, PointInTime>>, IXmlLoadSave
    {
        private static readonly XNamespace Namespace = "http://schemas.garderen.eu/2011/configuration/timerangecollection";

        public string Name { get; set; }

        public void LoadFromXml(XElement document)
        {
            // Name is required on load and AttributeOrThrow enforces this, but a TimeRange element
            // may leave out Start or End.
            Name = (string)document.AttributeOrThrow(Namespace + "Name");
            foreach (XElement startEndElement in document.Elements(Namespace + "TimeRange"))
            {
                string s = (string)startEndElement.Attribute(Namespace + "Start");
                PointInTime start = null;
                // A missing attribute and an empty one both give a null start, which matches how
                // SaveToXml writes a null start.
                if (!string.IsNullOrEmpty(s))
                {
                    start = new PointInTime(s, CultureInfo.InvariantCulture);
                }

                string e = (string)startEndElement.Attribute(Namespace + "End");
                PointInTime end = null;
                if (!string.IsNullOrEmpty(e))
                {
                    end = new PointInTime(e, CultureInfo.InvariantCulture);
                }

                Add(Pair.Create(start, end));
            }
        }

        public void SaveToXml(XElement document)
        {
            document.Add(new XAttribute(Namespace + "Name", Name));

            for (int i = 0; i < Count; ++i)
            {
                var interval = this[i];
                XElement timeRangeElement = new XElement(Namespace + "TimeRange",
                    new XAttribute(Namespace + "Start", interval.First?.ToInvariantString() ?? string.Empty),
                    new XAttribute(Namespace + "End", interval.Second?.ToInvariantString() ?? string.Empty));

                document.Add(timeRangeElement);
            }
        }

        public XDocument SaveToXmlDocument()
        {
            XDocument document = new XDocument();
            // The root element gets the same namespace as its children, so LoadFromXml can read
            // this document's root directly.
            XElement root = new XElement(Namespace + "TimeRangeCollection");
            SaveToXml(root);
            document.Add(root);
            return document;
        }

        public void LoadFromRangePaintIntervals(IEnumerable<Pair<PointInTime, PointInTime>> intervals)
        {
            foreach (var interval in intervals)
            {
                // Intervals are added as given, with no check for order or overlap.
                Add(interval);
            }
        }
    }
}
