/*
 * Renders a fixed-length animation frame by frame into numbered PNG files in a new timestamped
 * working directory, then runs one or more FFmpeg passes over them to produce AVI, GIF or MP4
 * output. Each Render method hands its FFmpeg passes to Run, which starts RunInner and stores it
 * in Task. RunInner calls the PreRenderFrames hook, renders frames, calls PostRenderFrames, runs
 * FFmpeg and finally moves the output. Frames are rendered in order through the subclass's
 * dispatcher and saved in parallel by an ActionBlock. Progress covers frames in its first half and
 * FFmpeg in the rest.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;

namespace ZallaRen.MovieMaker
{



    /// <summary>
    /// TBitmapFrame is the subclass's bitmap type, passed from RenderFrame to OnNewFrame,
    /// SaveBitmapToDisk and FrameCleanup.
    /// </summary>
    public abstract class MovieJob<TBitmapFrame> : INotifyPropertyChanged where TBitmapFrame : class
    {



        public MovieJob(IMovieBuilder movieMaker, TimeSpan duration)
        {
            Debug.Assert(movieMaker != null);

            m_movieBuilder = movieMaker;
            Duration = duration;
            FrameRate = m_movieBuilder.FrameRate;

            const double previewRate = 0.2;

            FFmpegPath = movieMaker.FFmpegPath;

            // A millisecond timestamp names the folder, so jobs created in different milliseconds
            // get separate folders under the builder's directory.
            WorkingDirectory = Path.Combine(movieMaker.WorkingDirectory, DateTime.Now.ToString("yyyy-MM-dd_HHmmssfff"));

            WidthInDUI = movieMaker.WidthInDUI;
            HeightInDUI = movieMaker.HeightInDUI;
            DpiX = movieMaker.DpiX;
            DpiY = movieMaker.DpiY;
            WidthInPixel = movieMaker.WidthInPixel;
            HeightInPixel = movieMaker.HeightInPixel;
            PreviewRate = previewRate;
            OutputFile = movieMaker.OutputFile;
            CancellationToken = movieMaker.CancellationToken;

            // The cast truncates the milliseconds before the integer multiply and divide. Example:
            // 1500.7 ms at 30 fps gives 1500 * 30 / 1000 = 45 frames.
            FrameCount = (int)Duration.TotalMilliseconds * FrameRate / 1000;
            Progress = 0;
            Directory.CreateDirectory(WorkingDirectory);
            // Creating then emptying means the job starts from an empty folder even when the
            // folder already existed.
            EmptyWorkingDirectory();

            // Kept as a double so the FFmpeg progress callbacks divide without integer truncation.
            m_frameCount_double = FrameCount;

            m_ffmpegResults = new List<FFmpegWrapperResult>();
        }

        private IMovieBuilder m_movieBuilder;
        private const string ImgFileExtension = "png";
        private readonly List<FFmpegWrapperResult> m_ffmpegResults;
        private readonly double m_frameCount_double;
        /// <summary>
        /// Called through InvokeOnDispatcher from RenderFrames, once per frame in index order.
        /// </summary>
        protected abstract Task<TBitmapFrame> RenderFrame(FrameInfo frameInfo);
        protected abstract T InvokeOnDispatcher<T>(Func<T> func);
        protected abstract void InvokeOnDispatcher(Action callback);
        /// <summary>
        /// Runs inside the save block, possibly several calls at once, and receives a bare name
        /// such as "12.png".
        /// </summary>
        protected abstract Task SaveBitmapToDisk(string fileName, TBitmapFrame bitmap);
        protected abstract void OnNewFrame(TBitmapFrame bitmap, FrameInfo frameInfo);

        public Task Task { get; private set; }

        public string FFmpegPath { get; }
        public string WorkingDirectory { get; }
        public string OutputFile { get; set; }

        public TimeSpan Duration { get; }
        public int FrameRate { get; }

        public int WidthInPixel { get; }
        public int HeightInPixel { get; }
        public double Dpi => DpiX;
        public double DpiX { get; }
        public double DpiY { get; }
        public double WidthInDUI { get; }
        public double HeightInDUI { get; }

        public CancellationToken CancellationToken { get; }

        public double PreviewRate { get; }

        public int FrameCount { get; }
        public ReadOnlyCollection<FFmpegWrapperResult> FFmpegResults => m_ffmpegResults.AsReadOnly();
        /// <summary>
        /// Sum of all FFmpeg pass times; zero before any pass has run.
        /// </summary>
        public TimeSpan FFmpegTime => m_ffmpegResults.Select(x => x.Time).Aggregate(TimeSpan.Zero, (a, b) => a + b);
        public TimeSpan FrameTime { get; private set; }
        public TimeSpan TotTime { get; private set; }

        public double Progress { get; private set; }

        public bool DebugLog => m_movieBuilder.DebugLog;

        public string FirstFramePath => Path.Combine(WorkingDirectory, "0.png");
        public string LastFramePath => Path.Combine(WorkingDirectory, (FrameCount - 1).ToString() + ".png");
        /// <summary>
        /// Last() throws when no FFmpeg pass has finished yet.
        /// </summary>
        public string LastFFmpegOutputFile => Path.Combine(WorkingDirectory, m_ffmpegResults.Last().Output);

        /// <summary>
        /// Frames fill Progress up to 0.5; the single FFmpeg pass adds its reported value divided
        /// by FrameCount, times 0.5.
        /// </summary>
        internal void RenderAvi()
        {
            Run(() => FFmpegWrapper.Make(
                ffmpegPath: FFmpegPath, workingDirectory: WorkingDirectory,
                logFileName: "ffmpeg_log.txt", output: "output.avi", inputs: new[] { @"%d.png" },
                cancellationToken: CancellationToken,
                frameRate: FrameRate, videoBitrate: "20M", qscaleVideo: 31,
                verbose: DebugLog,
                progress: x => SetProgress(0.5, (x / m_frameCount_double) * 0.5)
                ));
        }

        /// <summary>
        /// Two passes: a palette generated from the last frame only, at a flat 0.75 progress, then
        /// the GIF encoded from all frames with that palette, adding up to 0.25 more.
        /// </summary>
        internal void RenderGif()
        {
            Run(
                () => FFmpegWrapper.Make(
                    ffmpegPath: FFmpegPath, workingDirectory: WorkingDirectory,
                    logFileName: "ffmpeg_palettegen_log.txt", output: "palette.png", inputs: new[] { ((FrameCount - 1).ToString() + ".png") },
                    cancellationToken: CancellationToken,
                    filterGraph: "palettegen",
                    verbose: DebugLog,
                    progress: x => SetProgress(0.75)
                    ),
                () => FFmpegWrapper.Make(
                    ffmpegPath: FFmpegPath, workingDirectory: WorkingDirectory,
                    logFileName: "ffmpeg_gif_log.txt", output: "output.gif", inputs: new[] { @"%d.png", "palette.png" },
                    cancellationToken: CancellationToken,
                    frameRate: FrameRate, videoBitrate: "20M", qscaleVideo: 31,
                    filterComplex: "[0:v][1:v] paletteuse",
                    verbose: DebugLog,
                    progress: x => SetProgress(0.75, (x / m_frameCount_double) * 0.25)
                    )
                );
        }

        /// <summary>
        /// Same as the AVI path, but the libopenh264 encoder writes output.mp4.
        /// </summary>
        internal void RenderMP4H264()
        {
            Run(() => FFmpegWrapper.Make(
                ffmpegPath: FFmpegPath, workingDirectory: WorkingDirectory,
                logFileName: "ffmpeg_log.txt", output: "output.mp4", inputs: new[] { @"%d.png" },
                cancellationToken: CancellationToken,
                frameRate: FrameRate, videoCodec: "libopenh264", videoBitrate: "20M", qscaleVideo: 31,
                verbose: DebugLog,
                progress: x => SetProgress(0.5, (x / m_frameCount_double) * 0.5)
                ));
        }

        /// <summary>
        /// Removes files and subfolders but keeps the folder itself, so it can run both in the
        /// constructor and at the start of each run.
        /// </summary>
        public void EmptyWorkingDirectory()
        {
            var files = Directory.GetFiles(WorkingDirectory);
            foreach (var file in files)
            {
                File.Delete(file);
            }
            var directories = Directory.GetDirectories(WorkingDirectory);
            foreach (var directory in directories)
            {
                Directory.Delete(directory, recursive: true);
            }
        }

        public bool TryDeleteWorkingDirectory()
        {
            try
            {
                // Non-recursive delete, so it returns false while any file is left.
                Directory.Delete(WorkingDirectory);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public virtual string GetGiagnosticInfo()
        {
            var sb = new StringBuilder();

            sb.AppendLine("TotTime: " + TotTime.ToString());
            sb.AppendLine("FrameTime: " + FrameTime.ToString());
            sb.AppendLine("FFmpegTime: " + FFmpegTime.ToString());

            sb.AppendLine("Duration: " + Duration.ToString());
            sb.AppendLine("FrameCount: " + FrameCount.ToString());
            sb.AppendLine("FrameRate: " + FrameRate.ToString());

            sb.AppendLine("WorkingDirectory: " + WorkingDirectory);

            sb.AppendLine("FFmpegResults.Count: " + FFmpegResults.Count.ToString());
            foreach (var x in FFmpegResults)
            {
                sb.AppendLine("Arguments: " + x.Arguments);
                sb.AppendLine("ExitCode: " + x.ExitCode.ToString());
                sb.AppendLine("StandardOutput: " + x.StandardOutput);
                sb.AppendLine("StandardError: " + x.StandardError);
                sb.AppendLine("Time: " + x.Time.ToString());
                sb.AppendLine("Output: " + x.Output);
                sb.AppendLine("OutputFileSize: " + x.OutputFileSize.ToString());
            }
            return sb.ToString();
        }

        /// <summary>
        /// Must stay in step with the names written by RenderFrames, which use ImgFileExtension.
        /// </summary>
        public List<string> GetFramePaths()
        {
            var framePaths = new List<string>(FrameCount);
            for (int i = 0; i < FrameCount; ++i)
            {
                framePaths.Add(Path.Combine(WorkingDirectory, i.ToString() + ".png"));
            }
            return framePaths;
        }

        private void Run(params Func<Task<FFmpegWrapperResult>>[] runFFmpegFuncs)
        {
            // Nothing waits here; callers observe completion and failure through Task.
            Task = RunInner(runFFmpegFuncs);
        }

        private async Task RunInner(Func<Task<FFmpegWrapperResult>>[] runFFmpegFuncs)
        {
            var totSw = Stopwatch.StartNew();

            try
            {
                // Announces Progress at the start of the run.
                InvokeOnDispatcher(() => OnPropertyChanged("Progress"));
                EmptyWorkingDirectory();

                Exception exception = null;
                Stopwatch frameSw = null;

                // Failures in pre-rendering or frame rendering are held back so that
                // PostRenderFrames can still run first.
                try
                {
                    await InvokeOnDispatcher(PreRenderFrames).ConfigureAwait(continueOnCapturedContext: false);

                    frameSw = Stopwatch.StartNew();
                    await RenderFrames().ConfigureAwait(continueOnCapturedContext: false);
                    FrameTime = frameSw.Elapsed;
                    frameSw = null;
                }
                catch (Exception x)
                {
                    exception = x;
                }
                // PostRenderFrames is skipped once cancellation is requested, even if frames
                // finished.
                if (CancellationToken.IsCancellationRequested == false)
                {
                    await InvokeOnDispatcher(PostRenderFrames).ConfigureAwait(continueOnCapturedContext: false);
                }

                if (exception != null)
                {
                    // Rethrows the held exception with its original stack trace.
                    ExceptionDispatchInfo.Capture(exception).Throw();
                }
                exception = null;

                // Passes run in order; each result is recorded before the cancellation and
                // exit-code checks, so diagnostics include a failing pass and no later pass runs.
                foreach (var runFFmpeg in runFFmpegFuncs)
                {
                    var r = await runFFmpeg().ConfigureAwait(continueOnCapturedContext: false);
                    m_ffmpegResults.Add(r);
                    CancellationToken.ThrowIfCancellationRequested();
                    if (r.ExitCode != 0)
                    {
                        throw new InvalidOperationException("FFmpeg failed with exit code " + r.ExitCode);
                    }
                }

                CancellationToken.ThrowIfCancellationRequested();
                if (string.IsNullOrEmpty(OutputFile) == false)
                {
                    // Moves the last pass's output, such as output.gif, to OutputFile; File.Move
                    // without overwrite fails if that file already exists.
                    File.Move(LastFFmpegOutputFile, OutputFile);
                }

                SetProgress(1);
            }
            finally
            {
                // Set in finally, so TotTime is recorded even when the run fails or is cancelled.
                TotTime = totSw.Elapsed;
            }
        }

        private async Task RenderFrames()
        {
            // Index after which the next preview frame is shown; -1 makes frame 0 the first
            // preview.
            int lastFrameIndex = -1;
            var saveBlock = new ActionBlock<(TBitmapFrame bitmap, int frameIndex)>(
              action: (async data =>
              {
                  // A cancelled save is swallowed so it does not fault the block; cancelling the
                  // block through its token still ends Completion as cancelled.
                  try
                  {
                      var (bitmap, frameIndex) = data;
                      var fileName = frameIndex.ToString() + "." + ImgFileExtension;
                      await SaveBitmapToDisk(fileName, bitmap).ConfigureAwait(continueOnCapturedContext: false);
                      // Cleanup runs only after the bitmap was saved without an exception.
                      FrameCleanup(bitmap);
                  }
                  catch (OperationCanceledException) { }
              }),
              dataflowBlockOptions: new ExecutionDataflowBlockOptions()
              {
                  MaxDegreeOfParallelism = Environment.ProcessorCount,
                  CancellationToken = CancellationToken
              }
              );
            for (int frameIndex = 0; frameIndex < FrameCount; ++frameIndex)
            {
                CancellationToken.ThrowIfCancellationRequested();
                // Awaited before the loop advances, so frames render one at a time in order and
                // the captured frameIndex is read with its current value.
                await InvokeOnDispatcher(async () =>
                {
                    CancellationToken.ThrowIfCancellationRequested();
                    var frameInfo = new FrameInfo(frameIndex, FrameCount, FrameRate, Duration);
                    var bitmap = await RenderFrame(frameInfo).ConfigureAwait(continueOnCapturedContext: true);

                    // Throttles previews to one per PreviewRate of video. Example: 0.2 * 30 fps =
                    // 6, so frames 0, 7, 14 and so on are shown; below 5 fps the step is 0 and
                    // every frame is shown.
                    if (lastFrameIndex < frameIndex)
                    {
                        OnNewFrame(bitmap, frameInfo);
                        OnPropertyChanged("Progress");
                        lastFrameIndex = frameIndex + (int)(PreviewRate * FrameRate);
                    }

                    // Saving is queued to run in parallel while the loop renders the next frame.
                    saveBlock.Post((bitmap, frameIndex));

                }).ConfigureAwait(continueOnCapturedContext: false);

                // Frames map onto 0 to 0.5, e.g. frame 59 of 60 gives 59 / 120. The value is set
                // without a notification; listeners hear of it only at preview frames.
                Progress = frameIndex / (FrameCount * 2.0);
            }
            // Complete stops new input; awaiting Completion waits for every queued save and
            // rethrows a block fault or cancellation.
            saveBlock.Complete();
            await saveBlock.Completion.ConfigureAwait(continueOnCapturedContext: false);
        }

        protected virtual Task PreRenderFrames()
        {
            return Task.CompletedTask;
        }

        protected virtual Task PostRenderFrames()
        {
            return Task.CompletedTask;
        }

        protected virtual void FrameCleanup(TBitmapFrame bitmap)
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnProgressChange() { }
        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }


        /// <summary>
        /// Adds a base offset for the stage, e.g. 0.5 plus the pass's share.
        /// </summary>
        private void SetProgress(double add, double progress)
        {
            SetProgress(add + progress);
        }
        private void SetProgress(double progress)
        {
            Progress = progress;
            // PropertyChanged is raised through the dispatcher, because this can run on FFmpeg
            // callback threads.
            InvokeOnDispatcher(() => OnPropertyChanged("Progress"));
        }

    }
}
