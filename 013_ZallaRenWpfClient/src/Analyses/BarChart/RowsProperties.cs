/*
 * Exposes the row settings as a get-only ObservableCollection created once, so the reference never
 * changes; the rows change only through adding or removing items.
 */
using System.Collections.ObjectModel;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.Analyses.BarChart
{
  [ManuscriptGenerator]
  public class RowsProperties : PropertyChangedBase
  {
    public RowsProperties() { }

    [ManuscriptChannelsProperty]
    public ObservableCollection< RowProperties > Channels { get; } =
      new ObservableCollection< RowProperties >();
  }
}
