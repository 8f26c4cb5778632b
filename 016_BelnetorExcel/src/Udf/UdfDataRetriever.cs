/*
 * Serves the worksheet functions' data requests. A series name is first resolved to an entity by
 * the relative reference resolver, and the series is then loaded from the catalog under that
 * entity's primary name. GetValue, GetObservations and GetDate share one selection rule. With no
 * dates they return the last observation. With only a start date they return the single point at
 * that date. With both dates they return every index between them, inclusive, as rows. GetMetadata
 * treats a few attribute names specially and resolves the rest as attribute paths. Missing
 * observations become Excel error values.
 */
using Belnetor.Excel.Core.Utilities;
using ZallaRen;
using ZallaRen.Analytics.Analyses.SeriesList;
using ZallaRen.Common.Entities;
using ZallaRen.Communication.Entity;
using ZallaRen.Communication.Search;
using ZallaRen.DataSeries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

namespace Belnetor.Excel.Udf
{
    public sealed class UdfDataRetriever : IUdfDataRetriever
    {
        private readonly ITitleGenerator m_titleGenerator;
        private readonly IRelativeReferenceResolver m_relativeReferenceResolver;
        private readonly ISeriesCatalog m_seriesCatalog;
        private readonly IDictionaryAttributeCollectionSource m_attributeCollectionSource;
        private readonly ICultureChanger m_cultureChanger;
        private const string ErrorInvalidRange = "#ERR Invalid range provided";

        public UdfDataRetriever(
            ITitleGenerator titleGenerator,
            IRelativeReferenceResolver relativeReferenceResolver,
            ISeriesCatalog seriesCatalog,
            IDictionaryAttributeCollectionSource attributeCollectionSource,
            ICultureChanger cultureChanger)
        {
            m_attributeCollectionSource = attributeCollectionSource;
            m_cultureChanger = cultureChanger;
            m_seriesCatalog = seriesCatalog;
            m_relativeReferenceResolver = relativeReferenceResolver;
            m_titleGenerator = titleGenerator;
        }

        async Task<object> IUdfDataRetriever.GetValue(string primaryName, UdfDateIndicator date1, UdfDateIndicator date2)
        {
            // If the start date is missing but the end date is present, date1.GetIndex below
            // throws InvalidOperationException, which the caller shows as "#ERR".
            var series = await TryLoadSeries(primaryName).ConfigureAwait(false);

            var obs = series.Observations;
            var calendar = series.Calendar;

            if (date1.IsMissing && date2.IsMissing)
            {
                // Observations are indexed by calendar index. With StartIndex 10 and Count 5, the
                // last observation is at index 14.
                var value = obs[obs.StartIndex + obs.Count - 1];
                return CreateOutputValue(value);
            }

            var index1 = date1.GetIndex(calendar, false);

            if (date2.IsMissing)
            {
                return CreateOutputValue(obs[index1]);
            }

            // The start is resolved with endOfInterval false and the end with true.
            var index2 = date2.GetIndex(calendar, true);

            // The range is inclusive: index1 5 and index2 7 give 3 rows. An end one step before
            // the start gives 0 rows and an empty array. Only an end further back returns
            // ErrorInvalidRange.
            var rows = index2 - index1 + 1;

            if (rows < 0)
            {
                return ErrorInvalidRange;
            }

            // A two-dimensional array with one column lets Excel place the values down a column.
            var output = new object[rows, 1];

            for (var i = 0; i < rows; i++)
            {
                output[i, 0] = CreateOutputValue(obs[index1 + i]);
            }

            return output;
        }

        async Task<object> IUdfDataRetriever.GetObservations(string primaryName, UdfDateIndicator date1, UdfDateIndicator date2)
        {
            var series = await TryLoadSeries(primaryName).ConfigureAwait(false);

            var obs = series.Observations;
            var calendar = series.Calendar;

            if (date1.IsMissing && date2.IsMissing)
            {
                // Column 0 holds the calendar time and column 1 holds the value, matching the
                // layout of the ranged case below.
                var output = new object[1, 2];

                var index = obs.StartIndex + obs.Count - 1;
                var time = calendar.GetTimeFromIndex(index);
                var value = obs[index];

                output[0, 0] = time;
                output[0, 1] = CreateOutputValue(value);

                return output;
            }

            var index1 = date1.GetIndex(calendar, false);

            if (date2.IsMissing)
            { 
                var time = calendar.GetTimeFromIndex(index1);
                var value = obs[index1];
                return new object[,] { { time, CreateOutputValue(value) } };
            }

            var index2 = date2.GetIndex(calendar, true);

            var rows = index2 - index1 + 1;

            if (rows < 0)
            {
                return ErrorInvalidRange;
            }

            var values = new object[rows, 2];
            for (var i = 0; i < rows; i++)
            {
                var time = calendar.GetTimeFromIndex(index1 + i);
                var value = obs[index1 + i];
                values[i, 0] = time;
                values[i, 1] = CreateOutputValue(value);
            }

            return values;
        }

        async Task<object> IUdfDataRetriever.GetDate(string primaryName, UdfDateIndicator date1, UdfDateIndicator date2)
        {
            var series = await TryLoadSeries(primaryName).ConfigureAwait(false);

            var calendar = series.Calendar;

            if (date1.IsMissing && date2.IsMissing)
            {
                var index = series.Observations.StartIndex + series.Observations.Count - 1;
                return calendar.GetTimeFromIndex(index);
            }

            var index1 = date1.GetIndex(calendar, false);

            if (date2.IsMissing)
            {
                return calendar.GetTimeFromIndex(index1);
            }

            var index2 = date2.GetIndex(calendar, true);

            var rows = index2 - index1 + 1;

            if (rows < 0)
            {
                return ErrorInvalidRange;
            }

            // Dates are returned as a DateTime column with no missing-value handling, because
            // every index maps to a time.
            var output = new DateTime[rows, 1];

            for (var i = 0; i < rows; i++)
            {
                output[i, 0] = calendar.GetTimeFromIndex(index1 + i);
            }

            return output;
        }

        async Task<object> IUdfDataRetriever.GetMetadata(string primaryName, string metaName)
        {
            var series = await TryLoadEntity(primaryName).ConfigureAwait(false);

            var meta = series.MetaAttributes;

            // "FullDescription" is not an attribute. It returns a title generated from all of the
            // entity's meta attributes.
            if ("FullDescription".Equals(metaName))
            {
                return await m_titleGenerator.GetTitleForEntity("TimeSeries", series.MetaAttributes, null, CancellationToken.None).ConfigureAwait(false);
            }

            // "OriginalFrequency" is looked up as "Frequency" through the normal attribute path
            // below.
            if ("OriginalFrequency".Equals(metaName))
            {
                metaName = "Frequency";
            }

            if ("DisplayUnit".Equals(metaName))
            {
                return await EvaluateDisplayUnit(series, CancellationToken.None).ConfigureAwait(false);
            }

            var result = (await m_relativeReferenceResolver.ResolveAttributePath(meta, metaName, CancellationToken.None).ConfigureAwait(false)).ToArray();
            
            // Only a single result gets special handling. A double is returned as is. A DateTime
            // with the "date" restriction is passed on unchanged, while any other DateTime is
            // converted to local time first. Multiple results and every other type go through
            // AttributePathHelper.
            if (result.Length == 1)
            {
                var rawValue = result[0].Value;
                if (rawValue is double)
                {
                    return rawValue;
                }

                if (rawValue is DateTime dt)
                {
                    if (result[0].Definition.Restriction == "date")
                    {
                        return ExcelDateHelper.GetValidExcelDate(dt, m_cultureChanger);
                    }

                    return ExcelDateHelper.GetValidExcelDate(dt.ToLocalTime(), m_cultureChanger);
                }
            }

            return await AttributePathHelper.GetProperMetadataValue(m_titleGenerator, result).ConfigureAwait(false);
        }

        private async Task<string> EvaluateDisplayUnit(IEntity series, CancellationToken cancellationToken)
        {
            var details = await m_attributeCollectionSource.AttributeCollectionAsync.ConfigureAwait(false);
            // Either lookup may fail, which leaves its definition null before both are passed to
            // the display-unit evaluation.
            details.TryGetValue("Unit", out var unitDefinition);
            details.TryGetValue("Currency", out var currencyDefinition);
            return await SeriesListProcessor.EvaluateDisplayUnit(series.MetaAttributes, null, unitDefinition, currencyDefinition, null, cancellationToken).ConfigureAwait(false);
        }

        private static object CreateOutputValue(ObservationValue value)
        {
            if (value.IsMissing)
            {
                // A missing observation is returned as a COM error code wrapped in ErrorWrapper,
                // so the cell shows an error value instead of a number.
                return new ErrorWrapper(unchecked((int)0x800A07FA));
            }

            return value.Value;
        }

        private async Task<IEntity> TryLoadEntity(string primaryName)
        {
            // The name is sent as a single descriptor with no attribute overrides.
            var descriptor = (identifier: (ItemIdentifier)primaryName, attributes: default(IDictionary<string, string>));
            var context = new CalculationContext(null, EntityDownloadReason.ExcelUdf);
            var seriesResult = await m_relativeReferenceResolver.ResolveRelativeReferences(new[] { descriptor }, context, CancellationToken.None).ConfigureAwait(false);
            // Exactly one descriptor was sent, so exactly one result is expected. Single throws
            // otherwise.
            var seriesResultAsEnumerable = seriesResult.Single();
            return seriesResultAsEnumerable.Result("Failed to load " + primaryName);
        }

        private async Task<Series> TryLoadSeries(string primaryName)
        {
            var entity = await TryLoadEntity(primaryName).ConfigureAwait(false);
            var context = new CalculationContext(null, EntityDownloadReason.ExcelUdf);
            // The series is requested by the resolved entity's PrimaryName rather than the raw
            // text typed in the cell.
            var seriesResultAsEnumerable = await m_seriesCatalog.LoadSeriesAsync(new[] { entity.PrimaryName }, context, CancellationToken.None).Single().ConfigureAwait(false);
            return seriesResultAsEnumerable.Result("Failed to load " + primaryName);
        }
    }
}
