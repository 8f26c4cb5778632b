/*
 * Holds two short string prefixes as compile-time constants, one a symbol and one two letters.
 */
namespace ZallaRen.Providers
{
  public static class WellKnownProviderPrefixes
  {
    public const string Macro = "#";

    public const string CentralDatabase = "mb";
  }
}
