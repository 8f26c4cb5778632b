using System;
using System.Diagnostics;
using ZallaRen.Common.Logging;

namespace ZallaRen.Utilities
{
  /// <summary>
  /// Opens a web address in the user's default browser, through the shell; a failure is logged.
  /// A link to a file goes to the browser as well, which downloads it (allowBackgroundDownload).
  /// </summary>
  public sealed class DefaultBrowser : IDefaultBrowser, IOpenLinkInBrowser
  {
    private readonly ILogger m_logger;

    public DefaultBrowser(ILogger logger)
    {
      m_logger = logger;
    }

    public void BrowseTo(Uri uri, bool allowBackgroundDownload = false) => BrowseTo(uri);

    public void BrowseTo(Uri uri)
    {
      try
      {
        using var _ = Process.Start(new ProcessStartInfo(uri.AbsoluteUri) { UseShellExecute = true });
      }
      catch (Exception ex)
      {
        m_logger.LogWarning(ex, $"Could not open '{uri}' in the default browser");
      }
    }
  }
}
