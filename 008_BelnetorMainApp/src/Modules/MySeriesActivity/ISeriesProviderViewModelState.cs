using System.Windows;

namespace Belnetor.MainApp.Modules.MySeriesActivity;

/// <summary>
/// Describes the view state
/// </summary>
public interface ISeriesProviderViewModelState
{
    /// <summary>
    /// The width of the left side of the grid
    /// </summary>
    GridLength LeftWidth { get; set; }
}
