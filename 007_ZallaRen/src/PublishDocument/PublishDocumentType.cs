namespace ZallaRen.PublishDocument
{
  /// <summary>
  /// Static is the default value zero.
  /// </summary>
  public enum PublishDocumentType
  {
    Static,
    Dynamic,
    /// <summary>The names the published document details give the same kinds.</summary>
    Snapshot = Static,
    Live = Dynamic
  }
}
