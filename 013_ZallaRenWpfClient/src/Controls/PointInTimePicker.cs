using System.Windows;
using System.Windows.Controls;

namespace ZallaRen.WpfClient.Controls;

/// <summary>
/// Edits a point in time as text (a date, a relative expression or a pasted cell reference).
/// </summary>
public class PointInTimePicker : Control
{
    public static readonly DependencyProperty PointInTimeProperty = DependencyProperty.Register(
        nameof(PointInTime), typeof(string), typeof(PointInTimePicker),
        new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    public string PointInTime
    {
        get => (string)GetValue(PointInTimeProperty);
        set => SetValue(PointInTimeProperty, value);
    }

    /// <summary>
    /// Pushes the edited point in time into its bound source.
    /// </summary>
    public void UpdateSource()
    {
        GetBindingExpression(PointInTimeProperty)?.UpdateSource();
    }
}
