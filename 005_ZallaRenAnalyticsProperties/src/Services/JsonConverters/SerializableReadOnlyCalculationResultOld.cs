/*
 * Holds the older flat shape of a calculation result, so System.Text.Json can bind stored JSON to
 * settable properties and a live result can be copied into it. Nested chart, channel,
 * rate-of-change, series and meta-attribute values are wrapped in their own serializable types.
 * Strings, numbers, metadata and the range are assigned as they are.
 */
using System.Collections.Generic;
using System.Linq;

using ZallaRen.AnalyticsProperties.Analyses;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultJsonConverter
    {
        public class SerializableReadOnlyCalculationResultOld
        {
            /// <summary>
            /// Parameterless constructor used when reading stored JSON.
            /// </summary>
            public SerializableReadOnlyCalculationResultOld()
            {
            }

            /// <summary>
            /// Copies a live result field by field. A null argument returns at once and leaves
            /// every property null or false.
            /// </summary>
            public SerializableReadOnlyCalculationResultOld(ReadOnlyCalculationResult readOnlyCalculationResult)
            {
                if (readOnlyCalculationResult == null) return;

                AnalysisInterval = readOnlyCalculationResult.AnalysisInterval;
                AnalysisLabel = readOnlyCalculationResult.AnalysisLabel;
                AnalysisSeriesName = readOnlyCalculationResult.AnalysisSeriesName;
                // Chart options, channel settings and rate-of-change options are wrapped without a
                // null check, so whatever the source holds goes straight to those constructors.
                ChartOptions = new SerializableChartOptions(readOnlyCalculationResult.ChartOptions);
                ChartTitle = readOnlyCalculationResult.ChartTitle;
                ChartTitleMetadata = readOnlyCalculationResult.ChartTitleMetadata;
                DisplaySeriesNames = readOnlyCalculationResult.DisplaySeriesNames;
                // Builds a new dictionary from the key/value pairs, so later changes to the source
                // dictionary do not reach this one. A null source leaves this property null.
                DistributionParameters = readOnlyCalculationResult.DistributionParameters?.ToDictionary(k => k.Key, v => v.Value);
                InternalChannelSettings = new SerializableInternalChannelSettings(readOnlyCalculationResult.InternalChannelSettings);
                IrregularSeriesName = readOnlyCalculationResult.IrregularSeriesName;
                IrregularsMeanValue = readOnlyCalculationResult.IrregularsMeanValue;
                MainTitle = readOnlyCalculationResult.MainTitle;
                MainTitleMetadata = readOnlyCalculationResult.MainTitleMetadata;
                Range = readOnlyCalculationResult.Range;
                RateOfChangeLabelSuffix = readOnlyCalculationResult.RateOfChangeLabelSuffix;
                RateOfChangeOptions = new SerializableRateOfChangeOptions(readOnlyCalculationResult.RateOfChangeOptions);
                // Each series is wrapped in order and collected into an array, so three source
                // series give a three-element array. A null source stays null rather than becoming
                // empty.
                Series = readOnlyCalculationResult.Series?.Select(s => new SerializableSeries(s)).ToArray();
                SeriesFriendlyName = readOnlyCalculationResult.SeriesFriendlyName;
                SeriesMetaAttributeValues = readOnlyCalculationResult.SeriesMetaAttributeValues?.Select(m => new SerializableMetaAttributeValue(m)).ToArray();
                SeriesName = readOnlyCalculationResult.SeriesName;
            }

            /// <summary>
            /// These public get/set pairs are what the serializer fills and reads, so renaming one
            /// changes which JSON property it matches in stored data.
            /// </summary>
            public string AnalysisInterval {get; set;}
            public string AnalysisLabel {get; set;}
            public string AnalysisSeriesName {get; set;}
            public SerializableChartOptions ChartOptions {get; set;}
            public string ChartTitle {get; set;}
            public GenericMetadata ChartTitleMetadata {get; set;}
            public bool DisplaySeriesNames {get; set;}
            public Dictionary<string, double> DistributionParameters {get; set;}
            public SerializableInternalChannelSettings InternalChannelSettings {get; set;}
            public string IrregularSeriesName {get; set;}
            public double? IrregularsMeanValue { get; set; }
            public string MainTitle { get; set; }
            public GenericMetadata MainTitleMetadata { get; set; }
            public SerializableDateTimeRange Range { get; set; }
            public string RateOfChangeLabelSuffix { get; set; }
            public SerializableRateOfChangeOptions RateOfChangeOptions { get; set; }
            public SerializableSeries[] Series { get; set; }
            public string SeriesFriendlyName { get; set; }
            public SerializableMetaAttributeValue[] SeriesMetaAttributeValues { get; set; }
            public string SeriesName { get; set; }
        }
    }
}
