/*
 * Adds no properties of its own to LocalizedFrequencyNameTemplateProperties. Its static
 * constructor registers a variable-application callback for this sealed type with
 * ManuscriptUtilities, and the callback receives a store, a variable dictionary and a converter.
 */
using ZallaRen.AnalyticsProperties.Analyses.Common;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
  /// <summary>
  /// Frequency name properties with localization support.
  /// </summary>
  public sealed class LocalizedFrequencyNameProperties : LocalizedFrequencyNameTemplateProperties
  {
    static LocalizedFrequencyNameProperties()
    {
      ManuscriptUtilities
        .RegisterApplyVariables<LocalizedFrequencyNameProperties>(ApplyVariablesGenerated);
    }

    private static void ApplyVariablesGenerated(
      ManuscriptPropertiesBase __store,
      System.Collections.Generic.IReadOnlyDictionary<string, DocumentVariable> __variables,
      ZallaRen.Common.IConverter __converter)
    {
      // Hands the template base type to ApplyVariables instead of this type, and passes the other
      // arguments through unchanged.
      ManuscriptUtilities.ApplyVariables(
        typeof(LocalizedFrequencyNameTemplateProperties),
        __store,
        __variables,
        __converter);
    }
  }
}
