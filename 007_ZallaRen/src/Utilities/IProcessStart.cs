using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.Utilities
{
  /// <summary>
  /// Abstraction of process launch calls.
  /// </summary>
  public interface IProcessStart
  {
    /// <summary>
    /// Starts a process with the given path.
    /// </summary>
    /// <param name="path">The path to the program to be launched.</param>
    void Start(string path);

    /// <summary>
    /// Starts a process with the given path and arguments.
    /// </summary>
    /// <param name="path">The path to the program to be launched.</param>
    /// <param name="arguments">The arguments to the launched program.</param>
    void Start(string path, string arguments);

    /// <summary>
    /// Starts a process with the specified parameters.
    /// </summary>
    /// <param name="processStartInfo">Contains the launch parameters.</param>
    void Start(ProcessStartInfo processStartInfo);

    /// <summary>
    /// Starts the specified process
    /// </summary>
    /// <param name="processStartInfo">The start context</param>
    /// <param name="cancellationToken">The termination token</param>
    /// <returns>The process instance</returns>
    Task<Process> StartAsync(ProcessStartInfo processStartInfo, CancellationToken cancellationToken);

    /// <summary>
    /// Starts the specified process
    /// </summary>
    /// <param name="processStartInfo">The start context</param>
    /// <param name="processStartCallback">A callback to be executed after the process has been successfully launched, but before it's state is evaluated.</param>
    /// <param name="cancellationToken">The termination token</param>
    /// <returns>The process instance</returns>
    Task<Process> StartAsync(ProcessStartInfo processStartInfo, Action<Process> processStartCallback, CancellationToken cancellationToken);

    /// <summary>
    /// Starts the specified process and checks if that process was started by us.
    /// </summary>
    /// <param name="processStartInfo">The start context</param>
    /// <param name="cancellationToken">The termination token</param>
    /// <returns>The process instance or null if an existing process configured to use a single instance per machine was already running</returns>
    Task<Process> StartAsyncAndReturnIfNew(ProcessStartInfo processStartInfo, CancellationToken cancellationToken);
  }
}
