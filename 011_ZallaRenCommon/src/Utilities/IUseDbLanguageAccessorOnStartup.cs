namespace ZallaRen.Common.Utilities;

/// <summary>
/// Opt-in flag for prefilling language data during startup.
/// </summary>
public interface IUseDbLanguageAccessorOnStartup
{
  /// <summary>
  /// Gets a value indicating whether we should prefill during startup.
  /// Only activate this if logs become a performance problem.
  /// </summary>
  bool UseOnStartup { get; }
}
