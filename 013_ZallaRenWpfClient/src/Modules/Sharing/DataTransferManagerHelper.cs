#nullable enable
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.ApplicationModel.DataTransfer;
using ZallaRen.Common.Logging;

namespace ZallaRen.WpfClient.Modules.Sharing;

internal sealed class DataTransferManagerHelper
{
    const string DataTransferManagerId = "a5caee9b-8708-49d1-8d36-67d25a8da00c";
    readonly IDataTransferManagerInterOp m_interop;
    readonly IntPtr m_windowHandle;

    /// <summary>
    /// Wraps the Windows Runtime share feature for a Win32 window handle.
    /// </summary>
    public DataTransferManagerHelper(IntPtr handle, ILogger logger)
    {
        ArgumentNullExceptionEx.ThrowIfNull(handle);

        // Below Windows 10 this only logs. DataTransferManager then stays null and
        // IsDataTransfersSupported reports false.
        if (Environment.OSVersion.Version.Major >= 10)
        {
            try
            {
                IActivationFactory activationFactory = WindowsRuntimeMarshal.GetActivationFactory(typeof(DataTransferManager));

                // The activation factory is cast to the interop interface so the manager can be
                // obtained for this window handle.
                this.m_interop = (IDataTransferManagerInterOp)activationFactory;
                this.m_windowHandle = handle;
                Guid guid = new Guid(DataTransferManagerId);
                this.DataTransferManager = this.m_interop.GetForWindow(this.m_windowHandle, ref guid);
                logger.LogDebug("DataTransferManager initialized");
            }
            catch (Exception ex)
            {
                // Any failure is only logged and leaves DataTransferManager null, so construction
                // never throws from here.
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
        this.m_interop.ShowShareUIForWindow(this.m_windowHandle);
    }

    /// <summary>
    /// The interface is InterfaceIsIUnknown, so the method order must match the COM vtable order.
    /// </summary>
    [ComImport]
    [Guid("3A3DCD6C-3EAB-43DC-BCDE-45671CE800C8")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface IDataTransferManagerInterOp
    {
        DataTransferManager GetForWindow([In] IntPtr appWindow, [In] ref Guid riid);
        void ShowShareUIForWindow(IntPtr appWindow);
    }
}
