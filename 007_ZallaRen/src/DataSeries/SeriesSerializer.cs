using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using ZallaRen.Common.Entities;

namespace ZallaRen.DataSeries
{
    /// <summary>
    /// Writes a series to XML and reads it back: its names, calendar (as SeriesCalendar writes it),
    /// observations (as ObservationValueCollection writes them: one field a value, ';' after each,
    /// 'f' before a forecast, an empty field for a missing value) and meta attributes (each value
    /// with its type). The values are stored divided by the series' ScaleFactor attribute and
    /// multiplied by it when read, unless the caller asks for the values as they are.
    /// </summary>
    public sealed class SeriesSerializer : ISeriesSerializer
    {
        /// <summary>
        /// The namespace of series elements in documents that embed series.
        /// </summary>
        public static readonly XNamespace SeriesNamespace = "http://schemas.garderen.eu/2010/series";

        private const string ScaleFactor = "ScaleFactor";

        public XElement SaveToXml(Series series, bool doNotUseScaleFactor, bool storeClientSideAttributes = false, bool useCompactObservationsFormat = false, bool storeDatabase = false)
        {
            var scale = doNotUseScaleFactor ? 1 : Scale(series.MetaAttributes);
            return new XElement("series",
                new XAttribute("name", series.Name),
                new XAttribute("primaryName", series.PrimaryName ?? series.Name),
                series.Calendar.SaveToXml(),
                new XElement("observations", new XAttribute("startIndex", series.Observations.StartIndex), series.Observations.ToString(1 / scale)),
                new XElement("meta", series.MetaAttributes.Select(attribute => new XElement("attr", new XAttribute("name", attribute.Key),
                    attribute.Value.Select(value => new XElement("value", new XAttribute("type", TypeName(value)), Format(value)))))));
        }

        public Series LoadFromXml(XElement seriesElement, bool doNotUseScaleFactor) => Load(seriesElement, doNotUseScaleFactor, null);

        /// <summary>
        /// Reads the series unless the callback, given its meta attributes first, declines it (null then).
        /// </summary>
        public Series LoadFromXml(XElement seriesElement, Func<MetaAttributeCollection, bool> metadataLoaded) => Load(seriesElement, false, metadataLoaded);

        private static Series Load(XElement element, bool doNotUseScaleFactor, Func<MetaAttributeCollection, bool>? metadataLoaded)
        {
            var attributes = new MetaAttributeCollection();
            foreach (var attribute in element.Element("meta")?.Elements("attr") ?? Enumerable.Empty<XElement>())
            {
                attributes.Add((string)attribute.Attribute("name")!, attribute.Elements("value").Select(v => Parse((string?)v.Attribute("type"), v.Value)).ToList());
            }

            if (metadataLoaded != null && !metadataLoaded(attributes))
            {
                return null!;
            }

            var calendar = SeriesCalendar.LoadFromXml(element.Elements().First(e => e.Name.LocalName == "SeriesCalendar"));
            var observations = element.Element("observations");
            var scale = doNotUseScaleFactor ? 1 : Scale(attributes);
            var (values, _) = ObservationValueCollection.Parse(observations?.Value ?? string.Empty, (int?)observations?.Attribute("startIndex") ?? calendar.StartIndex, scale);
            return new Series((string)element.Attribute("name")!, (string?)element.Attribute("primaryName") ?? (string)element.Attribute("name")!, values, calendar, attributes.MakeReadOnly());
        }

        private static double Scale(MetaAttributeCollection attributes) =>
            attributes.TryGetFirstString(ScaleFactor, out var text) && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var scale) && scale != 0 ? scale : 1;

        private static string TypeName(object value) => value switch
        {
            DateTime => "date",
            double or float or decimal => "number",
            int or long => "integer",
            bool => "boolean",
            _ => "string",
        };

        private static string Format(object value) => value switch
        {
            DateTime date => date.ToString("o", CultureInfo.InvariantCulture),
            IFormattable formattable => formattable.ToString(null, CultureInfo.InvariantCulture),
            _ => value?.ToString() ?? string.Empty,
        };

        private static object Parse(string? type, string text) => type switch
        {
            "date" => DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind),
            "number" => double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture),
            "integer" => int.Parse(text, CultureInfo.InvariantCulture),
            "boolean" => bool.Parse(text),
            _ => text,
        };
    }
}
