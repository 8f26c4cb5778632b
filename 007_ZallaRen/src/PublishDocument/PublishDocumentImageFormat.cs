/*
 * Enumerates image formats; Unknown is 0, so a default or unassigned value is Unknown.
 */
namespace ZallaRen.PublishDocument
{
  public enum PublishDocumentImageFormat
  {
    Unknown,
    Png,
    Svg
  }
}
