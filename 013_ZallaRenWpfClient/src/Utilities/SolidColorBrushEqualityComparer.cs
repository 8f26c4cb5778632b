namespace ZallaRen.WpfClient.Utilities
{
  using System.Collections.Generic;
  using System.Windows.Media;

  /// <summary>
  ///   This class determines the distinct color values for <see cref="SolidColorBrush" />.
  /// </summary>
  public sealed class SolidColorBrushEqualityComparer : EqualityComparer<SolidColorBrush>
  {
    public override bool Equals(SolidColorBrush x, SolidColorBrush y)
    {
      // Brushes are compared by colour only, so different instances with the same colour are
      // equal. Two nulls are equal, and a null against a brush is not.
      return EqualityComparer<Color?>.Default.Equals(x?.Color, y?.Color);
    }

    public override int GetHashCode(SolidColorBrush obj)
    {
      // Null hashes to 0, which matches how Equals treats two nulls.
      return obj?.Color.GetHashCode() ?? 0;
    }
  }
}
