using System.Windows;
using System.Windows.Controls;

namespace ZallaRen.WpfClient.Controls;

/// <summary>
/// Shows the progress of an action that captures the window; while IsCapturing is true the
/// window blocks keyboard input (IsCapturingChangedEvent bubbles up to it).
/// </summary>
public class CaptureProgressControl : Control
{
    public static readonly RoutedEvent IsCapturingChangedEvent = EventManager.RegisterRoutedEvent(
        "IsCapturingChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<bool>), typeof(CaptureProgressControl));

    public static readonly DependencyProperty IsCapturingProperty = DependencyProperty.Register(
        nameof(IsCapturing), typeof(bool), typeof(CaptureProgressControl),
        new PropertyMetadata(false, (d, e) => ((UIElement)d).RaiseEvent(
            new RoutedPropertyChangedEventArgs<bool>((bool)e.OldValue, (bool)e.NewValue, IsCapturingChangedEvent))));

    public bool IsCapturing
    {
        get => (bool)GetValue(IsCapturingProperty);
        set => SetValue(IsCapturingProperty, value);
    }
}
