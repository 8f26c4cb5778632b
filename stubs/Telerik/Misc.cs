// Stand-in for Telerik UI for WPF: small types of Telerik.Windows, the Office 2013 palette,
// automation settings and Telerik's delegate command.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Telerik.Windows
{
    /// <summary>The routed event arguments that Telerik controls raise their events with.</summary>
    public class RadRoutedEventArgs : RoutedEventArgs
    {
        public RadRoutedEventArgs()
        {
        }

        public RadRoutedEventArgs(RoutedEvent routedEvent, object source)
            : base(routedEvent, source)
        {
        }
    }

    /// <summary>Routed event arguments whose handler can cancel the control's own handling.</summary>
    public class CancelRoutedEventArgs : RadRoutedEventArgs
    {
        public bool Cancel { get; set; }
    }
}

namespace Telerik.Windows.Automation.Peers
{
    public enum AutomationMode
    {
        Disabled,
        Basic,
        Advanced,
    }

    /// <summary>How much of the Telerik controls' automation tree is built.</summary>
    public static class AutomationManager
    {
        public static AutomationMode AutomationMode { get; set; } = AutomationMode.Advanced;
    }
}

namespace Telerik.Windows.Controls
{
    /// <summary>The fonts of the Office 2013 theme; the stand-in controls take them when they are created.</summary>
    public sealed class Office2013Palette
    {
        public static Office2013Palette Palette { get; } = new();

        public FontFamily FontFamily { get; set; } = new("Segoe UI");

        public double FontSizeS { get; set; } = 11d;

        public double FontSize { get; set; } = 12d;

        public double FontSizeL { get; set; } = 13d;

        internal void Apply(Control control)
        {
            control.SetCurrentValue(Control.FontFamilyProperty, FontFamily);
            control.SetCurrentValue(Control.FontSizeProperty, FontSize);
        }
    }

    /// <summary>A text box that offers matching items while the user types: an editable combo box here.</summary>
    public class RadAutoCompleteBox : ComboBox
    {
        public RadAutoCompleteBox()
        {
            IsEditable = true;
        }
    }

    /// <summary>A command over delegates that take the command parameter.</summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action<object?> m_execute;
        private readonly Predicate<object?>? m_canExecute;

        public DelegateCommand(Action<object?> execute)
            : this(execute, null)
        {
        }

        public DelegateCommand(Action<object?> execute, Predicate<object?>? canExecute)
        {
            m_execute = execute ?? throw new ArgumentNullException(nameof(execute));
            m_canExecute = canExecute;
        }

        public event EventHandler? CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public bool CanExecute(object? parameter) => m_canExecute?.Invoke(parameter) ?? true;

        public void Execute(object? parameter) => m_execute(parameter);
    }
}
