using System.Collections.Generic;

namespace ZallaRen;

/// <summary>
///     Invoke a new process instance for a single instance application.
///     If the application is single instance an existing process will receive the command line arguments for processing.
/// </summary>
public interface ISingleInstanceApplication
{
    /// <summary>
    ///     Activate application with command line arguments.
    ///     Intended for Windows Explorer integration and macro start.
    /// </summary>
    /// <param name="args">Command line arguments.</param>
    void Activate(IReadOnlyList<string> args);
}
