using System;
using System.Threading;

namespace ZallaRen.MovieMaker
{
    public interface IMovieBuilder
    {
        /// <summary>
        /// Folder path to FFmpeg. Optional if already present in Environment Path.
        /// </summary>
        string FFmpegPath { get; set; }

        /// <summary>
        /// Folder path for the new working directory. Optional if already empty.
        /// </summary>
        string WorkingDirectory { get; set; }

        /// <summary>Gets the target movie width in pixel.</summary>
        int WidthInPixel { get; }

        /// <summary>Gets the target movie height in pixel.</summary>
        int HeightInPixel { get; }

        /// <summary>Gets the target movie width in DUI.</summary>
        double WidthInDUI { get; }

        /// <summary>Gets the target movie height in DUI.</summary>
        double HeightInDUI { get; }

        /// <summary>
        /// Gets or sets the X DPI.
        /// <para>- UWP is always 96 dpi.</para>
        /// <para>- WPF Element dpi is change with control.RenderTransform property.</para>
        /// </summary>
        double DpiX { get; set; }

        /// <summary>
        /// Gets or sets the Y DPI.
        /// <para>- UWP is always 96 dpi.</para>
        /// <para>- WPF Element dpi is change with control.RenderTransform property.</para>
        /// </summary>
        double DpiY { get; set; }

        /// <summary>Gets or sets the total duration of the range.</summary>
        TimeSpan Duration { get; set; }

        /// <summary>Gets the number of frame count.</summary>
        int FrameCount { get; }

        /// <summary>Frame per second.</summary>
        int FrameRate { get; set; }

        /// <summary>Output file location.</summary>
        string OutputFile { get; set; }

        /// <summary>
        /// Specifies the percentage of the screen which should be refreshed during playback e.g. 1.0 (100%) or 0.5 (50%)
        /// Lower values may improve playback performance but with in trade for video quality.
        /// </summary>
        double PreviewRate { get; set; }

        /// <summary>Echo ffmpeg's console output to wpf output console.</summary>
        bool DebugLog { get; }

        /// <summary>
        /// Observed while flushing saved frames and while waiting on dispatcher invocations from
        /// other threads.
        /// </summary>
        CancellationToken CancellationToken { get; set; }
    }

}
