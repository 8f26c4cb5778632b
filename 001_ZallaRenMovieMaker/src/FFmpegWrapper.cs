/*
 * Builds an ffmpeg command line from optional encoding settings, runs the executable as a hidden
 * child process, and returns its exit code, captured output streams, argument string, output file
 * size and elapsed time. Make assembles the arguments and hands them to RunFFmpeg, which the
 * version and license queries also use with a single fixed switch. While the process runs, both
 * output streams are drained at the same time. When a callback is given, GetProgress polls the
 * progress file that ffmpeg writes in the working directory and reports each frame number. A
 * cancelable token kills the process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

#nullable enable

namespace ZallaRen.MovieMaker;

internal static class FFmpegWrapper
{
   private const string LogFileName = "FFmpeg_log.txt";

   // https://ffmpeg.org/ffmpeg-all.html
   public static async Task<FFmpegWrapperResult> Make( //
      string ffmpegPath, //
      string workingDirectory, //
      string logFileName, //
      string output, //
      string[] inputs, //
      CancellationToken cancellationToken, //
      int? frameRate = null, //
      string? forceFormat = null, //
      string? videoCodec = null, //
      string? videoBitrate = null, //
      int? qscaleVideo = null, //
      string? filterGraph = null, //
      string? filterComplex = null, //
      bool verbose = false, //
      Action<int>? progress = null) //
   {
      var argumentsBuilder = new StringBuilder();
      // -progress comes first so that ffmpeg writes key=value progress lines to logFileName, the
      // file GetProgress polls, e.g. " -progress log.txt  -framerate 24 -i img%d.png -r 24
      // -codec:v libx264 "a.mp4"" for frameRate 24, one input, codec libx264 and output a.mp4.
      argumentsBuilder.Append(" -progress " + logFileName + " ");

      // -f and -framerate are written before the inputs because ffmpeg applies an option to the
      // next file named, so these describe the input.
      if (!string.IsNullOrEmpty(forceFormat))
      {
         argumentsBuilder.Append(" -f ");
         argumentsBuilder.Append(forceFormat);
      }

      if (frameRate.HasValue)
      {
         argumentsBuilder.Append(" -framerate ");
         argumentsBuilder.Append(frameRate.Value);
      }

      // Inputs are appended unquoted after -i in array order; an empty array adds no -i at all.
      foreach (var input in inputs)
      {
         argumentsBuilder.Append(" -i ");
         argumentsBuilder.Append(input);
      }

      if (!string.IsNullOrEmpty(filterGraph))
      {
         argumentsBuilder.Append(" -vf ");
         argumentsBuilder.Append(filterGraph);
      }

      if (!string.IsNullOrEmpty(filterComplex))
      {
         // The filter graph is wrapped in double quotes so its spaces and semicolons reach ffmpeg
         // as one argument.
         argumentsBuilder.Append(" -filter_complex \"");
         argumentsBuilder.Append(filterComplex);
         argumentsBuilder.Append('"');
      }

      // The same rate is repeated as -r after the inputs, where it applies to the output rather
      // than the input.
      if (frameRate.HasValue)
      {
         argumentsBuilder.Append(" -r ");
         argumentsBuilder.Append(frameRate.Value);
      }

      if (!string.IsNullOrEmpty(videoCodec))
      {
         argumentsBuilder.Append(" -codec:v ");
         argumentsBuilder.Append(videoCodec);
      }

      if (!string.IsNullOrEmpty(videoBitrate))
      {
         argumentsBuilder.Append(" -b:v ");
         argumentsBuilder.Append(videoBitrate);
      }

      // Only null is skipped, so a scale of 0 is still passed on.
      if (qscaleVideo != null)
      {
         argumentsBuilder.Append(" -qscale:v ");
         argumentsBuilder.Append(qscaleVideo.Value);
      }

      if (verbose)
      {
         argumentsBuilder.Append(" -v verbose");
      }

      // The quoted output path goes last, after every output option, as the file those options
      // apply to.
      argumentsBuilder.Append(" \"");
      argumentsBuilder.Append(output);
      argumentsBuilder.Append('"');

      var arguments = argumentsBuilder.ToString();

      return await RunFFmpeg(ffmpegPath, workingDirectory, arguments, progress, logFileName, output, cancellationToken)
         .ConfigureAwait(false);
   }

   public static async Task<string> GetVersion(string ffmpegPath)
   {
      return await GetVersion(ffmpegPath, CancellationToken.None).ConfigureAwait(false);
   }

   public static async Task<string> GetVersion(string ffmpegPath, CancellationToken ct)
   {
      var result = await RunFFmpeg(ffmpegPath, string.Empty, "-version", null, LogFileName, string.Empty, ct)
         .ConfigureAwait(false);

      return result.StandardOutput;
   }

   public static async Task<string> ShowLicense(string ffmpegPath)
   {
      return await ShowLicense(ffmpegPath, CancellationToken.None).ConfigureAwait(false);
   }

   public static async Task<string> ShowLicense(string ffmpegPath, CancellationToken ct)
   {
      var result = await RunFFmpeg(ffmpegPath, string.Empty, "-L", null, LogFileName, string.Empty, ct)
         .ConfigureAwait(false);

      return result.StandardOutput;
   }

   private static async Task<FFmpegWrapperResult> RunFFmpeg( //
      string ffmpegPath, //
      string workingDirectory, //
      string arguments, //
      Action<int>? progressCallBack, //
      string logFileName, //
      string output, //
      CancellationToken cancellationToken) //
   {
      var stopwatch = Stopwatch.StartNew();
      // An empty workingDirectory makes the child start in the current directory.
      var startInfo = new ProcessStartInfo
      {
         UseShellExecute = false,
         RedirectStandardOutput = true,
         RedirectStandardError = true,
         FileName = ffmpegPath,
         WorkingDirectory = workingDirectory,
         Arguments = arguments,
         WindowStyle = ProcessWindowStyle.Hidden,
         CreateNoWindow = true
      };

      var process = Process.Start(startInfo) ?? throw new InvalidOperationException("process is null");

      // A token equal to None can never cancel, so registration is skipped; otherwise cancellation
      // kills a still-running ffmpeg.
      if (CancellationToken.None != cancellationToken)
      {
         cancellationToken.Register(() =>
         {
            if ((process != null) && (process.HasExited == false))
            {
               process.Kill();
            }
         });
      }

      // Both reads start before anything is awaited, so neither pipe can fill up and stall ffmpeg
      // while the other is being read.
      var standardOutput = process.StandardOutput.ReadToEndAsync(cancellationToken);
      var standardError = process.StandardError.ReadToEndAsync(cancellationToken);

      List<Task> tasks;
      if (progressCallBack != null)
      {
         tasks = new List<Task> { standardOutput, standardError, GetProgress(workingDirectory, progressCallBack, process, logFileName) };
      }
      else
      {
         tasks = new List<Task> { standardOutput, standardError };
      }

      // The exit code is read only after the output streams and the progress task are done and
      // the process has exited.
      await Task.WhenAll(tasks).ConfigureAwait(false);
      // The wait uses no token, so it relies on the process ending, by itself or through the kill
      // above.
      await process.WaitForExitAsync().ConfigureAwait(false);

      // Stays -1 when the output cannot be measured, e.g. a missing file or the empty name used by
      // the version and license queries, because any exception is swallowed.
      long fileSize = -1;

      try
      {
         fileSize = new FileInfo(Path.Combine(workingDirectory, output)).Length;
      }
      catch (Exception)
      {
      }

      // Reading Result does not block here because WhenAll has already completed both read tasks.
      return new FFmpegWrapperResult( //
         process.ExitCode, //
         standardOutput.Result, //
         standardError.Result, //
         arguments, //
         output, //
         fileSize, //
         stopwatch.Elapsed);
   }

   private static async Task GetProgress(string workingDirectory, Action<int> progressCallBack, Process process,
      string logFileName)
   {
      // OpenOrCreate with FileShare.ReadWrite lets the reader open the progress file before ffmpeg
      // creates it and keep reading while ffmpeg appends to it. ffmpeg got only the bare name,
      // resolved against the same working directory.
      using (var fs = new FileStream(Path.Combine(workingDirectory, logFileName), FileMode.OpenOrCreate,
                FileAccess.Read, FileShare.ReadWrite))
      using (var streamReader = new StreamReader(fs))
      {
         for (;;)
         {
            var line = await streamReader.ReadLineAsync().ConfigureAwait(false);

            // Null means the reader has caught up with what is written so far; it polls every 500
            // ms until the process has exited.
            if (line == null)
            {
               if (process.HasExited)
               {
                  break;
               }

               await Task.Delay(500).ConfigureAwait(false);
               continue;
            }

            // ffmpeg writes progress=end after the last block, so nothing more will follow.
            if (line == "progress=end")
            {
               break;
            }

            if (line.StartsWith("frame=", StringComparison.OrdinalIgnoreCase) == false)
            {
               continue;
            }

            // For "frame=120", Substring(6) yields "120" and the callback gets 120; a non-numeric
            // value makes int.Parse throw, which faults this task and the WhenAll awaiting it.
            int frame = int.Parse(line.Substring(6));

            progressCallBack.Invoke(frame);
         }
      }
   }
}
