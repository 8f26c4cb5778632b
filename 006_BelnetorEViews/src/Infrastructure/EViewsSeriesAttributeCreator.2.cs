using System;
using System.Globalization;
using System.Text;
using System.Threading;
using ZallaRen.Common.Entities;
using ZallaRen.Communication.Entity;

namespace Belnetor.EViews.Infrastructure
{
    /// <summary>
    /// Helper that creates the attributes for the series.
    /// </summary>
    public sealed class EViewsSeriesAttributeCreator : IEViewsSeriesAttributeCreator
    {
        private readonly ITitleGenerator m_titleGenerator;
        private readonly IEViewsFrequencyConverter m_frequencyConverter;
        private readonly IDictionaryAttributeCollectionSource m_attributeCollectionSource;

        /// <summary>
        /// Initializes a new instance of the <see cref="EViewsSeriesAttributeCreator"/> class.
        /// </summary>
        /// <param name="titleGenerator">The title generator.</param>
        /// <param name="frequencyConverter">The frequency converter.</param>
        /// <param name="attributeCollectionSource">The attribute collection source.</param>
        public EViewsSeriesAttributeCreator(
            ITitleGenerator titleGenerator,
            IEViewsFrequencyConverter frequencyConverter,
            IDictionaryAttributeCollectionSource attributeCollectionSource)
        {
            m_titleGenerator = titleGenerator;
            m_frequencyConverter = frequencyConverter;
            m_attributeCollectionSource = attributeCollectionSource;
        }

        /// <inheritdoc />
        object IEViewsSeriesAttributeCreator.CreateAttributes(Series series, MetaAttributeCollection releaseMeta, bool inludeEnd)
        {
            // Builds one comma-separated key=value list; every field appends its own trailing
            // comma, removed once at the end.
            var stringBuilder = new StringBuilder("type=series,");

            // Description 
            var desc = m_titleGenerator.GetTitleForEntity(
                    "TimeSeries",
                    series.MetaAttributes,
                    null,
                    CancellationToken.None)
                .Result;
            // Free text goes through CsvFormat so commas or equals signs in it cannot break the
            // key=value list.
            stringBuilder.AppendFormat("description={0},", CsvFormat(desc));

            // Frequency
            var calendar = series.Calendar;
            // Throws for QuadMonthly, so the series must already be converted to Monthly before
            // reaching this point.
            var frequency = m_frequencyConverter.ConvertToEViewsFormat(calendar.Frequency, calendar.DayMask);
            stringBuilder.AppendFormat("freq={0},", frequency);

            // Custom frequency to distinguish special cases. EViews don't allow us to create a new frequency.
            stringBuilder.AppendFormat("{0}={1},", "quanovel_frequency", frequency);

            // Start and end
            stringBuilder.AppendFormat("start={0},", calendar.GetTimeFromIndex(series.Observations.StartIndex).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
            // End is the date of the last observation, at StartIndex + Count - 1, so the range is
            // inclusive.
            stringBuilder.AppendFormat("end={0},", calendar.GetTimeFromIndex(series.Observations.StartIndex + series.Observations.Count - 1).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));

            // meta from series.
            var seriesMeta = series.MetaAttributes;

            if (releaseMeta == null)
            {
                // With no release entity, release-level fields are looked up on the series' own
                // metadata instead.
                releaseMeta = seriesMeta;
            }

            this.TrySetMetadataAttribute(stringBuilder, seriesMeta, "Source", "source"); // Source
            this.TrySetMetadataAttribute(stringBuilder, seriesMeta, "Unit", "units"); // Unit
            this.TrySetMetadataAttribute(stringBuilder, seriesMeta, "Region", "quanovel_region"); // Region

            // Custom category to distinguish special cases. This is currently a work around, as EViews don't allow us to specify related databases.
            this.TrySetMetadataAttribute(stringBuilder, seriesMeta, "IHCategory", "quanovel_category");
            // Release stage is the one field read only from the release metadata.
            this.TrySetMetadataAttribute(stringBuilder, releaseMeta, "ReleaseStage", "quanovel_releasestage");
            this.TrySetMetadataAttribute(stringBuilder, seriesMeta, "Currency", "quanovel_currency");

            if (seriesMeta.TryGetFirstValue("IHInfo", out string remarks))
            {
                stringBuilder.AppendFormat("remarks={0},", CsvFormat(remarks)); // remarks
            }

            if (seriesMeta.TryGetFirstValue("Class", out string seriesClass))
            {
                // Only the exact lower-case "flow" gets sum/const_s conversion; every other class
                // value gets last/const_a.
                if (seriesClass.Equals("flow"))
                {
                    stringBuilder.Append("convert_hilo=sum,convert_lohi=const_s,");
                }
                else
                {
                    stringBuilder.Append("convert_hilo=last,convert_lohi=const_a,");
                }
            }

            TrySetSourceLocation(stringBuilder, series);

            // Series-level release times take priority; release metadata is consulted only when
            // the series has none.
            if (seriesMeta.TryGetFirstValue("LastReleaseEventTime", out DateTime lastReleaseDate)
                || releaseMeta.TryGetFirstValue("LastReleaseEventTime", out lastReleaseDate)) // Timestamp and type of last release date
            {
                // Release times are shifted to local time before formatting; the forecast date
                // below is not.
                stringBuilder.AppendFormat("{0}={1},", "last_update", lastReleaseDate.ToLocalTime().ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture));
            }

            if (seriesMeta.TryGetFirstValue("NextReleaseEventTime", out DateTime nextReleaseDate) ||
                releaseMeta.TryGetFirstValue("NextReleaseEventTime", out nextReleaseDate))
            {
                // Potential next release date, e.g. in the case of GDP, if no other information exists, this is the time when the next scheduled release is going to happen.
                stringBuilder.AppendFormat("{0}={1},", "next_update", nextReleaseDate.ToLocalTime().ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture));
            }

            // Forecast as of date.
            if (seriesMeta.TryGetFirstValue("ForecastCutoffDate", out DateTime startOfForecast))
            {
                stringBuilder.AppendFormat("{0}={1},", "quanovel_forecaststartdate", startOfForecast.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
            }

            // ReSharper disable once StringLiteralTypo
            // End of fields. Removes trailing comma.
            stringBuilder.Length--;
            return stringBuilder.ToString();
        }

        /// <summary>
        /// A database reference is written only for names of exactly four colon-separated parts
        /// whose second part is "mb", e.g. "x:mb:db:y" gives "mb:db".
        /// </summary>
        private static void TrySetSourceLocation(StringBuilder stringBuilder, Series series)
        {
            // Links the series back to its origin, which EViews will store as an attribute.
            var primary = series.PrimaryName.Split(':');
            if (primary.Length == 4)
            {
                string source = primary[1];
                if (source == "mb")
                {
                    string ihdatabase = string.Format(
                        CultureInfo.InvariantCulture,
                        "{0}:{1}",
                        source,
                        primary[2]);

                    stringBuilder.AppendFormat("{0}={1},", "quanovel_ihdatabase", ihdatabase);
                }
            }
        }

        private void TrySetMetadataAttribute(StringBuilder stringBuilder, MetaAttributeCollection meta, string definitionName, string attributeName)
        {
            // Nothing is written unless the value exists and the attribute collection has a
            // definition for it, so missing fields are silently left out.
            if (meta.TryGetFirstValue(definitionName, out string val) &&
                m_attributeCollectionSource.AttributeCollection.TryGetValue(definitionName, out var def))
            {
                // Writes the definition's display text, not the raw stored value, obtained by
                // blocking on the async call.
                var presentationText = def.GetValuePresentationText(val, CancellationToken.None).AsTask().Result;
                stringBuilder.AppendFormat("{0}={1},", attributeName, CsvFormat(presentationText)); ;
            }
        }

        private static string CsvFormat(string value)
        {
            // Quotes are doubled first, so a value that is wrapped afterwards stays valid, e.g.
            // a"b,c becomes "a""b,c".
            value = value.Replace("\"", "\"\"");

            // Only commas and equals signs trigger wrapping in quotes, since those split fields
            // and keys.
            if (value.IndexOf(",", StringComparison.Ordinal) > -1
                || value.IndexOf("=", StringComparison.Ordinal) > -1)
            {
                return string.Format(CultureInfo.InvariantCulture, "\"{0}\"", value);
            }

            return value;
        }
    }
}
