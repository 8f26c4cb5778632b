/*
 * Reports whether a window may show error notifications, with separate flags for general errors
 * and user errors.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace ZallaRen.WpfClient
{
    public interface IWindow
    {
        bool AllowErrorNotification { get; }
        bool AllowUserErrorNotification { get; }
    }
}
