/*
 * Adds no members to MagnitudeNameTemplateProperties beyond a static constructor. That constructor
 * registers a variable callback for MagnitudeNameProperties with ManuscriptUtilities.
 */
using ZallaRen.AnalyticsProperties.Analyses.Common;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
  /// <summary>
  /// Magnitude name properties.
  /// </summary>
  public sealed class MagnitudeNameProperties : MagnitudeNameTemplateProperties
  {
    static MagnitudeNameProperties()
    {
      ManuscriptUtilities
        .RegisterApplyVariables<MagnitudeNameProperties>(ApplyVariablesGenerated);
    }

    private static void ApplyVariablesGenerated(
      ManuscriptPropertiesBase __store,
      System.Collections.Generic.IReadOnlyDictionary<string, DocumentVariable> __variables,
      ZallaRen.Common.IConverter __converter)
    {
      // Uses the template base type as the type whose variables are applied, and forwards the
      // store, variables and converter untouched.
      ManuscriptUtilities.ApplyVariables(
        typeof(MagnitudeNameTemplateProperties),
        __store,
        __variables,
        __converter);
    }
  }
}
