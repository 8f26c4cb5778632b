namespace ZallaRen.PublishDocument
{
  /// <summary>
  /// Static is the default value zero.
  /// </summary>
  public enum PublishDocumentType
  {
    Static,
    Dynamic
  }
}
