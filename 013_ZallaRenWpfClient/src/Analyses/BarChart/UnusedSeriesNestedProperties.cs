/*
 * Same shape as the rows container: one get-only ObservableCollection of UnusedSeriesProperties,
 * created once and marked as the channels property.
 */
using System.Collections.ObjectModel;

using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.Analyses.BarChart
{
  public class UnusedSeriesNestedProperties : PropertyChangedBase
  {
    public UnusedSeriesNestedProperties() { }

    [ManuscriptChannelsProperty]
    public ObservableCollection< UnusedSeriesProperties > Channels { get; } =
      new ObservableCollection< UnusedSeriesProperties >();
  }
}
