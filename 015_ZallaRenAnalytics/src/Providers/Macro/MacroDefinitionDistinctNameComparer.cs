/*
 * Compares macro definitions by Name alone, so distinct-by-name operations keep one definition per
 * name.
 */
namespace ZallaRen.Analytics.Providers.Macro
{
  using System.Collections.Generic;

  public sealed class MacroDefinitionDistinctNameComparer : IEqualityComparer<MacroDefinition>
  {
    public bool Equals(MacroDefinition x, MacroDefinition y)
    {
      // Two nulls, or two definitions with null names, compare as equal.
      return x?.Name == y?.Name;
    }

    public int GetHashCode(MacroDefinition obj)
    {
      return obj.Name.GetHashCode();
    }
  }
}
