/*
 * Declares all settings stored with an embedded data store. It inherits the output, additional
 * metadata, embedded data and XML load/save contracts. It adds the series list and the options for
 * currency, frequency, missing values, frequency and currency conversion, calendar merging,
 * weekdays and vintage.
 */
using System;
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;

namespace Belnetor.Excel.Core.EmbeddedDataStore.SeriesData
{
    /// <summary>
    /// Scalar settings are read-write, while the lists only have getters, so callers change their
    /// contents in place.
    /// </summary>
    public interface IDataStoreDefinition : IAdditionalMetadataStoreDefinition, IOutputDefinition, IEmbeddedData, IXmlLoadSave
    {
        string Currency { get; set; }

        SeriesCalendarFrequency Frequency { get; set; }

        FrequencyMode FrequencyMode { get; set; }

        IList<SeriesCalculationSetting> Entities { get; }

        TitleMode TitleMode { get; set; }

        MissingValueMethod MissingValueMethod { get; set; }

        [Obsolete("The FrequencyConvertionMethod property is obsolete. Use ToLowerFrequencyConversionMethod/ToHigherFrequencyConversionMethod instead.")]
        FrequencyConversionMethod FrequencyConversionMethod { get; set; }

        ToLowerFrequencyConversionMethod ToLowerFrequencyConversionMethod { get; set; }

        ToHigherFrequencyConversionMethod ToHigherFrequencyConversionMethod { get; set; }

        PartialPeriodsToLowerMethod PartialPeriodsToLowerConversionMethod { get; set; }

        CurrencyConversionMethod CurrencyConversionMethod { get; set; }

        SeriesCalendarMergeMode MergeMode { get; set; }

        Weekdays DayMask { get; set; }

        /// <summary>
        /// Typed as object, so a reader must cast it to whatever type was stored.
        /// </summary>
        object SelectedFrequencyMode { get; set; }

        /// <summary>
        /// Null when no vintage is set.
        /// </summary>
        DateTimeOffset? Vintage { get; set; }

        IList<string> SuppressedDiscontinuedSeries { get; }

        /// <summary>
        /// The series whose alternatives the user chose not to be warned about again.
        /// </summary>
        IList<string> SuppressedAlternativeSeries { get; }
    }

    public enum RevisionVintageUsage
    {
        BaseRevisionOnVintageDate,

        Asof
    }
}
