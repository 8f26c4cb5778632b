using System.Collections.Generic;
using System.IO;

using Antlr4.Runtime;

using JetBrains.Annotations;

namespace ZallaRen.Common.AntlrHelpers
{
    /// <summary>
    /// An error listener which stores errors in a thread-safe collection.
    /// </summary>
    /// <typeparam name="T">The type of <see cref="ErrorData" /> to use when reporting errors.</typeparam>
    public sealed class ErrorListener<T> : IErrorListener<T> where T : ErrorData
    {
        /// <summary>
        /// Every write to the list happens under a lock on the list itself.
        /// </summary>
        [NotNull]
        [ItemNotNull]
        private readonly List<T> m_errors = new List<T>();

        /// <summary>
        /// Maps the raw syntax-error tuple to T. ErrorData.Create fits this signature when T is
        /// ErrorData.
        /// </summary>
        [NotNull]
        private readonly System.Func<(int, int, string, IToken, RecognitionException), T> m_factory;

        /// <summary>
        /// Initializes a new instance of <see cref="ErrorListener{T}" />.
        /// </summary>
        /// <param name="factory">
        /// A factory function that converts a tuple of line, column, message, offending token and exception
        /// into a <see cref="ErrorData" />-derived type.
        /// </param>
        public ErrorListener([NotNull] System.Func<(int, int, string, IToken, RecognitionException), T> factory)
        {
            m_factory = factory;
        }

        /// <inheritdoc />
        public void SyntaxError(TextWriter output, IRecognizer recognizer, IToken offendingSymbol, int line, int charPositionInLine, string msg, RecognitionException e)
        {
            // The lock serialises adds when errors are reported from several threads.
            lock (m_errors)
            {
                m_errors.Add(m_factory((line, charPositionInLine, msg, offendingSymbol, e)));
            }
        }

        /// <inheritdoc />
        public void SyntaxError(TextWriter output, IRecognizer recognizer, int offendingSymbol, int line, int charPositionInLine, string msg, RecognitionException e)
        {
            lock (m_errors)
            {
                // The int-symbol overload has no token, so the factory receives a null token and
                // must accept it.
                m_errors.Add(m_factory((line, charPositionInLine, msg, null, e)));
            }
        }

        /// <inheritdoc />
        public void ReportError(T errorData)
        {
            lock (m_errors)
            {
                // Stored as given, without the factory. Duplicates are kept, in the order they
                // were reported.
                m_errors.Add(errorData);
            }
        }

        /// <summary>
        /// Gets a read-only collection of the reported errors so far.
        /// </summary>
        /// <remarks>
        /// The collection is thread-safe.
        /// </remarks>
        public IReadOnlyCollection<T> Errors => m_errors;
    }
}
