using System.Text.Json;
using System.Xml.Linq;

namespace ZallaRen.FileStorage;

/// <summary>
/// Stores a list of strings as the text of one XML element (a JSON array, so any text survives).
/// </summary>
public static class StringListXmlExtensions
{
  public static string ToXmlString(this string[] values) => JsonSerializer.Serialize(values);

  /// <summary>
  /// A missing or empty element reads as an empty list.
  /// </summary>
  public static string[] ToStringList(this XElement? element) =>
    string.IsNullOrEmpty(element?.Value) ? [] : JsonSerializer.Deserialize<string[]>(element.Value) ?? [];
}
