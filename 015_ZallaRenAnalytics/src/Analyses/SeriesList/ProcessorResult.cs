/*
 * Records the outcome of processing one entity. It holds the entity and revision, the references
 * used, the chosen missing-value, frequency-conversion and partial-period methods, and an
 * automatic suggestion for each of these plus currency conversion. It also holds two lists of
 * series converters. These are all required at creation, while the series, original series, error
 * and title stay settable and the meta attributes can be assigned only once.
 */
namespace ZallaRen.Analytics.Analyses.SeriesList;

using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common.Entities;
using ZallaRen.DataSeries;

public record ProcessorResult
{
  public required IEntity Entity { get; init; }

  public required Revision? Revision { get; init; }

  public required IEnumerable<EntityReference> EntityRefereces { get; init; }

  public required MissingValueMethod MissingValueMethod { get; init; }

  public required ToLowerFrequencyConversionMethod ToLowerFrequencyConversionMethod { get; init; }

  public required ToHigherFrequencyConversionMethod ToHigherFrequencyConversionMethod { get; init; }

  public required PartialPeriodsToLowerMethod PartialPeriodsToLowerMethod { get; init; }

  public required MissingValueMethod AutoMissingValueSuggestion { get; init; }

  public required ToLowerFrequencyConversionMethod AutoToLowerSuggestion { get; init; }

  public required ToHigherFrequencyConversionMethod AutoToHigherSuggestion { get; init; }

  public required PartialPeriodsToLowerMethod AutoPartialPeriodsSuggestion { get; init; }

  public required CurrencyConversionMethod AutoCurrencyConversionSuggestion { get; init; }

  public required IReadOnlyList<ISeriesConverter> Conversions1 { get; init; }

  public required IReadOnlyList<ISeriesConverter> Conversions2 { get; init; }

  /// <summary>
  /// Reads through to Entity, so a null entity makes this throw.
  /// </summary>
  public string PrimarySeriesName
  {
    get
    {
      return Entity.PrimaryName;
    }
  }

  public MetaAttributeCollection MetaAttributes
  {
    get
    {
      return m_metaAttributes;
    }

    // The first non-null assignment sticks and any later set throws, even with the same value.
    // Assigning null first leaves the slot open.
    set
    {
      if (m_metaAttributes == null)
        m_metaAttributes = value;
      else
        throw new InvalidOperationException("You cannot set meta attributes more than once.");
    }
  }

  public Series Series { get; set; }

  public Series OriginalSeries { get; set; }

  public string Error { get; set; }

  public string Title { get; set; }

  private MetaAttributeCollection m_metaAttributes;
}
