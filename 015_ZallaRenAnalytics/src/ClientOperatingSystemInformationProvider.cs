/*
 * Reports the sizes of the primary screen and of the virtual desktop from WPF system parameters.
 * The logger is only passed on to the base provider.
 */
using System.Windows;
using ZallaRen.Logging;
using JetBrains.Annotations;
using ZallaRen.Common.Logging;

namespace ZallaRen.Analytics
{
  /// <summary>
  /// Provides information about the client OS.
  /// </summary>
  [PublicAPI]
  public sealed class ClientOperatingSystemInformationProvider : OperatingSystemInformationProvider
  {
    public ClientOperatingSystemInformationProvider(ILogger logger)
      : base(logger)
    {
    }

    /// <summary>
    /// Both values come from SystemParameters in device-independent units, so this override never
    /// returns null.
    /// </summary>
    public override (double Width, double Height)? PrimaryScreenSize =>
      (SystemParameters.PrimaryScreenWidth, SystemParameters.PrimaryScreenHeight);

    /// <summary>
    /// The virtual screen spans every monitor together, so it can be larger than the primary screen
    /// size above.
    /// </summary>
    public override (double Width, double Height)? VirtualScreenSize =>
      (SystemParameters.VirtualScreenWidth, SystemParameters.VirtualScreenHeight);
  }
}
