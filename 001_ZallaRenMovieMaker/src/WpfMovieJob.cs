using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace ZallaRen.MovieMaker
{
    /// <summary>
    /// Renders a framework element frame by frame into frozen RenderTargetBitmaps; layout,
    /// animation seeking and snapshots must run on the element's dispatcher thread.
    /// </summary>
    public sealed class WpfMovieJob : MovieJob<RenderTargetBitmap>
    {
        private readonly AnimationController m_controller;

        public WpfMovieJob(WpfMovieBuilder builder)
            : base(builder, builder.Duration)
        {
            FrameworkElement = builder.FrameworkElement;
            OnNewFrameCallback = builder.OnNewFrameCallback;
            m_controller = new AnimationController();
        }

        /// <summary>
        /// Inherits, so every descendant of the element reads the current frame's info without
        /// being set individually; the default is FrameInfo.Empty outside a recording.
        /// </summary>
        public static readonly DependencyProperty FrameInfoProperty = 
            DependencyProperty.RegisterAttached(
                "FrameInfo", 
                typeof(FrameInfo), 
                typeof(WpfMovieJob),
                new FrameworkPropertyMetadata(FrameInfo.Empty, FrameworkPropertyMetadataOptions.Inherits));

        public static FrameInfo GetFrameInfo(UIElement element)
        {
            return (FrameInfo)element.GetValue(FrameInfoProperty);
        }

        public static void SetFrameInfo(UIElement element, FrameInfo value)
        {
            element.SetValue(FrameInfoProperty, value);
        }

        public FrameworkElement FrameworkElement { get; }

        public Action<RenderTargetBitmap, FrameInfo> OnNewFrameCallback { get; }

        protected override async Task PreRenderFrames()
        {
            // Initialize the size of the render target based on our desired pixel size and
            // read the desired resolution (always 96 on XAML)
            // 変換後サイズ ＝ 変換前サイズ × 96 ÷ XAMLレンダリング dpi

            Size size = new Size(
                this.WidthInDUI * (96.0 / this.DpiX),
                this.HeightInDUI * (96.0 / this.DpiY));

            // Reset the layout to the desired size of the element
            FrameworkElement.Width = size.Width;
            // Explicit Width and Height pin the element to the target size; without them, Measure
            // and Arrange alone could be overridden by the next layout pass.
            FrameworkElement.Height = size.Height;
            FrameworkElement.InvalidateVisual();
            FrameworkElement.Measure(size);
            // Arrange at the origin puts the element at the top left of the bitmap, which
            // RenderTargetBitmap renders relative to.
            FrameworkElement.Arrange(new Rect(size));

            // Trigger a layout pass, wait until XAML has done updating
            // so that the layout and size are correct for the next frame
            await FrameworkElement.Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(delegate { }));

            // Take over animation control
            m_controller.SetTarget(FrameworkElement);

            // Reset animation
            m_controller.Seek(TimeSpan.Zero);
        }

        /// <summary>
        /// Order matters: set the frame info, seek, flush pending Render-priority work, then
        /// snapshot; snapshotting before the flush can capture the previous frame.
        /// </summary>
        protected override Task<RenderTargetBitmap> RenderFrame(FrameInfo frameInfo)
        {
            // Set attached property
            SetFrameInfo(FrameworkElement, frameInfo);

            // Move all animations to the proper frame time
            m_controller.Seek(frameInfo.Time);

            // Wait until XAML has done updating this visual,
            // since the next step takes a "snapshot" of it.
            FrameworkElement.Dispatcher.Invoke(new Action(delegate { }), DispatcherPriority.Render);

            // Create the render target with the right pixel size and dpi, as a default alpha-channel enabled format
            var bitmap = new RenderTargetBitmap(WidthInPixel, HeightInPixel, DpiX, DpiY, PixelFormats.Default);
            // WidthInPixel and DpiX together fix the bitmap size; at 192 dpi, 1920 pixels cover
            // 960 device-independent units, matching the size set in PreRenderFrames.
            bitmap.Render(FrameworkElement);
            // Freezing makes the bitmap usable from threads other than the dispatcher, such as the
            // disk writer and the callback.
            bitmap.Freeze();

            return Task.FromResult(bitmap);
        }

        /// <summary>
        /// Releasing the target hands animation control back after the last frame.
        /// </summary>
        protected override Task PostRenderFrames()
        {
            // Release animation control
            m_controller.SetTarget(null);
            return Task.CompletedTask;
        }

        protected override async Task SaveBitmapToDisk(string fileName, RenderTargetBitmap bitmap)
        {
            PngBitmapEncoder png = new PngBitmapEncoder();
            png.Frames.Add(BitmapFrame.Create(bitmap));
            // File.Create overwrites an existing file of the same name in the working directory.
            using (var fs = File.Create(Path.Combine(this.WorkingDirectory, fileName)))
            {
                png.Save(fs);
                // The flush after Save observes the cancellation token; the synchronous PNG
                // encoding before it does not.
                await fs.FlushAsync(this.CancellationToken).ConfigureAwait(false);
            }
        }

        protected override void OnNewFrame(RenderTargetBitmap bitmap, FrameInfo frameInfo)
        {
            // The callback is optional; without one, frames only reach disk through
            // SaveBitmapToDisk.
            if (OnNewFrameCallback == null) return;
            OnNewFrameCallback.Invoke(bitmap, frameInfo);
        }

        protected override T InvokeOnDispatcher<T>(Func<T> func)
        {
            if (FrameworkElement == null) throw new InvalidOperationException("FrameworkElement is null");
            // Calling Dispatcher.Invoke from its own thread would not deadlock, but running
            // directly skips queueing behind Background-priority work.
            if (FrameworkElement.Dispatcher.CheckAccess()) // dispatcher thread handling the job?
            {// yes, execute immediately
                return func();
            }

            // invoke and wait
            return FrameworkElement.Dispatcher.Invoke(
                func,
                DispatcherPriority.Background,
                this.CancellationToken);
        }

        protected override void InvokeOnDispatcher(Action callback)
        {
            if (FrameworkElement == null) throw new InvalidOperationException("FrameworkElement is null");
            if (FrameworkElement.Dispatcher.CheckAccess()) // dispatcher thread handling the job?
            {// yes, execute immediately
                callback();
                return;
            }

            // invoke and wait
            FrameworkElement.Dispatcher.Invoke(
                callback,
                DispatcherPriority.Background,
                this.CancellationToken);
        }
    }
}
