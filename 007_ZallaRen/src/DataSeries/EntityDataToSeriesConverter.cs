using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using ZallaRen.Common.Entities;
using ZallaRen.Communication.Entity;

namespace ZallaRen.DataSeries
{
    /// <summary>
    /// Makes series of the time series entities that the server sends: the entity's result element
    /// holds its observations (<c>observations/o</c>, the date in <c>d</c>, the value as content) and,
    /// when asked for, its earlier vintages (<c>revisions/revision</c> with their <c>time</c>). The
    /// frequency is the meta attribute <c>Frequency</c>; a scale factor (<c>ScaleFactor</c>) multiplies
    /// the values unless the caller asks for the values as stored.
    /// </summary>
    public sealed class EntityDataToSeriesConverter : IEntityDataToSeriesConverter
    {
        public Series Convert(string name, IEntityData entityData, bool doNotUseScaleFactor)
        {
            var result = Result(entityData);
            return ToSeries(name, entityData, result.Element("observations"), Scale(entityData, doNotUseScaleFactor));
        }

        public SeriesWithRevisions ConvertWithRevisions(string name, IEntityData entityData, bool doNotUseScaleFactor)
        {
            var result = Result(entityData);
            var scale = Scale(entityData, doNotUseScaleFactor);
            var head = ToSeries(name, entityData, result.Element("observations"), scale);
            var revisions = result.Element("revisions");
            var vintages = revisions?.Elements("revision")
                .Select(r => (((DateTime?)r.Attribute("time"))?.ToUniversalTime() ?? DateTime.MinValue, ToSeries(name, entityData, r, scale)))
                .ToList();
            return new SeriesWithRevisions(head, vintages);
        }

        private static XElement Result(IEntityData entityData) =>
            entityData.Payload as XElement ?? (entityData.Payload as XDocument)?.Root ?? throw new FormatException("The entity " + entityData.PrimaryName + " has no data");

        private static double Scale(IEntityData entityData, bool doNotUseScaleFactor) =>
            !doNotUseScaleFactor && entityData.MetaAttributes.TryGetFirstString("ScaleFactor", out var factor)
                && double.TryParse(factor, NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : 1;

        private static Series ToSeries(string name, IEntityData entityData, XElement? observations, double scale)
        {
            if (!entityData.MetaAttributes.TryGetFirstString("Frequency", out var text) || !Enum.TryParse<SeriesCalendarFrequency>(text, true, out var frequency))
            {
                throw new FormatException("The series " + entityData.PrimaryName + " has no known frequency");
            }

            var values = (observations?.Elements("o") ?? Enumerable.Empty<XElement>())
                .Select(o => (DateTime.Parse((string)o.Attribute("d")!, CultureInfo.InvariantCulture, DateTimeStyles.None),
                    new ObservationValue(double.Parse(o.Value, NumberStyles.Float, CultureInfo.InvariantCulture) * scale)))
                .OrderBy(o => o.Item1)
                .ToList();
            return new Series(name, entityData.PrimaryName, values, frequency, ParseDayMask(entityData.MetaAttributes, frequency), entityData.MetaAttributes, false);
        }

        /// <summary>
        /// The days of the week a series has observations on: its <c>DayMask</c> attribute (the
        /// <see cref="Weekdays"/> flags as a number or by name), else Monday to Friday for a daily
        /// series and the full week for the others.
        /// </summary>
        public static Weekdays ParseDayMask(MetaAttributeCollection meta, SeriesCalendarFrequency frequency)
        {
            if (meta.TryGetFirstString("DayMask", out var text) && Enum.TryParse<Weekdays>(text, true, out var dayMask) && dayMask != 0)
            {
                return dayMask;
            }

            return frequency == SeriesCalendarFrequency.Daily ? Weekdays.MondayToFriday : Weekdays.FullWeek;
        }
    }
}
