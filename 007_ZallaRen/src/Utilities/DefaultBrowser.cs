using System;
using System.Diagnostics;
using ZallaRen.Common.Logging;

namespace ZallaRen.Utilities
{
  /// <summary>
  /// Opens a web address in the user's default browser, through the shell; a failure is logged.
  /// </summary>
  public sealed class DefaultBrowser : IDefaultBrowser
  {
    private readonly ILogger m_logger;

    public DefaultBrowser(ILogger logger)
    {
      m_logger = logger;
    }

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
