/*
 * Decides once whether connector credentials are stored and recomputes this after each
 * configuration reload. Stored credentials also switch downloads on.
 */
using System;
using ZallaRen;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Settings2;

namespace Belnetor.Excel.Utilities
{
  public sealed class CredentialsVerifier : ICredentialsVerifier
  {
    private readonly ILogger m_logger;
    private readonly ISettingsRepository m_settingsRepository;
    private Lazy<bool> m_lazyVerify;

    public CredentialsVerifier(ILogger logger, ISettingsRepository settingsRepository, IResetManager resetManager)
    {
      m_settingsRepository = settingsRepository;
      m_logger = logger;

      // Replacing the Lazy makes the next HasCredentials read load the settings again.
      resetManager.ReloadConfiguration += (_, _) => Reset();

      Reset();
    }

    private void Reset()
    {
      m_lazyVerify = new Lazy<bool>(VerifyCrendentials);
    }

    public bool HasCredentials => m_lazyVerify.Value;

    private bool VerifyCrendentials()
    {
      IConnectorConfiguration connectorSettings = m_settingsRepository.Load<IConnectorConfiguration>().Result;

      // Credentials count as missing only when both fields are empty, so a user name with an empty
      // password still gives true.
      bool emptyCredentials = string.IsNullOrEmpty(connectorSettings.UserName) &&
                              string.IsNullOrEmpty(connectorSettings.Password);
      
      m_logger.LogDebug($"Credentials exists={!emptyCredentials}.");

      // Only allow downloads if credentials exist
      if (!emptyCredentials)
      {
        // Only ever set to true here; a later check without credentials leaves it as it is.
        AllowDownloads.IsAllowed = true;
        return true;
      }

      return false;
    }
  }
}
