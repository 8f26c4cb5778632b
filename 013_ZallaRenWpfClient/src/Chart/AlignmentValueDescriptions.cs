/*
 * Pairs WPF enum values with display text for text alignment, vertical alignment and orientation.
 * Each public property hands back its private array through Wrap, so callers never get the array
 * itself. The arrays are declared below the properties, but this is safe because a property reads
 * its array only when accessed, after all static initializers have run.
 */
#nullable disable
namespace ZallaRen.WpfClient.Chart
{
  using System.Collections.Generic;
  using System.Windows;
  using System.Windows.Controls;
  using ZallaRen.AnalyticsProperties;
  using ZallaRen.Common.Extensions;

  /// <summary>
  /// Descriptions for alignments.
  /// </summary>
  public static class AlignmentValueDescriptions
  {
    /// <summary>
    /// Text Alignments.
    /// </summary>
    public static IEnumerable<ValueDescription<TextAlignment>> TextAlignments => TheTextAlignments.Wrap();

    /// <summary>
    /// Vertical Alignments.
    /// </summary>
    public static IEnumerable<ValueDescription<VerticalAlignment>> VerticalAlignments => TheVerticalAlignments.Wrap();

    /// <summary>
    /// Orientations.
    /// </summary>
    public static IEnumerable<ValueDescription<Orientation>> Orientations => TheOrientations.Wrap();

    /// <summary>
    /// Lists both Orientation values.
    /// </summary>
    private static readonly ValueDescription<Orientation>[] TheOrientations =
    {
      new ValueDescription<Orientation>(Orientation.Horizontal, "Horizontal"),
      new ValueDescription<Orientation>(Orientation.Vertical, "Vertical"),
    };

    /// <summary>
    /// Offers Top, Bottom and Center only; Stretch is not listed.
    /// </summary>
    private static readonly ValueDescription<VerticalAlignment>[] TheVerticalAlignments =
    {
      new ValueDescription<VerticalAlignment>(VerticalAlignment.Top, "Top"),
      new ValueDescription<VerticalAlignment>(VerticalAlignment.Bottom, "Bottom"),
      new ValueDescription<VerticalAlignment>(VerticalAlignment.Center, "Center"),
    };

    /// <summary>
    /// Offers Left, Right and Center only; Justify is not listed.
    /// </summary>
    private static readonly ValueDescription<TextAlignment>[] TheTextAlignments =
    {
      new ValueDescription<TextAlignment>(TextAlignment.Left, "Left"),
      new ValueDescription<TextAlignment>(TextAlignment.Right, "Right"),
      new ValueDescription<TextAlignment>(TextAlignment.Center, "Center"),
    };
  }
}
