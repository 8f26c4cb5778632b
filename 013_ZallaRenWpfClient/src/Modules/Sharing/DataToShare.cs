/*
 * Holds content to share: a required title, an optional description, a link, HTML and an image
 * file. InitFromViewModel renders the presentation at the given size and draws the resulting
 * element into a 96-DPI bitmap. The bitmap is written as a PNG to a temporary path, and that path
 * is opened as a Windows Runtime storage file and stored in Bitmap.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;
using Windows.Storage;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.ChartRendering;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.Sharing;

public sealed class DataToShare
{
    public DataToShare(string title, string? description = null)
    {
        ArgumentExceptionEx.ThrowIfNullOrEmpty(title);

        Title = title;
        Description = description;
    }

    public async Task InitFromViewModel(IPresentationViewModel presentationViewModel, Size size, ITemporaryFileManager temporaryFileManager, ImageGenerator imageGenerator)
    {
        var renderView = imageGenerator.Render(presentationViewModel, size);
        // A null result and a result without a view both end here, before any file is written.
        if (renderView?.View == null)
            throw new InvalidOperationException("Failed to render image to export. This is likely caused by recursive Measure in some chart element.");

        var drawing = renderView.View;

        await InitFromVisual(drawing!, temporaryFileManager).ConfigureAwait(false);
    }

    async Task InitFromVisual(FrameworkElement drawing, ITemporaryFileManager temporaryFileManager)
    {
        // The pixel size comes from the element's laid-out size, truncated. For example, 800.7 by
        // 600.2 gives 800 by 600 pixels, and at 96 DPI that is one pixel per device-independent
        // unit.
        var bitmap = new RenderTargetBitmap((int)drawing.ActualWidth, (int)drawing.ActualHeight, 96, 96, System.Windows.Media.PixelFormats.Default);
        bitmap.Render(drawing);

        string fileName = temporaryFileManager.GenerateTemporaryFilePath(".png");

        using (FileStream fileStream = new FileStream(fileName, FileMode.OpenOrCreate))
        {
            PngBitmapEncoder encoder = new PngBitmapEncoder();

            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            encoder.Save(fileStream);
            fileStream.Close();
        }

        // The PNG is fully written and the stream closed before the path is opened as a storage
        // file.
        StorageFile file = await StorageFile.GetFileFromPathAsync(fileName);

        Bitmap = file;
    }

    public Uri? WebLink { get; set; }

    public string? Html { get; set; }

    public StorageFile? Bitmap { get; set; }

    public string Title { get; }

    public string? Description { get; }
}
