using System.Collections.Generic;

using Antlr4.Runtime;

namespace ZallaRen.Common.AntlrHelpers
{
    /// <summary>
    /// An interface specifying an error listener with additional support for reporting and providing information about
    /// errors added by providing a <see cref="ErrorData" />-derived class to the use of ANTLR parsers.
    /// </summary>
    /// <typeparam name="T">The type of <see cref="ErrorData" /> to use when reporting errors.</typeparam>
    public interface IErrorListener<T> : IAntlrErrorListener<IToken>, IAntlrErrorListener<int> where T : ErrorData
    {
        /// <summary>
        /// Reports an error.
        /// </summary>
        /// <param name="errorData">The error information to report.</param>
        void ReportError(T errorData);

        /// <summary>
        /// Gets a read-only collection of the reported errors so far.
        /// </summary>
        /// <remarks>The collection is thread-safe.</remarks>
        IReadOnlyCollection<T> Errors { get; }
    }
}
