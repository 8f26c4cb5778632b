/*
 * Declares lookup of PropertyMetadata by name, non-null whenever TryGetValue returns true, plus
 * the full property collection.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace ZallaRen.Settings2
{
  public interface ISettingsMetadata
  {
    bool TryGetValue(string name, [NotNullWhen(true)] out PropertyMetadata value);

    IReadOnlyCollection<PropertyMetadata> Properties
    {
      get;
    }
  }
}
