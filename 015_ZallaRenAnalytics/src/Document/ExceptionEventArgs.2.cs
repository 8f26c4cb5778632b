using System;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// Provides information about an unhandled exception in a scripting or analysis context.
    /// </summary>
    public class ExceptionEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new <see cref="ExceptionEventArgs"/> instance.
        /// </summary>
        /// <param name="error">The error that occurred.</param>
        public ExceptionEventArgs(Exception error)
        {
            // The error is stored as given; a null argument is not rejected, so handlers may see a
            // null Error.
            Error = error;
        }
        /// <summary>
        /// The error that occurred.
        /// </summary>
        public Exception Error { get; }
    }
}
