/*
 * Runs the update check that the user asks for, from start to finish. The progress tracker waits
 * on the provider's check. A message box then reports that there is no update, that the update
 * needs administrator rights, or asks whether to install it. On Yes, the updater downloads the
 * update and launches its installation. Both waits share one cancellation source.
 */
using System.Threading;
using System.Windows;
using ZallaRen.Analytics.AutomaticUpdates;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Utilities;

namespace ZallaRen.WpfClient.Modules.AutomaticUpdates;

/// <summary>
/// The update check that the user asks for: looks for a newer version even where the automatic
/// check would not offer it, and on the user's consent downloads it and starts its installation.
/// </summary>
public sealed class AutomaticUpdateController : IAutomaticUpdateController
{
    private const string Caption = "Check for updates";

    private readonly IUpdateProvider m_updateProvider;
    private readonly IUpdater m_updater;
    private readonly IProgressTrackerController m_progressTracker;
    private readonly IMessageBoxFacade m_messageBox;

    public AutomaticUpdateController(IUpdateProvider updateProvider, IUpdater updater, IProgressTrackerController progressTracker, IMessageBoxFacade messageBox)
    {
        m_updateProvider = updateProvider;
        m_updater = updater;
        m_progressTracker = progressTracker;
        m_messageBox = messageBox;
    }

    public void ForceUpdateCheck()
    {
        var cts = new CancellationTokenSource();
        // A null result means no newer version was found, and the method ends after saying so.
        var update = m_progressTracker.Await(m_updateProvider.DownloadUpdate(true, cts.Token), cts, "Checking for updates");
        if (update == null)
        {
            m_messageBox.ShowDialog("You have the latest version.", Caption, MessageBoxButton.OK, MessageBoxImage.Information);
            return;
        }

        // An update flagged as unlikely to succeed is only reported; it is never downloaded.
        if (!update.IsUpdateLikelyToSucceed)
        {
            m_messageBox.ShowDialog($"Version {update.NewVersion} is available. Installing it needs administrator rights.", Caption, MessageBoxButton.OK, MessageBoxImage.Information);
            return;
        }

        if (m_messageBox.ShowDialog($"Version {update.NewVersion} is available.\n\n{update.Description}\n\nDownload and install it now?", Caption, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
            return;

        // The download's progress callback is ignored. If launching the installer returns false,
        // that is shown as a warning.
        m_progressTracker.Await(m_updater.DownloadAsync(update, _ => { }, cts.Token), cts, "Downloading update");
        if (!m_updater.LaunchInstallation())
            m_messageBox.ShowDialog("The installation could not be started.", Caption, MessageBoxButton.OK, MessageBoxImage.Warning);
    }
}
