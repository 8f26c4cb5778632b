/*
 * Holds one input channel of a series-list analysis. The constructor copies the analysis channel
 * properties into a fresh SeriesListChannelProperties through the given converter. The parsed
 * formula, entity references, error text and calculation results are filled in afterwards.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.DataSeries.FormulaLanguage;

namespace ZallaRen.Analytics.Analyses.SeriesList;

public sealed class InputChannel
{
  public InputChannel(AnalysisChannelProperties analysisProperties, IConverter converter)
  {
    AnalysisChannelProperties = analysisProperties;
    Properties = new SeriesListChannelProperties();
    analysisProperties.LoadRecord(Properties, converter);
  }
  public SeriesListChannelProperties Properties { get; }
  public AnalysisChannelProperties AnalysisChannelProperties { get; }
  public List<ChannelCalculationResult> ChannelCalculationResults { get; } = [];
  /// <summary>
  /// Gives the first calculation result, or null when none has been added.
  /// </summary>
  public ChannelCalculationResult ChannelCalculationResult
  {
    get
    {
      return ChannelCalculationResults.FirstOrDefault();
    }
  }
  public string ErrorMessage { get; set; }
  public ParsedFormula ParsedFormula { get; set; }
  public IReadOnlyCollection<EntityReference> EntityReferences { get; set; }
  public IEntity DescriptionEntity { get; set; }
}
