namespace ZallaRen.WpfClient.Utilities
{
  using System;
  using System.Windows;
  using System.Windows.Controls;

  /// <summary>
  ///   Simplistic class for selecting a data template based on a single type.
  /// </summary>
  public class TemplateSelector : DataTemplateSelector
  {
    public DataTemplate Match { get; set; }

    public DataTemplate Default { get; set; }

    public Type Target { get; set; }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      // Only an exact type match gives Match; subclasses of Target get Default. The item must be
      // non-null.
      return item.GetType() == Target ? Match : Default;
    }
  }
}
