namespace ZallaRen.Common.Translations;

/// <summary>
/// Supported languages
/// </summary>
public enum Language
{
  /// <summary>
  /// Implicit values follow declaration order, so reordering the members changes stored values.
  /// </summary>
  English,
  Chinese,
  Japanese
}
