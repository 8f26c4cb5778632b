using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Belnetor.Excel.Core.Utilities;
using ZallaRen;
using ZallaRen.Analytics.Analyses.SeriesList;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.Communication.Search;
using ZallaRen.DataSeries;

namespace Belnetor.Excel.Udf
{
  public interface IUdfDataRetriever
  {
    Task<object> GetValue(string primaryName, UdfDateIndicator date1, UdfDateIndicator date2);
    Task<object> GetObservations(string primaryName, UdfDateIndicator date1, UdfDateIndicator date2);
    Task<object> GetDate(string primaryName, UdfDateIndicator date1, UdfDateIndicator date2);
    Task<object> GetMetadata(string primaryName, string metaName);
  }

  public sealed class UdfDataRetriever : IUdfDataRetriever
  {
    private readonly ITitleGenerator m_titleGenerator;
    private readonly IRelativeReferenceResolver m_relativeReferenceResolver;
    private readonly IEntityDataToSeriesConverter m_entityDataToSeriesConverter;
    private readonly ISeriesCatalog m_seriesCatalog;
    private readonly IDictionaryAttributeCollectionSource m_attributeCollectionSource;
    private readonly ICultureChanger m_cultureChanger;

    private const string ErrorInvalidRange = "#ERR Invalid range provided";

    public UdfDataRetriever(
      ITitleGenerator titleGenerator,
      IRelativeReferenceResolver relativeReferenceResolver,
      IEntityDataToSeriesConverter entityDataToSeriesConverter,
      ISeriesCatalog seriesCatalog,
      IDictionaryAttributeCollectionSource attributeCollectionSource,
      ICultureChanger cultureChanger)
    {
      m_attributeCollectionSource = attributeCollectionSource;
      m_cultureChanger = cultureChanger;
      m_seriesCatalog = seriesCatalog;
      m_entityDataToSeriesConverter = entityDataToSeriesConverter;
      m_relativeReferenceResolver = relativeReferenceResolver;
      m_titleGenerator = titleGenerator;
    }

    /// <summary>
    /// With no dates the latest observation is returned, with one date that observation, and with
    /// two dates a vertical array covering both ends.
    /// </summary>
    async Task<object> IUdfDataRetriever.GetValue(string primaryName, UdfDateIndicator date1, UdfDateIndicator date2)
    {
      var series = await TryLoadSeries(primaryName).ConfigureAwait(false);
      var observations = series.Observations;
      var calendar = series.Calendar;

      if (date1.IsMissing && date2.IsMissing)
      {
        // The last stored index is StartIndex + Count - 1; for example, start 10 with 5 values
        // gives index 14.
        return CreateOutputValue(observations[observations.StartIndex + observations.Count - 1]);
      }

      // The start date rounds to the beginning of its calendar period and the end date to the end,
      // so partial periods are included.
      var idx1 = date1.GetIndex(calendar, false);

      if (date2.IsMissing)
      {
        return CreateOutputValue(observations[idx1]);
      }

      // Inclusive length: indexes 3 to 7 give 5 rows; an end one period before the start gives 0
      // and an empty array.
      var length = date2.GetIndex(calendar, true) - idx1 + 1;
      // Only a negative length is rejected, so zero rows come back as an empty array.
      if (length < 0)
      {
        return ErrorInvalidRange;
      }

      var arrayResult = new object[length, 1];
      for (int i = 0; i < length; i++)
      {
        arrayResult[i, 0] = CreateOutputValue(observations[idx1 + i]);
      }

      return arrayResult;
    }

    async Task<object> IUdfDataRetriever.GetObservations(string primaryName, UdfDateIndicator date1, UdfDateIndicator date2)
    {
      var series = await TryLoadSeries(primaryName).ConfigureAwait(false);
      var observations = series.Observations;
      var calendar = series.Calendar;

      if (date1.IsMissing && date2.IsMissing)
      {
        var result = new object[1, 2];
        var t = observations.StartIndex + observations.Count - 1;
        result[0, 0] = calendar.GetTimeFromIndex(t);
        result[0, 1] = CreateOutputValue(observations[t]);
        return result;
      }

      var idx1 = date1.GetIndex(calendar, false);

      if (date2.IsMissing)
      {
        return new[,]
        {
          { calendar.GetTimeFromIndex(idx1), CreateOutputValue(observations[idx1]) }
        };
      }

      var length = date2.GetIndex(calendar, true) - idx1 + 1;
      if (length < 0)
      {
        return ErrorInvalidRange;
      }

      var arrayResult = new object[length, 2];
      for (int i = 0; i < length; i++)
      {
        arrayResult[i, 0] = calendar.GetTimeFromIndex(idx1 + i);
        arrayResult[i, 1] = CreateOutputValue(observations[idx1 + i]);
      }

      return arrayResult;
    }

    async Task<object> IUdfDataRetriever.GetDate(string primaryName, UdfDateIndicator date1, UdfDateIndicator date2)
    {
      var series = await TryLoadSeries(primaryName).ConfigureAwait(false);
      var calendar = series.Calendar;
      if (date1.IsMissing && date2.IsMissing)
      {
        var t = series.Observations.StartIndex + series.Observations.Count - 1;
        return calendar.GetTimeFromIndex(t);
      }

      var idx1 = date1.GetIndex(calendar, false);

      if (date2.IsMissing)
      {
        return calendar.GetTimeFromIndex(idx1);
      }

      var length = date2.GetIndex(calendar, true) - idx1 + 1;
      if (length < 0)
      {
        return ErrorInvalidRange;
      }

      var arrayResult = new DateTime[length, 1];
      for (int i = 0; i < length; i++)
      {
        arrayResult[i, 0] = calendar.GetTimeFromIndex(idx1 + i);
      }

      return arrayResult;
    }

    /// <summary>
    /// "FullDescription" and "DisplayUnit" are computed rather than read; "OriginalFrequency" is
    /// looked up under "Frequency".
    /// </summary>
    async Task<object> IUdfDataRetriever.GetMetadata(string primaryName, string metaName)
    {
      var series = await TryLoadEntity(primaryName).ConfigureAwait(false);
      var meta = series.MetaAttributes;
      if (metaName == "FullDescription")
      {
        return await m_titleGenerator.GetTitleForEntity("TimeSeries", series.MetaAttributes, null, CancellationToken.None).ConfigureAwait(false);
      }

      if (metaName == "OriginalFrequency")
      {
        metaName = "Frequency";
      }
      else if (metaName == "DisplayUnit")
      {
        return await EvaluateDisplayUnit(series, CancellationToken.None).ConfigureAwait(false);
      }

      var resolvedProperty =
        (await m_relativeReferenceResolver.ResolveAttributePath(meta, metaName, CancellationToken.None).ConfigureAwait(false))
        .ToArray();

      // Only a single resolved value that is a number or a date is returned as that type;
      // everything else goes through text formatting.
      if (resolvedProperty.Length == 1)
      {
        var property = resolvedProperty[0];
        switch (property.Value)
        {
          case double value:
            return value;
          case DateTime value:
            // Attributes restricted to "date" are used as stored; other timestamps are shifted to
            // local time before conversion to an Excel date.
            return ((DictionaryAttributeDefinitionData)property.Definition).Restriction == "date" 
              ? ExcelDateHelper.GetValidExcelDate(value, m_cultureChanger) 
              : ExcelDateHelper.GetValidExcelDate(value.ToLocalTime(), m_cultureChanger);
        }
      }

      return await
        AttributePathHelper.GetProperMetadataValue(m_titleGenerator, resolvedProperty)
          .ConfigureAwait(false);
    }

    private async Task<string> EvaluateDisplayUnit(IEntity series, CancellationToken cancellationToken)
    {
      var attributeCollection = await m_attributeCollectionSource.AttributeCollectionAsync.ConfigureAwait(false);
      attributeCollection.TryGetValue("Unit", out var unitDefinition);
      attributeCollection.TryGetValue("Currency", out var currencyDefinition);

      return await SeriesListProcessor.EvaluateDisplayUnit(series.MetaAttributes, null, unitDefinition, currencyDefinition, null, cancellationToken).ConfigureAwait(false);
    }

    private static object CreateOutputValue(ObservationValue value)
    {
      if (value.IsMissing)
      {
        // An ErrorWrapper makes Excel show a native error value in the cell instead of text, so
        // missing observations still work with ISNA-style checks.
        return new ErrorWrapper(unchecked((int)0x800A07FA));  //Not available
      }

      return value.Value;
    }

    private async Task<IEntity> TryLoadEntity(string primaryName)
    {
      // Resolves the name as a single reference; Single() throws if the resolver returns anything
      // other than one result.
      var downloadResults = await m_relativeReferenceResolver.ResolveRelativeReferences(new[] { ((ItemIdentifier)primaryName, (System.Collections.Generic.IDictionary<string, string>)null) }, null, CancellationToken.None).ConfigureAwait(false);
      return downloadResults.Single().Result("Failed to load " + primaryName);
    }

    private async Task<Series> TryLoadSeries(string primaryName)
    {
      var entity = await TryLoadEntity(primaryName).ConfigureAwait(false);
      // The series is loaded by the resolved entity's primary name, not by the text the user
      // typed.
      var downloadResult = await m_seriesCatalog.LoadSeriesAsync(new[] { entity.PrimaryName }, CalculationContext.RootInstance, CancellationToken.None).Single().ConfigureAwait(false);
      return downloadResult.Result("Failed to load " + primaryName);
    }
  }
}
