namespace ZallaRen.Common.Enums;

/// <summary>
/// Axis locations
/// </summary>
public enum AxisLocation
{
  /// <summary>
  /// The bit values let Both equal Header | Footer, which is 3. Default = 4 stands outside that
  /// combination.
  /// </summary>
  None = 0,
  Header = 1,
  Footer = 2,
  Both = Header | Footer,

  /// <summary>
  /// May accept any supported axis location, according
  /// to the developer's choice, and automation is
  /// left up to the the situation; e.g., only one axis
  /// will be displayed when there is no net or
  /// specific choice of location.
  /// </summary>
  Default = 4,
}
