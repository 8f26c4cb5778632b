/*
 * Base for annotation settings keyed by OrnamentId; ToString turns that id into a channel property
 * name through ManuscriptPropertiesBase.CreateChannelPropertyName.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.Analyses.TimeChart
{
  public abstract class AnnotationProperties : PropertyChangedBase
  {
    [ManuscriptChannelIdProperty]
    public string OrnamentId { get; set; }

    public override string ToString() => ManuscriptPropertiesBase.CreateChannelPropertyName(OrnamentId);
  }
}
