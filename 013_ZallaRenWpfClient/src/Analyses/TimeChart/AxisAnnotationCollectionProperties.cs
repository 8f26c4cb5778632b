/*
 * Holds axis annotation settings in one observable collection created in the constructor; the
 * property is get-only, so callers edit its items instead of replacing the collection.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Collections;
using ZallaRen.Utilities;
using ZallaRen.Common.Collections;

namespace ZallaRen.WpfClient.Analyses.TimeChart
{
  public class AxisAnnotationCollectionProperties : PropertyChangedBase
  {
    public AxisAnnotationCollectionProperties()
    {
      Annotations = new ObservableItemCollection<AxisAnnotationProperties>();
    }

    [ManuscriptChannelsProperty]
    public ObservableItemCollection<AxisAnnotationProperties> Annotations { get; }
  }
}
