/*
 * Abstracts a window so a view model can close it with a result and set its dialog result. It can
 * also handle the cancellable Closing event and the Closed event.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace ZallaRen.WpfClient
{
    public interface IWindowView
    {

        event CancelEventHandler Closing;

        bool? DialogResult { get; set; }

        void Close(bool result);

        event EventHandler Closed;
    }
}
