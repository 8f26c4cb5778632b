using System;
using System.Windows;
using System.Windows.Interop;
using Windows.ApplicationModel.DataTransfer;
using Windows.Storage.Streams;
using ZallaRen.Common.Logging;

namespace ZallaRen.WpfClient.Modules.Sharing;

/// <summary>
/// Shares data through the Windows share feature of the program's main window: the data handed to
/// <see cref="Share"/> fills the package that Windows asks for when the user picks a target.
/// </summary>
public sealed class ShareData : IShareData
{
    readonly ILogger m_logger;
    DataTransferManagerHelper? m_helper;
    DataToShare? m_dataToShare;

    public ShareData(ILogger logger)
    {
        m_logger = logger;
    }

    public bool CanShareData => GetHelper()?.IsDataTransfersSupported == true;

    public void Share(DataToShare dataToShare)
    {
        ArgumentNullExceptionEx.ThrowIfNull(dataToShare);

        var helper = GetHelper();
        if (helper?.IsDataTransfersSupported != true)
            throw new InvalidOperationException("Sharing is not available.");

        m_dataToShare = dataToShare;
        helper.ShowShareUserInterface();
    }

    /// <summary>
    /// The helper is made for the main window once that window has a handle.
    /// </summary>
    DataTransferManagerHelper? GetHelper()
    {
        if (m_helper != null)
            return m_helper;

        var window = Application.Current?.MainWindow;
        if (window == null)
            return null;

        var handle = new WindowInteropHelper(window).Handle;
        if (handle == IntPtr.Zero)
            return null;

        m_helper = new DataTransferManagerHelper(handle, m_logger);
        if (m_helper.DataTransferManager != null)
            m_helper.DataTransferManager.DataRequested += OnDataRequested;

        return m_helper;
    }

    void OnDataRequested(DataTransferManager sender, DataRequestedEventArgs args)
    {
        var data = m_dataToShare;
        if (data == null)
            return;

        var package = args.Request.Data;
        package.Properties.Title = data.Title;
        if (data.Description != null)
            package.Properties.Description = data.Description;
        if (data.WebLink != null)
            package.SetWebLink(data.WebLink);
        if (data.Html != null)
            package.SetHtmlFormat(HtmlFormatHelper.CreateHtmlFormat(data.Html));
        if (data.Bitmap != null)
            package.SetBitmap(RandomAccessStreamReference.CreateFromFile(data.Bitmap));
    }
}
