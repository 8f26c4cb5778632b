using System;
using System.Runtime.CompilerServices;

namespace ZallaRen.Common.Logging;

/// <summary>
/// Names the operation that the lines logged until the returned scope is disposed belong to (pushed
/// on the logger's "Context" stack).
/// </summary>
public static class LoggingContext
{
  public static IDisposable Start(ILogger logger, [CallerMemberName] string operation = "")
  {
    return logger.LogicalThreadStacks["Context"].Push(operation);
  }
}
