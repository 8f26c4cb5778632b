/*
 * Runs the movie maker's job pipeline against ffmpeg using PNG frames read from disk.
 * FileFrameBuilder hands each new job its source folder. FileFrameJob loads frame n from n.png,
 * runs dispatcher calls inline and writes saved frames to the working directory. MakeSourceFrames
 * fills that folder with ffmpeg's testsrc pattern before rendering. One test renders an AVI and
 * then a GIF from the same builder; the other checks that rendering with missing settings throws
 * one exception listing every problem.
 */
using System.Diagnostics;
using ZallaRen.MovieMaker;
using Xunit;

namespace Belnetor.Tests.MovieMaker;

public class MovieJobTests
{
    // Frames come from PNG files made beforehand by ffmpeg's test source, since the client's own
    // frames are WPF RenderTargetBitmaps.
    private sealed class FileFrameJob : MovieJob<byte[]>
    {
        private readonly string m_source;

        public FileFrameJob(FileFrameBuilder builder) : base(builder, builder.Duration) => m_source = builder.Source;

        /// <summary>
        /// Frame index n maps to n.png, so indexes must start at 0 to match the files
        /// MakeSourceFrames writes.
        /// </summary>
        protected override Task<byte[]> RenderFrame(FrameInfo frameInfo) =>
            File.ReadAllBytesAsync(Path.Combine(m_source, frameInfo.Index + ".png"));

        /// <summary>
        /// Both dispatcher overloads call straight through on the current thread, so the job needs
        /// no WPF dispatcher.
        /// </summary>
        protected override T InvokeOnDispatcher<T>(Func<T> func) => func();

        protected override void InvokeOnDispatcher(Action callback) => callback();

        protected override Task SaveBitmapToDisk(string fileName, byte[] bitmap) =>
            File.WriteAllBytesAsync(Path.Combine(WorkingDirectory, fileName), bitmap);

        protected override void OnNewFrame(byte[] bitmap, FrameInfo frameInfo) { }
    }

    private sealed class FileFrameBuilder : MovieBuilderBase<FileFrameJob, byte[]>
    {
        public FileFrameBuilder(string source) : base("ffmpeg") => Source = source;

        public string Source { get; }

        protected override FileFrameJob GetNewJob() => new FileFrameJob(this);
    }

    private static string MakeSourceFrames(string dir, int count)
    {
        var source = Directory.CreateDirectory(Path.Combine(dir, "source")).FullName;
        // With start_number 0, ffmpeg names the files 0.png to count-1.png, so 10 frames give
        // 0.png to 9.png. The 64x48 size matches SetSize in the test.
        using var process = Process.Start(new ProcessStartInfo("ffmpeg",
            $"-v error -f lavfi -i testsrc=size=64x48:rate=10 -frames:v {count} -start_number 0 %d.png")
        { WorkingDirectory = source })!;
        // The frames must all exist before a job reads them, so the test waits for ffmpeg to exit.
        process.WaitForExit();
        return source;
    }

    [Fact]
    public async Task AviAndGifAreEncodedFromTheRenderedFramesAndMovedToTheOutputFile()
    {
        var dir = Directory.CreateTempSubdirectory("movie").FullName;
        var builder = new FileFrameBuilder(MakeSourceFrames(dir, 10))
        {
            Duration = TimeSpan.FromSeconds(1), FrameRate = 10, OutputFile = Path.Combine(dir, "chart.avi")
        };
        builder.SetSize(64, 48);

        // The builder is reused for both renders; the GIF run sets WorkingDirectory again and gets
        // its own OutputFile.
        builder.WorkingDirectory = dir;
        var avi = builder.RenderAvi();
        await avi.Task;

        builder.WorkingDirectory = dir;
        builder.OutputFile = Path.Combine(dir, "chart.gif");
        var gif = builder.RenderGif();
        await gif.Task;

        // One second at 10 frames per second gives the 10 frames counted, and a finished job
        // reports Progress 1.0.
        Assert.Equal(10, avi.FrameCount);
        Assert.Equal(1.0, avi.Progress);
        // Checks file signatures: an AVI starts with RIFF and a GIF with GIF89a. The GIF job
        // records two ffmpeg results.
        Assert.Equal("RIFF", File.ReadAllText(Path.Combine(dir, "chart.avi"))[..4]);
        Assert.Equal(2, gif.FFmpegResults.Count);
        Assert.Equal("GIF89a", File.ReadAllText(Path.Combine(dir, "chart.gif"))[..6]);
        Directory.Delete(dir, true);
    }

    [Fact]
    public void RenderingWithoutWorkingDirectoryOrSizeListsEveryErrorAndMakesNoJob()
    {
        var builder = new FileFrameBuilder("unused") { Duration = TimeSpan.FromSeconds(1) };

        // With no working directory and no size set, RenderAvi throws instead of returning a job.
        var error = Assert.Throws<InvalidOperationException>(() => builder.RenderAvi());

        // The message lists each failing setting on its own line, in the order working directory,
        // width, height.
        Assert.Equal(
            "WorkingDirectory is null or empty\nWidthInPixel is less than or equal to Zero\nHeightInPixel is less than or equal to Zero",
            error.Message);
    }
}
