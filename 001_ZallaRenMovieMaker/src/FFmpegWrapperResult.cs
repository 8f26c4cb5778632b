/*
 * Read-only record of one ffmpeg run built by RunFFmpeg: exit code, captured standard output and
 * error, argument string, output path, output size in bytes (-1 when unreadable) and elapsed time.
 */
using System;

#nullable enable

namespace ZallaRen.MovieMaker;

public sealed class FFmpegWrapperResult
{
   public FFmpegWrapperResult(int exitCode, string standardOutput, string standardError, string arguments,
      string output, long outputFileSize, TimeSpan time)
   {
      ExitCode = exitCode;
      StandardOutput = standardOutput;
      StandardError = standardError;
      Arguments = arguments;
      Time = time;
      Output = output;
      OutputFileSize = outputFileSize;
   }

   public int ExitCode { get; }

   public string StandardOutput { get; }

   public string StandardError { get; }

   public string Arguments { get; }

   public TimeSpan Time { get; }

   public string Output { get; }

   public long OutputFileSize { get; }
}
