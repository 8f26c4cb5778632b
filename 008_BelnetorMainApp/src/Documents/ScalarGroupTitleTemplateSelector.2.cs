using System.Windows;
using System.Windows.Controls;


namespace Belnetor.MainApp.Documents
{
  /// <summary>
  /// This class provides the selection algorithm for returning a group header content data
  /// template.
  /// </summary>
  public sealed class ScalarGroupTitleTemplateSelector
    : DataTemplateSelector
  {
    /// <summary>
    /// Provides or sets the data template used for exposing the analysis
    /// group.
    /// </summary>
    public DataTemplate ScalarGroupTemplate { get; set; }
    /// <summary>
    /// Provides or sets the data template used for exposing the analysis
    /// series.
    /// </summary>
    public DataTemplate ScalarAnalysisTemplate { get; set; }

    /// <summary>
    /// Provides the selected template based on the content type.
    /// </summary>
    /// <param name="item">The item.</param>
    /// <param name="container">The container.</param>
    /// <returns>
    /// A data template to use for content.
    /// </returns>
    public override DataTemplate? SelectTemplate(
      object? item,
      DependencyObject? container)
    {
      // Only ScalarViewProperties items get the analysis template; anything else, null included,
      // falls back to the group template.
      return (item is ScalarViewProperties)
        ? this.ScalarAnalysisTemplate
        : this.ScalarGroupTemplate;
    }
  }
}
