using Antlr4.Runtime;

using JetBrains.Annotations;

namespace ZallaRen.Common.AntlrHelpers
{
    /// <summary>
    /// Provides information about an error that occurred during parsing a string.
    /// </summary>
    public class ErrorData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorData" /> class.
        /// </summary>
        /// <param name="line">The line number the error was found in.</param>
        /// <param name="column">The character position(s) the error was found in.</param>
        /// <param name="message">The error message.</param>
        /// <param name="startToken">The first token that was at fault.</param>
        /// <param name="stopToken">The last token that was at fault.</param>
        /// <param name="exception">The exception that caused the error.</param>
        public ErrorData(int line, int column, string message, IToken startToken, IToken stopToken, System.Exception exception)
        {
            // The only constructor that sets Exception. The other overloads leave it null.
            Line = line;
            Column = column;
            Message = message;
            StartToken = startToken;
            StopToken = stopToken;
            Exception = exception;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorData" /> class.
        /// </summary>
        /// <param name="line">The line number the error was found in.</param>
        /// <param name="column">The character position(s) the error was found in.</param>
        /// <param name="message">The error message.</param>
        /// <param name="startToken">The first token that was at fault.</param>
        /// <param name="stopToken">The last token that was at fault.</param>
        public ErrorData(int line, int column, string message, IToken startToken, IToken stopToken)
        {
            // Exception is left null. ParseException skips null exceptions when it builds its
            // inner exceptions.
            Line = line;
            Column = column;
            Message = message;
            StartToken = startToken;
            StopToken = stopToken;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorData" /> class.
        /// </summary>
        /// <param name="message">The error message.</param>
        /// <param name="startToken">The first token that was at fault.</param>
        /// <param name="stopToken">The last token that was at fault.</param>
        public ErrorData(string message, [NotNull] IToken startToken, [NotNull] IToken stopToken)
        {
            Line = startToken.Line;
            // Token column index is zero based and inclusive of the first character at the specified Line.
            // https://github.com/antlr/antlr4/blob/bababc4265373d13332cbfde23984b64bf5973c9/runtime/CSharp/src/Token.cs#L290
            Column = startToken.Column;
            // The stop token is stored only; it does not affect Line or Column.
            Message = message;
            StartToken = startToken;
            StopToken = stopToken;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorData" /> class.
        /// </summary>
        /// <param name="message">The error message.</param>
        /// <param name="token">The first token that was at fault.</param>
        public ErrorData(string message, [NotNull] IToken token)
        {
            // A single token stands for both the start and the end of the fault.
            Line = token.Line;
            // Token column index is zero based and inclusive of the first character at the specified Line.
            // https://github.com/antlr/antlr4/blob/bababc4265373d13332cbfde23984b64bf5973c9/runtime/CSharp/src/Token.cs#L290
            Column = token.Column;
            Message = message;
            StartToken = token;
            StopToken = token;
        }

        /// <summary>
        /// Creates an error from an input tuple as produced by the
        /// <see cref="ErrorListener{T}" /> class.
        /// </summary>
        /// <param name="tuple">The input tuple.</param>
        /// <returns>The new error data instance.</returns>
        public static ErrorData Create((int, int, string, IToken, RecognitionException) tuple)
        {
            // The tuple order is line, column, message, offending token, exception, which matches
            // the tuple ErrorListener builds. The offending token is used as both start and stop,
            // and it is null for errors reported with an int symbol.
            return new ErrorData(
                tuple.Item1,
                tuple.Item2,
                tuple.Item3,
                tuple.Item4,
                tuple.Item4,
                tuple.Item5);
        }

        /// <summary>
        /// Gets the line the error was found in.
        /// </summary>
        public int Line { get; }

        /// <summary>
        /// Gets the column the error was found in.
        /// </summary>
        public int Column { get; }

        /// <summary>
        /// Gets the error message.
        /// </summary>
        [NotNull]
        public string Message { get; }

        /// <summary>
        /// Gets an error message that includes the <see cref="Line" /> and <see cref="Column" />.
        /// </summary>
        public string MessageWithLocationInfo => Line + ":" + Column + " " + Message;

        /// <summary>
        /// Gets the first token at fault.
        /// </summary>
        public IToken StartToken { get; }

        /// <summary>
        /// Gets the last token at fault.
        /// </summary>
        public IToken StopToken { get; }

        /// <summary>
        /// Gets the exception found while parsing.
        /// </summary>
        public System.Exception Exception { get; }
    }
}
