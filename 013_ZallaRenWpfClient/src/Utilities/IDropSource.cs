/*
 * Builds the WPF IDataObject that a drag carries for the dragged item.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZallaRen.WpfClient.Utilities
{
    public interface IDropSource
    {
        IDataObject CreateDataObject( object draggedItem );
    }
}
