namespace ZallaRen.DataSeries;

/// <summary>
/// Represents a localization object for frequency language.
/// </summary>
/// <remarks>
/// Intended to be replaced in trial and MOO modes.
/// </remarks>
public interface IFrequencyLanguageProvider
{
    #region Public methods

    /// <summary>
    /// Gets the quarterly prefix.
    /// </summary>
    string QuarterlyFrequencyPrefix { get; }

    /// <summary>
    /// Gets the weekly prefix.
    /// </summary>
    string WeeklyFrequencyPrefix { get; }

    #endregion
}
