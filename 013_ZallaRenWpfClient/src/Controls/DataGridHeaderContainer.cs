using System.Windows;
using System.Windows.Controls;

namespace ZallaRen.WpfClient.Controls;

/// <summary>
/// The header of a grid column that the fill-down command acts on (the header is its command
/// parameter): FillDownName names the property or properties (separated by spaces) that are
/// copied down, CanDoFillDown a bool property of the item that allows it, and
/// FillDownInstructionProviderName a method of the item that names the property to copy.
/// </summary>
public class DataGridHeaderContainer : ContentControl
{
    public static readonly DependencyProperty FillDownNameProperty = DependencyProperty.Register(
        nameof(FillDownName), typeof(string), typeof(DataGridHeaderContainer), new PropertyMetadata(string.Empty));

    public static readonly DependencyProperty CanDoFillDownProperty = DependencyProperty.Register(
        nameof(CanDoFillDown), typeof(string), typeof(DataGridHeaderContainer), new PropertyMetadata(null));

    public static readonly DependencyProperty FillDownInstructionProviderNameProperty = DependencyProperty.Register(
        nameof(FillDownInstructionProviderName), typeof(string), typeof(DataGridHeaderContainer), new PropertyMetadata(null));

    public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
        nameof(Text), typeof(string), typeof(DataGridHeaderContainer), new PropertyMetadata(null, (d, e) => ((DataGridHeaderContainer)d).Content = e.NewValue));

    /// <summary>
    /// The caption of the column, shown as the header's content.
    /// </summary>
    public string? Text
    {
        get => (string?)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    public string FillDownName
    {
        get => (string)GetValue(FillDownNameProperty);
        set => SetValue(FillDownNameProperty, value);
    }

    public string? CanDoFillDown
    {
        get => (string?)GetValue(CanDoFillDownProperty);
        set => SetValue(CanDoFillDownProperty, value);
    }

    public string? FillDownInstructionProviderName
    {
        get => (string?)GetValue(FillDownInstructionProviderNameProperty);
        set => SetValue(FillDownInstructionProviderNameProperty, value);
    }
}
