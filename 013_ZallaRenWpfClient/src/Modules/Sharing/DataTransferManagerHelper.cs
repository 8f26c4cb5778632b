/*
 * Wraps the Windows share UI for one window. On Windows 10 or later it gets the
 * DataTransferManager for the window handle. A failure is only logged, so the manager stays null
 * and IsDataTransfersSupported reports false. ShowShareUserInterface opens the share pane for the
 * stored handle.
 */
#nullable enable
using System;
using Windows.ApplicationModel.DataTransfer;
using ZallaRen.Common.Logging;

namespace ZallaRen.WpfClient.Modules.Sharing;

internal sealed class DataTransferManagerHelper
{
    readonly IntPtr m_windowHandle;

    public DataTransferManagerHelper(IntPtr handle, ILogger logger)
    {
        ArgumentNullExceptionEx.ThrowIfNull(handle);

        // Below major version 10 the manager is never requested, which leaves
        // IsDataTransfersSupported false.
        if (Environment.OSVersion.Version.Major >= 10)
        {
            try
            {
                // .NET's Windows Runtime projection gets the manager for this window handle through
                // the manager's interop interface.
                this.m_windowHandle = handle;
                this.DataTransferManager = DataTransferManagerInterop.GetForWindow(this.m_windowHandle);
                logger.LogDebug("DataTransferManager initialized");
            }
            catch (Exception ex)
            {
                logger.LogDebug(ex, "Error initializing the DataTransferManager");
            }
        }
        else
        {
            logger.LogDebug("DataTransferManager not available since not running on Windows 10 or later");
        }
    }

    public bool IsDataTransfersSupported => this.DataTransferManager != null;

    public DataTransferManager? DataTransferManager { get; }

    public void ShowShareUserInterface()
    {
        DataTransferManagerInterop.ShowShareUIForWindow(this.m_windowHandle);
    }
}
