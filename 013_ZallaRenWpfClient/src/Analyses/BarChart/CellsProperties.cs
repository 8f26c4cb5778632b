/*
 * Holds an observable collection of per-channel cell properties, which the constructor creates
 * empty rather than leaving null.
 */
using System.Collections.ObjectModel;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.Analyses.BarChart;

public class CellsProperties : PropertyChangedBase
{
  public CellsProperties() => Channels = new ObservableCollection<CellProperties>();

  [ManuscriptChannelsProperty]
  public ObservableCollection<CellProperties> Channels { get; protected set; }
}
