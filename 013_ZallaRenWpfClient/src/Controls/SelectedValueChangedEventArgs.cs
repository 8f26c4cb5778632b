using System;

namespace ZallaRen.WpfClient.Controls
{
    /// <summary>
    /// The selected value of a selectable element before and after a change.
    /// </summary>
    public sealed class SelectedValueChangedEventArgs : EventArgs
    {
        public SelectedValueChangedEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; }

        public object NewValue { get; }
    }
}
