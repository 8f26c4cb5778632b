/*
 * Holds the movie settings shared by every job type, checks them and passes rendering to a job
 * created by the derived class. Setting Duration or FrameRate recomputes FrameCount. SetSize and
 * SetSizeWithDip fill the pixel and DIU sizes. Each Render method validates the settings, creates
 * a job, clears WorkingDirectory and then calls the job's matching render method. The
 * parameterless constructor uses an ffmpeg executable next to the running assembly and throws on
 * platforms other than Windows, Linux and macOS.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;

#nullable enable

namespace ZallaRen.MovieMaker;

public abstract class MovieBuilderBase<TJobb, TBitmapFrame> : IMovieBuilder
   where TJobb : MovieJob<TBitmapFrame>
   where TBitmapFrame : class
{
   /// <summary>
   /// Resolved once for each constructed generic type, since a generic class keeps one set of
   /// static fields per combination of type arguments.
   /// </summary>
   private static readonly string DefaultFFmpegPath = InitDefaultFFmpegPath();
   private TimeSpan m_duration;
   /// <summary>
   /// Duration starts at zero, so FrameCount stays 0 until Duration is set.
   /// </summary>
   private int m_frameRate = 24;

   protected MovieBuilderBase()
   {
      if (string.IsNullOrEmpty(DefaultFFmpegPath))
      {
         throw new PlatformNotSupportedException("FFmpeg is not supported on this platform");
      }

      FFmpegPath = DefaultFFmpegPath;
   }

   /// <summary>
   /// No platform check here; an empty path is reported later by GetConfigurationErrors.
   /// </summary>
   protected MovieBuilderBase(string ffmpegPath)
   {
      FFmpegPath = ffmpegPath;
   }


   protected abstract TJobb GetNewJob();

   // Input
   public string WorkingDirectory { get; set; } = string.Empty;

   // Output
   public string OutputFile { get; set; } = string.Empty;

   public double DpiX { get; set; } = 96.0;

   public double DpiY { get; set; } = 96.0;

   public TimeSpan Duration
   {
      get => m_duration;
      set
      {
         m_duration = value;
         // Rounds up so a partial last frame still counts: 1.01 s at 24 fps gives ceil(24.24) = 25
         // frames. Either setter may run first, and the result is the same.
         FrameCount = (int)Math.Ceiling(Duration.TotalSeconds * FrameRate);
      }
   }

   public int FrameRate
   {
      get => m_frameRate;
      set
      {
         m_frameRate = value;
         FrameCount = (int)Math.Ceiling(Duration.TotalSeconds * FrameRate);
      }
   }

   public int WidthInPixel { get; private set; }

   public int HeightInPixel { get; private set; }

   public double WidthInDUI { get; private set; }

   public double HeightInDUI { get; private set; }

   public double PreviewRate { get; set; } = 0.5;

   public double Dpi
   {
      get => DpiX;
      // Sets both axes, but the getter reports only DpiX.
      set { DpiX = DpiY = value; }
   }

   public bool DebugLog { get; set; }

   public CancellationToken CancellationToken { get; set; } = CancellationToken.None;

   public int FrameCount { get; private set; }

   public string FFmpegPath { get; set; }

   public TJobb RenderAvi()
   {
      ThrowIfConfigurationErros();
      var job = GetNewJob();
      // The job is created from the checked settings before WorkingDirectory is cleared, so a
      // second Render call on the same builder fails validation until WorkingDirectory is set
      // again.
      WorkingDirectory = string.Empty;

      job.RenderAvi();

      return job;
   }

   public TJobb RenderGif()
   {
      ThrowIfConfigurationErros();
      var job = GetNewJob();
      WorkingDirectory = string.Empty;

      job.RenderGif();

      return job;
   }

   public TJobb RenderMP4H264()
   {
      ThrowIfConfigurationErros();
      var job = GetNewJob();
      WorkingDirectory = string.Empty;

      job.RenderMP4H264();

      return job;
   }

   public MovieBuilderBase<TJobb, TBitmapFrame> SetSize(double widthInDIU, double heightInDIU)
   {
      WidthInDUI = widthInDIU;
      HeightInDUI = heightInDIU;
      // The DIU values keep their fractions, while the pixel sizes truncate toward zero, e.g. 99.9
      // becomes 99.
      WidthInPixel = (int)widthInDIU;
      HeightInPixel = (int)heightInDIU;
      return this;
   }

#pragma warning disable CA1715
   public MovieBuilderBase<TJobb, TBitmapFrame> SetSizeWithDip(double widthInDIU, double heightInDIU, double dpi)
   {
      var baseDpi = 96.0;
      // Scales by dpi/96 before SetSize, e.g. 100x50 at 144 dpi becomes 150x75; the DIU properties
      // get the scaled values too, and DpiX and DpiY are left unchanged.
      var rate = dpi / baseDpi;
      return SetSize(widthInDIU * rate, heightInDIU * rate);
   }
#pragma warning restore CA1715

   private static string InitDefaultFFmpegPath()
   {
      string dir;

      // Looks for an executable named ffmpeg in the directory of the executing assembly, adding
      // .exe on Windows.
      dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

      dir = Path.Combine(dir, "ffmpeg");

      if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
      {
         return dir + ".exe";
      }

      if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux) || RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
      {
         return dir;
      }

      // An empty result makes the parameterless constructor throw PlatformNotSupportedException.
      return string.Empty;
   }

   public void ThrowIfConfigurationErros()
   {
      // ToList runs the whole iterator, so every problem is reported at once in one exception, one
      // per line.
      var errors = GetConfigurationErrors().ToList();
      if (errors.Count != 0)
      {
         throw new InvalidOperationException(string.Join("\n", errors));
      }
   }

   /// <summary>
   /// Derived builders can override this to add their own checks.
   /// </summary>
   public virtual IEnumerable<string> GetConfigurationErrors()
   {
      // Existence is checked only for a non-empty path, so an empty path produces one message, not
      // two.
      if (string.IsNullOrEmpty(WorkingDirectory))
      {
         yield return "WorkingDirectory is null or empty";
      }
      else if (Directory.Exists(WorkingDirectory) == false)
      {
         yield return "WorkingDirectory does not exist";
      }

      if (Duration == TimeSpan.Zero)
      {
         yield return "Duration is Zero";
      }

      if (FrameRate <= 0)
      {
         yield return "FrameRate is less than or equal to Zero";
      }

      if (WidthInPixel <= 0)
      {
         yield return "WidthInPixel is less than or equal to Zero";
      }

      if (HeightInPixel <= 0)
      {
         yield return "HeightInPixel is less than or equal to Zero";
      }

      if (DpiX <= 0)
      {
         yield return "DpiX is less than or equal to Zero";
      }

      if (DpiY <= 0)
      {
         yield return "DpiY is less than or equal to Zero";
      }

      // This also catches a negative Duration, which passes the exact-zero check above but yields
      // a FrameCount of zero or less.
      if (FrameCount <= 0)
      {
         yield return "FrameCount is less than or equal to Zero";
      }

      if (string.IsNullOrEmpty(FFmpegPath))
      {
         yield return "FFmpegPath is null or empty";
      }
   }
}
