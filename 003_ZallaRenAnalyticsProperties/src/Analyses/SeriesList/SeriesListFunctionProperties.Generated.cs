/*
 * Declares a properties type built on ChannelsPropertiesBase with
 * SeriesListFunctionChannelProperties as its item type. Its static constructor registers a handler
 * that applies document variables through ManuscriptUtilities.ApplyVariables.
 */
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;

namespace ZallaRen.AnalyticsProperties.Analyses.SeriesList
{
  public class SeriesListFunctionProperties : ChannelsPropertiesBase<SeriesListFunctionChannelProperties>
  {
  /* Register generated variables application logic */
  #region Construction

    static SeriesListFunctionProperties()
    {
      ManuscriptUtilities.RegisterApplyVariables<SeriesListFunctionProperties>(ApplyVariablesGenerated);
    }

    private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, System.Collections.Generic.IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
    {
      // The base type, not this class, is passed, so variables are applied by the rules kept for
      // ChannelsPropertiesBase.
      ZallaRen.AnalyticsProperties.ManuscriptUtilities.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.ChannelsPropertiesBase<SeriesListFunctionChannelProperties>), __store, __variables, __converter);
    }
    #endregion
  }
}
