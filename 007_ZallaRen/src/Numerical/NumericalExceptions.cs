using System;

namespace ZallaRen.Numerical
{
    /// <summary>
    /// A matrix that cannot be inverted or solved with. It is an <see cref="InvalidOperationException"/>,
    /// so callers that catch that keep doing so.
    /// </summary>
    public class SingularException : InvalidOperationException
    {
        public SingularException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// An iteration that does not reach its tolerance within its budget.
    /// </summary>
    public class DoesNotConvergeException : InvalidOperationException
    {
        public DoesNotConvergeException(string message)
            : base(message)
        {
        }
    }
}
