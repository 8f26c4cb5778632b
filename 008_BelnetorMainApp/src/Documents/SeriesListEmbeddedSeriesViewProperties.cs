using ZallaRen.AnalyticsProperties.Analyses.SeriesList;

namespace Belnetor.MainApp.Documents
{
  /// <summary>
  /// View properties of the series embedded in a series list; the analytics activity registers it
  /// with its own saved view state, like the series list input view properties.
  /// </summary>
  public sealed class SeriesListEmbeddedSeriesViewProperties : SeriesListEmbeddedSeriesProperties
  {
    public SeriesListEmbeddedSeriesViewProperties(IViewPropertiesState state)
    {
      State = state;
    }

    public IViewPropertiesState State { get; }
  }
}
