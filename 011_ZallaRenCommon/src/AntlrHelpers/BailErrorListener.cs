using System.Collections.Generic;
using System.IO;

using Antlr4.Runtime;

using JetBrains.Annotations;

namespace ZallaRen.Common.AntlrHelpers
{
    /// <summary>
    /// An error listener which throws a <see cref="BailException" /> if it encounters any errors.
    /// </summary>
    /// <typeparam name="T">The type of <see cref="ErrorData" /> to use when reporting errors.</typeparam>
    public sealed class BailErrorListener<T> : IErrorListener<T> where T : ErrorData
    {
        /// <summary>
        /// The wrapped listener stores every error, so Errors still contains the error that caused
        /// the bail-out.
        /// </summary>
        private readonly ErrorListener<T> m_errorListener;

        /// <summary>
        /// Initializes a new instance of <see cref="BailErrorListener{T}" />.
        /// </summary>
        /// <param name="errorListener">The error listener to use to store errors while bailing out.</param>
        public BailErrorListener(ErrorListener<T> errorListener)
        {
            m_errorListener = errorListener;
        }

        /// <inheritdoc />
        public void ReportError(T errorData)
        {
            // Records the error before throwing, so it is kept even though the exception aborts
            // the parse.
            m_errorListener.ReportError(errorData);
            // The first error always ends the parse. The exception carries only the message; the
            // full data stays in Errors.
            throw new BailException(errorData.Message);
        }

        /// <inheritdoc />
        public IReadOnlyCollection<T> Errors => m_errorListener.Errors;

        /// <inheritdoc />
        public void SyntaxError(TextWriter output, IRecognizer recognizer, IToken offendingSymbol, int line, int charPositionInLine, string msg, RecognitionException e)
        {
            // Stored through the wrapped listener first, which applies its factory, and then the
            // parse is aborted.
            m_errorListener.SyntaxError(output, recognizer, offendingSymbol, line, charPositionInLine, msg, e);
            throw new BailException(msg);
        }

        /// <inheritdoc />
        public void SyntaxError([NotNull] TextWriter output, [NotNull] IRecognizer recognizer, int offendingSymbol, int line, int charPositionInLine, [NotNull] string msg, RecognitionException e)
        {
            // This is the int-symbol overload, so the stored error has no offending token.
            m_errorListener.SyntaxError(output, recognizer, offendingSymbol, line, charPositionInLine, msg, e);
            throw new BailException(msg);
        }
    }
}
