using System.Collections.ObjectModel;

namespace ZallaRen.Common.Extensions;

/// <summary>
/// Contains extension methods for <see cref="AggregateException"/>.
/// </summary>
public static class AggregateExceptionExtensions
{
    /// <summary>
    /// Unwraps an <see cref="AggregateException"/> to its inner exception if it only
    /// has a single inner exception.
    /// </summary>
    /// <param name="exception">Exception to unwrap.</param>
    /// <returns>The inner exception if there is only one, otherwise the original exception.</returns>
    public static Exception UnwrapIfSingle(this AggregateException exception)
    {
        // Flatten merges nested aggregates into one list, so a single exception wrapped at any
        // depth is returned. With zero or several inner exceptions the original aggregate is
        // returned.
        ReadOnlyCollection<Exception> innerExceptions = exception.Flatten().InnerExceptions;
        return innerExceptions.Count == 1
            ? innerExceptions[0]
            : exception;
    }

    /// <summary>
    /// Unwraps an <see cref="AggregateException"/> to its inner exception if it only
    /// has a single inner exception.
    /// </summary>
    /// <param name="exception">Exception to unwrap.</param>
    /// <returns>The inner exception if there is only one, otherwise the original exception.</returns>
    public static Exception UnwrapIfSingle(this Exception exception)
    {
        // A non-aggregate exception is returned as it is, even when it has an InnerException.
        if (exception is AggregateException aggregateException)
        {
            ReadOnlyCollection<Exception> innerExceptions = aggregateException.Flatten().InnerExceptions;
            return innerExceptions.Count == 1
                ? innerExceptions[0]
                : exception;
        }

        return exception;
    }

    /// <summary>
    /// Determines if this exception is an <see cref="OperationCanceledException"/>, or if it's an
    /// aggregate exception, if all inner exceptions are <see cref="OperationCanceledException"/>s.
    /// </summary>
    /// <param name="exception">Exception to check.</param>
    /// <returns>True if the exception is a result of cancellation, otherwise false.</returns>
    public static bool IsOperationCanceled(this AggregateException exception)
    {
        // All is true for an empty list, so an aggregate with no inner exceptions counts as
        // canceled.
        ReadOnlyCollection<Exception> innerExceptions = exception.Flatten().InnerExceptions;

        return innerExceptions.All(x => x is OperationCanceledException);
    }

    /// <summary>
    /// Determines if this exception is an <see cref="OperationCanceledException"/>, or if it's an
    /// aggregate exception, if all inner exceptions are <see cref="OperationCanceledException"/>s
    /// that were triggered by the specified cancellation token.
    /// </summary>
    /// <param name="exception">Exception to check.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>True if the exception is a result of cancellation, otherwise false.</returns>
    public static bool IsOperationCanceled(this AggregateException exception, CancellationToken cancellationToken)
    {
        ReadOnlyCollection<Exception> innerExceptions = exception.Flatten().InnerExceptions;

        // Every inner exception must be an OperationCanceledException carrying this exact token.
        // One tied to another token, or any other exception type, gives false. An empty list also
        // gives true here.
        return innerExceptions.All(x => x is OperationCanceledException ex &&
            ex.CancellationToken == cancellationToken);
    }

    /// <summary>
    /// Determines if this exception is an <see cref="OperationCanceledException"/>, or if it's an
    /// aggregate exception, if all inner exceptions are <see cref="OperationCanceledException"/>s.
    /// </summary>
    /// <param name="exception">Exception to check.</param>
    /// <returns>True if the exception is a result of cancellation, otherwise false.</returns>
    public static bool IsOperationCanceled(this Exception exception)
    {
        // The type test also matches subclasses such as TaskCanceledException.
        if (exception is OperationCanceledException)
            return true;

        if (exception is AggregateException aggregateException)
            return IsOperationCanceled(aggregateException);

        return false;
    }

    /// <summary>
    /// Traverses the exception tree and returns all exceptions.
    /// </summary>
    /// <param name="exception">Exception instance.</param>
    /// <returns>Enumerable of every exception in the tree.</returns>
    public static IEnumerable<Exception> Traverse(this Exception exception)
    {
        // Aggregates themselves are never yielded, only their descendants. Each other exception is
        // yielded after its InnerException chain, so the deepest comes first. Example: if A wraps
        // B, the order is B, then A.
        if (exception is AggregateException aggregateException)
        {
            foreach (Exception innerException in aggregateException.InnerExceptions)
            {
                foreach (Exception ex in innerException.Traverse())
                    yield return ex;
            }
        }
        else
        {
            if (exception.InnerException != null)
            {
                foreach (Exception ex in exception.InnerException.Traverse())
                    yield return ex;
            }

            yield return exception;
        }
    }
}
