/*
 * Holds the series provider names as string constants. Each value is spelled exactly like its
 * member name, so for example SqlSeriesProvider and nameof(SqlSeriesProvider) give the same
 * string.
 */
namespace ZallaRen.Providers
{
  public static class WellKnownProviderNames
  {
    /// <summary>
    /// Being const, these values are compiled into every assembly that references them, so changing
    /// one requires rebuilding those assemblies.
    /// </summary>
    public const string DefaultSeriesProvider = "DefaultSeriesProvider";

    public const string ExcelSeriesProvider = "ExcelSeriesProvider";

    public const string FileDatabaseSeriesProvider = "FileDatabaseSeriesProvider";

    public const string SqlSeriesProvider = "SqlSeriesProvider";

    public const string TalrotroSeriesProvider = "TalrotroSeriesProvider";

    public const string CyveLiaSeriesProvider = "CyveLiaSeriesProvider";

    public const string CentralDatabaseSeriesProvider = "CentralDatabaseSeriesProvider";

    public const string MacroSeriesProvider = "MacroSeriesProvider";

    public const string WebApiSeriesProvider = "WebApiSeriesProvider";

    public const string SdmxSeriesProvider = "SdmxSeriesProvider";
  }
}
