/*
 * Converts raw EViews series data (an object id, an untyped values object and an untyped
 * attributes object) into a Series wrapped in a SeriesConversionResult. Convert resolves the
 * attributes into a dictionary with upper-cased keys and converts the values into observations. It
 * then builds a calendar from FREQ and START, maps the in-house database attribute to a target
 * location when it can, and assembles a read-only meta attribute collection. Every collaborator is
 * injected and held in a readonly field, and no other state is kept between calls. A missing
 * frequency or start date, or an undated frequency, raises a COMException with an HRESULT.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using ZallaRen.Analytics.Providers.CentralDatabase;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Utilities;

namespace Belnetor.EViews.Infrastructure
{
    public sealed class EViewsSeriesDataToSeriesConverter : IEViewsSeriesDataToSeriesConverter
    {
        private readonly IEViewsAttributeResolver m_attributeResolver;
        private readonly IEViewsValueConverter m_valueConverter;
        private readonly IEViewsFrequencyConverter m_frequencyConverter;
        private readonly ILogger m_logger;
        private readonly IEViewsRegionInterpreter m_regionInterpreter;
        private readonly IInHouseCategoryCollector m_categoryCollector;
        private readonly ICentralDatabaseLocationInterpreter m_locationInterpreter;
        private readonly IEViewsAttributeDescriptInterpreter m_attributeDescriptInterpreter;

        public EViewsSeriesDataToSeriesConverter(ILogger logger, IEViewsAttributeResolver attributeResolver,
            IEViewsValueConverter valueConverter, IEViewsFrequencyConverter frequencyConverter,
            IEViewsRegionInterpreter regionInterpreter, IInHouseCategoryCollector categoryCollector,
            ICentralDatabaseLocationInterpreter locationInterpreter,
            IEViewsAttributeDescriptInterpreter attributeDescriptInterpreter
            )
        {
            m_logger = logger;
            m_attributeResolver = attributeResolver;
            m_valueConverter = valueConverter;
            m_frequencyConverter = frequencyConverter;
            m_regionInterpreter = regionInterpreter;
            m_categoryCollector = categoryCollector;
            m_locationInterpreter = locationInterpreter;
            m_attributeDescriptInterpreter = attributeDescriptInterpreter;
        }

        #region IEViewsSeriesDataToSeriesConverter interface members
        /// <summary>
        /// Steps run in a fixed order: attributes, observations, calendar, target location, meta,
        /// then name. The calendar length is the observation count. objectId must be non-null. When
        /// FREQ or START is missing, the calendar step throws before any meta is built.
        /// </summary>
        ISeriesConversionResult IEViewsSeriesDataToSeriesConverter.Convert(string objectId, object values, object attributes)
        {
            ArgumentNullExceptionEx.ThrowIfNull(objectId, nameof(objectId));

            if (m_logger.IsDebugEnabled)
            {
                m_logger.LogDebug($"Converting '{objectId}', '{values}', '{attributes}' to series....");
            }
            // Keys are upper-cased, so every later lookup must use an upper-cased name. Values
            // keep their case. Two attributes that differ only in case collide here, and
            // ToDictionary throws ArgumentException.
            Dictionary<string, string> attributeList = m_attributeResolver.Resolve(attributes)
                .ToDictionary(a => a.First.ToUpperInvariant(), b => b.Second);

            ObservationValueCollection observations = m_valueConverter.Convert(values);

            SeriesCalendar calendar = CreateCalendar(attributeList, observations.Count);

            string targetLocation = null;
            // The target location is set only when the in-house database attribute exists and the
            // location interpreter accepts it. Otherwise it stays null and the series name gets no
            // prefix.
            if (attributeList.TryGetValue(WellKnownCustomEViewsAttributes.QuanovelInHouseDatabase.ToUpperInvariant(),
                    out var region))
            {
                targetLocation = m_locationInterpreter.TryInterpretLocation(region, out var interpretedRegion)
                    ? interpretedRegion
                    : null;
            }

            var metaAttributes = CreateMetaAttributeCollection(attributeList, calendar, observations, targetLocation, objectId);

            string primName = objectId.ToLowerInvariant();
            if (!String.IsNullOrEmpty(targetLocation))
            {
                // The series name drops the first three characters of the location, while the
                // PrimName meta attribute keeps the full location. Example: location "abcdef" and
                // id "GDP" give "def:gdp" here and "ih:abcdef:gdp" in meta. A location shorter
                // than three characters makes Substring throw.
                primName = String.Format(CultureInfo.InvariantCulture, "{0}:{1}", targetLocation.Substring(3), primName);
            }

            return new SeriesConversionResult(
                new Series(primName, primName, observations, calendar, metaAttributes), targetLocation);
        }

        #endregion

        /// <summary>
        /// FREQ is required and must map to a dated frequency. START is also required; it is parsed
        /// with the invariant culture, and an unparsable value throws FormatException. The calendar
        /// starts at index 0 and spans count observations.
        /// </summary>
        private SeriesCalendar CreateCalendar(Dictionary<string, string> attributes, int count)
        {
            if (!attributes.TryGetValue("FREQ", out var freq))
                throw new COMException("Unable to locate frequency", unchecked((int) 0x800407E4));

            // The frequency converter also yields the weekday mask that the calendar uses.
            SeriesCalendarFrequency frequency =
                m_frequencyConverter.ConvertFromEViewsFormat(freq, out Weekdays day);

            if (frequency == SeriesCalendarFrequency.None)
                throw new COMException("Undated frequency is not supported", unchecked((int)0x800407E6));

            if (!attributes.TryGetValue("START", out var output))
                throw new COMException("Unable to locate start date on non ordinal series", unchecked((int) 0x800407E4));

            if (m_logger.IsDebugEnabled)
            {
                m_logger.LogDebug($"Attempting to parse date '{output}'");
            }
            DateTime startDate = DateTime.Parse(output, CultureInfo.InvariantCulture, DateTimeStyles.None);

            return new SeriesCalendar(
                    frequency, day, startDate, 0, count);
        }

        /// <summary>
        /// Optional attributes are skipped when they are missing or cannot be interpreted, so the
        /// set of meta keys varies from series to series.
        /// </summary>
        private MetaAttributeCollection CreateMetaAttributeCollection(Dictionary<string, string> attributes,
            SeriesCalendar calendar, ObservationValueCollection values, string targetLocation, string objectId)
        {
            var meta = new MetaAttributeCollection();

            if (attributes.TryGetValue(
                    WellKnownCustomEViewsAttributes.QuanovelCategory.ToUpperInvariant(),
                    out string inHousecategory))
            {
                meta.Add(WellKnownMetaAttributeSeriesNames.IHCategory, inHousecategory);
                // The collector is called right after the category is added, so it sees a
                // collection that holds only that category.
                m_categoryCollector.AddFromMeta(meta);
            }

            // Entity type, frequency, day mask and start date are added for every series. Dates
            // use the yyyy-MM-dd format.
            meta.Add(WellKnownMetaAttributeSeriesNames.EntityType, "TimeSeries");
            meta.Add(WellKnownMetaAttributeSeriesNames.Frequency, WellKnownAttributeNames.FrequencyToString(calendar.Frequency));
            meta.Add(WellKnownMetaAttributeSeriesNames.DayMask, (int)calendar.DayMask);
            meta.Add(WellKnownMetaAttributeSeriesNames.StartDate, calendar.StartDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));

            CentralDatabaseSeriesHelper.AddDefaultAttributes(meta);
            meta.Add(WellKnownMetaAttributeSeriesNames.Scale, 0);

            // The last-value fields need at least one observation, and the date comes from the
            // calendar. Example: 10 observations give last index 9, the date at calendar index 9,
            // and a previous value at index 8.
            if (values.Count > 0)
            {
                int lastIdx = values.Count - 1;

                DateTime lastDate = calendar.GetTimeFromIndex(lastIdx);
                var lastValue = values[lastIdx];

                meta.Add(WellKnownMetaAttributeSeriesNames.LastValueDate,
                    lastDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
                meta.Add(WellKnownMetaAttributeSeriesNames.LastValue, lastValue.Value);

                if (values.Count > 1)
                {
                    var previousValue = values[lastIdx - 1];
                    meta.Add(WellKnownMetaAttributeSeriesNames.PreviousLastValue, previousValue.Value);
                }
            }

            // UNIT is tried before UNITS, so UNITS is read only when UNIT is absent. The unit is
            // added only if the description interpreter accepts it for the series-unit attribute.
            if ((attributes.TryGetValue("UNIT", out var unit) ||
                 attributes.TryGetValue("UNITS", out unit)) &&
                m_attributeDescriptInterpreter.TryInterpretDescription(WellKnownAttributeNames.SeriesUnit, unit,
                    out var interpretedUnit))
            {
                meta.Add(WellKnownMetaAttributeSeriesNames.Unit, interpretedUnit);
            }

            if (attributes.TryGetValue("DESCRIPTION", out var description))
            {
                // CRLF is replaced first, so each line break becomes a single space; stray CR or
                // LF characters are replaced after. Example: "a\r\nb" becomes "a b".
                description = description?.Replace("\r\n", " ").Replace('\r', ' ').Replace('\n', ' ');
                meta.Add(WellKnownMetaAttributeSeriesNames.Description, description);
            }

            // Class is flow only when CONVERT_HILO is "sum" and CONVERT_LOHI is "const_s",
            // ignoring case. A missing attribute or any other pair gives stock.
            if (attributes.TryGetValue("CONVERT_HILO", out var convertHiLo) &&
                attributes.TryGetValue("CONVERT_LOHI", out var convertLoHi) &&
                String.Equals(convertHiLo, "sum", StringComparison.OrdinalIgnoreCase) &&
                String.Equals(convertLoHi, "const_s", StringComparison.OrdinalIgnoreCase))
            {
                meta.Add(WellKnownMetaAttributeSeriesNames.Class, "flow");
            }
            else
            {
                meta.Add(WellKnownMetaAttributeSeriesNames.Class, "stock");
            }

            if (attributes.TryGetValue(
                    WellKnownCustomEViewsAttributes.QuanovelRegion.ToUpperInvariant(),
                    out var region) && 
                m_regionInterpreter.TryInterpretRegion(region, out var interpretedRegion))
            {
                meta.Add(WellKnownMetaAttributeSeriesNames.Region, interpretedRegion);
            }

            if (attributes.TryGetValue(
                    WellKnownCustomEViewsAttributes.QuanovelReleaseStage.ToUpperInvariant(),
                    out var releaseStage))
            {
                meta.Add(WellKnownMetaAttributeSeriesNames.ReleaseStage, releaseStage);
            }

            // Both update times must match yyyy-MM-ddTHH:mm:ss exactly. They are read as local
            // time and stored as UTC. A value in any other format is skipped without error.
            if (attributes.TryGetValue(WellKnownCustomEViewsAttributes.NextUpdate.ToUpperInvariant(), out var nextUpdate) &&
                DateTime.TryParseExact(nextUpdate, "yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeLocal,
                    out var nextUpdated))
            {
                meta.Add(WellKnownMetaAttributeSeriesNames.NextReleaseEventTime, nextUpdated);
            }

            if (attributes.TryGetValue(
                    WellKnownCustomEViewsAttributes.QuanovelCurrency.ToUpperInvariant(),
                    out var currency))
            {
                meta.Add(WellKnownMetaAttributeSeriesNames.Currency, currency.ToLowerInvariant());
            }

            // The literal is upper-cased to LAST_UPDATE so it matches the dictionary keys.
            if (attributes.TryGetValue("last_update".ToUpperInvariant(), out var lastUpdate) &&
                DateTime.TryParseExact(lastUpdate, "yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeLocal,
                    out var lastUpdated))
            {
                meta.Add(WellKnownMetaAttributeSeriesNames.LastReleaseEventTime, lastUpdated);
            }

            if (attributes.TryGetValue(
                    WellKnownCustomEViewsAttributes.QuanovelForecastStartDate.ToUpperInvariant(),
                    out var forecastStartDate))
            {
                // A date-only value is tried first, then a date-time value. Unlike the update
                // times, the result stays local with no UTC conversion. Other formats are skipped.
                if (DateTime.TryParseExact(forecastStartDate, "yyyy-MM-dd",
                        CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out var forecastStart) || DateTime.TryParseExact(forecastStartDate, "yyyy-MM-ddTHH:mm:ss",
                        CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out forecastStart))
                {
                    meta.Add(WellKnownMetaAttributeSeriesNames.ForecastCutoffDate, forecastStart);
                }
            }

            if (attributes.TryGetValue("REMARKS", out var remark))
            {
                meta.Add(WellKnownMetaAttributeSeriesNames.IHInfo, remark);
            }

            // The full, untrimmed location is used here.
            if (!String.IsNullOrEmpty(targetLocation) && !String.IsNullOrEmpty(objectId))
            {
                meta.Add(WellKnownMetaAttributeSeriesNames.PrimName, String.Format(CultureInfo.InvariantCulture, "ih:{0}:{1}", targetLocation, objectId.ToLowerInvariant()));
            }

            // Every add must come before this call, which marks the collection read-only.
            meta.MakeReadOnly();

            return meta;
        }
    }
}
