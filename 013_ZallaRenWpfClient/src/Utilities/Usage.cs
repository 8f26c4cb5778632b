using System.Windows;
using ZallaRen.UsageStatistics;

namespace ZallaRen.WpfClient.Utilities
{
  /// <summary>
  /// Counts clicks on the elements of a window: a Counter (the name of the usage counter, inherited by
  /// the element's children) and a Suffix (the clicked element's own part of the name, inherited by
  /// the parts of its template) are attached to elements; a click on an element that has both is
  /// counted as "Counter.Suffix".
  /// </summary>
  public static class Usage
  {
    public static readonly DependencyProperty CounterProperty =
        DependencyProperty.RegisterAttached("Counter", typeof(string), typeof(Usage),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

    public static readonly DependencyProperty SuffixProperty =
        DependencyProperty.RegisterAttached("Suffix", typeof(string), typeof(Usage),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

    public static string GetCounter(DependencyObject element) => (string)element.GetValue(CounterProperty);

    public static void SetCounter(DependencyObject element, string value) => element.SetValue(CounterProperty, value);

    /// <summary>
    /// Null when no element from here up sets a suffix.
    /// </summary>
    public static string? GetSuffixOrNull(DependencyObject element) => (string?)element.GetValue(SuffixProperty);

    public static void SetSuffix(DependencyObject element, string value) => element.SetValue(SuffixProperty, value);

    /// <summary>
    /// Counts one use under the counter's name followed by the suffix.
    /// </summary>
    public static void Increment(this IUsageCounter usageCounter, string counter, string suffix)
    {
      usageCounter.Increment(counter + "." + suffix);
    }
  }
}
