/*
 * Observable collection of WPF MenuItem objects, so bindings see items being added or removed.
 */
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace Belnetor.MainApp.Modules.MySeriesActivity.ViewModels
{
    public sealed class MenuItemCollection : ObservableCollection<MenuItem>
    { }
}
