namespace Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;

/// <summary>
/// Describes how a chart favorite (when applied to a chart) applies window size settings
/// </summary>
public enum FavoriteSizeMode
{
    /// <summary>
    /// Do not apply sizes
    /// </summary>
    None,
    /// <summary>
    /// Apply widths only
    /// </summary>
    Width,
    /// <summary>
    /// Apply width and height
    /// </summary>
    WidthAndHeight
}
