/*
 * Persisted series provider state that holds the left pane width as a GridLength.
 */
using System.Windows;

namespace Belnetor.MainApp.Modules.MySeriesActivity
{
    public interface ISeriesProviderViewModelState
    {
        GridLength LeftWidth { get; set; }
    }
}
