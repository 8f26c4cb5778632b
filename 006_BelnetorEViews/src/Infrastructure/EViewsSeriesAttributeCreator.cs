using System;
using System.Globalization;
using System.Text;
using System.Threading;
using ZallaRen.Common.Entities;
using ZallaRen.Communication.Entity;

namespace Belnetor.EViews.Infrastructure
{
    /// <inheritdoc/>
    public sealed class EViewsSeriesAttributeCreator : IEViewsSeriesAttributeCreator
    {
        private readonly ITitleGenerator m_titleGenerator;
        private readonly IEViewsFrequencyConverter m_frequencyConverter;
        private readonly IDictionaryAttributeCollectionSource m_attributeCollectionSource;

        public EViewsSeriesAttributeCreator(
            ITitleGenerator titleGenerator,
            IEViewsFrequencyConverter frequencyConverter,
            IDictionaryAttributeCollectionSource attributeCollectionSource)
        {
            m_titleGenerator = titleGenerator;
            m_frequencyConverter = frequencyConverter;
            m_attributeCollectionSource = attributeCollectionSource;
        }

        /// <summary>
        /// Builds one key=value list joined by commas, e.g.
        /// "type=series,description=GDP,freq=q,start=2001-01-01,...". Only free text goes through
        /// CsvFormat. Codes and dates are written raw.
        /// </summary>
        object IEViewsSeriesAttributeCreator.CreateAttributes(Series series, MetaAttributeCollection releaseMeta, bool inludeEnd)
        {
            var stringBuilder = new StringBuilder("type=series,");

            // title (always identical to the legend title displayed in Quanovel!)
            string title = m_titleGenerator.GetTitleForEntity("TimeSeries", series.MetaAttributes, null, CancellationToken.None).Result;
            stringBuilder.AppendFormat("description={0},", CsvFormat(title));

            // calendar (frequency + start / end date)
            SeriesCalendar seriesCalendar = series.Calendar;
            // Throws for QuadMonthly, so the series must already be converted to monthly.
            string frequencyValue = m_frequencyConverter.ConvertToEViewsFormat(seriesCalendar.Frequency, seriesCalendar.DayMask);

            stringBuilder.AppendFormat("freq={0},", frequencyValue);
            // The same code is written twice, under the EViews freq key and under a custom key.
            stringBuilder.AppendFormat("{0}={1},", "quanovel_frequency", frequencyValue); // add an extra indicator for the Quanovel frequency
            stringBuilder.AppendFormat(
                "start={0},",
                seriesCalendar.GetTimeFromIndex(series.Observations.StartIndex).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
            stringBuilder.AppendFormat(
                "end={0},",
                seriesCalendar.GetTimeFromIndex(series.Observations.StartIndex + series.Observations.Count - 1)
                    .ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));

            MetaAttributeCollection seriesMeta = series.MetaAttributes;
            // Falling back to series metadata lets the release lookups below run without null
            // checks when no release was loaded.
            releaseMeta ??= seriesMeta;

            TrySetMetadataAttribute(stringBuilder, seriesMeta, "Source", "source");
            TrySetMetadataAttribute(stringBuilder, seriesMeta, "Unit", "units");
            TrySetMetadataAttribute(stringBuilder, seriesMeta, "Region", "quanovel_region");
            TrySetMetadataAttribute(stringBuilder, seriesMeta, "IHCategory", "quanovel_category");
            // Release stage is the only field read from release metadata here.
            TrySetMetadataAttribute(stringBuilder, releaseMeta, "ReleaseStage", "quanovel_releasestage");
            TrySetMetadataAttribute(stringBuilder, seriesMeta, "Currency", "quanovel_currency");

            // additional meta attributes that EViews will use
            if (seriesMeta.TryGetFirstValue("IHInfo", out string remarks))
            {
                stringBuilder.AppendFormat("remarks={0},", CsvFormat(remarks));
            }

            // set eviews convert type
            if (seriesMeta.TryGetFirstValue("Class", out string seriesType))
            {
                // The comparison is case-sensitive. "Flow" or any other class gets last/const_a.
                stringBuilder.Append(seriesType.Equals("flow")
                    ? "convert_hilo=sum,convert_lohi=const_s,"   // flows are most likely to be summed
                    : "convert_hilo=last,convert_lohi=const_a,"); // all other series, pick the last value
            }

            TrySetSourceLocation(stringBuilder, series);

            // status
            if (seriesMeta.TryGetFirstValue("LastReleaseEventTime", out DateTime lastUpdate) ||
                releaseMeta.TryGetFirstValue("LastReleaseEventTime", out lastUpdate))
            {
                stringBuilder.AppendFormat(
                    "last_update={0},",
                    lastUpdate.ToLocalTime().ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture));
            }

            if (seriesMeta.TryGetFirstValue("NextReleaseEventTime", out DateTime nextUpdate) ||
                releaseMeta.TryGetFirstValue("NextReleaseEventTime", out nextUpdate))
            {
                stringBuilder.AppendFormat(
                    "next_update={0},",
                    nextUpdate.ToLocalTime().ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture));
            }

            // The cutoff is written date-only and is not shifted to local time, unlike the update
            // times.
            if (seriesMeta.TryGetFirstValue("ForecastCutoffDate", out DateTime forecastCutoffDate))
            {
                stringBuilder.AppendFormat(
                    "{0}={1},",
                    "quanovel_forecaststartdate",
                    forecastCutoffDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
            }

            // remove the last comma (not necessary)
            stringBuilder.Length--;

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Sets the source location in a stringbuilder based on the primary name of the series.
        ///  e.g. [namespace]:[db]:[id]:[Variant]
        /// </summary>
        private static void TrySetSourceLocation(StringBuilder stringBuilder, Series series)
        {
            // Only names with exactly four parts and database "mb" add a value. For example,
            // "ns:mb:123:v" writes "quanovel_ihdatabase=mb:123".
            var strings = series.PrimaryName.Split(':');

            if (strings.Length == 4)
            {
                var database = strings[1];
                if (database == "mb")
                {
                    string iHdatabase = string.Format(CultureInfo.InvariantCulture, "{0}:{1}", database, strings[2]);
                    stringBuilder.AppendFormat("{0}={1},", "quanovel_ihdatabase", iHdatabase);
                }
            }
        }

        /// <summary>
        /// Sets the specified attribute in a stringbuilder - name-value are translated from meta attribute meta name to value.
        /// </summary>
        private void TrySetMetadataAttribute(StringBuilder stringBuilder, MetaAttributeCollection meta, string definitionName, string attributeName)
        {
            // Skipped when the value is absent or no dictionary definition exists for the name.
            // What is written is the presentation text, not the stored code.
            if (meta.TryGetFirstValue(definitionName, out string value)
                && m_attributeCollectionSource.AttributeCollection.TryGetValue(definitionName, out DictionaryAttributeDefinition dictionaryAttribute))
            {
                // convert value
                string convertedValue = dictionaryAttribute.GetValuePresentationText(value, CancellationToken.None).Result;
                stringBuilder.AppendFormat("{0}={1},", attributeName, CsvFormat(convertedValue));
            }
        }

        /// <summary>
        /// Formats a string for csv
        /// This will double any quotes and add quotes around the entire string if it contains a comma or an equals sign.
        /// </summary>
        private static string CsvFormat(string value)
        {
            // Quotes are always doubled, but the text is wrapped only when it contains a comma or
            // equals sign. For example, a"b becomes a""b, and a,b becomes "a,b".
            value = value.Replace("\"", "\"\"");
            if (value.IndexOf(",", StringComparison.Ordinal) > -1
                || value.IndexOf("=", StringComparison.Ordinal) > -1)
            {
                return string.Format(CultureInfo.InvariantCulture, "\"{0}\"", value);
            }

            return value;
        }
    }
}
