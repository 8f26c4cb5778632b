/*
 * Holds one error's position, message, token span and optional exception, as recorded by the error
 * listeners. Constructors either take the position directly or read Line and Column from a token,
 * and Create adapts the tuple that an ErrorListener factory receives.
 */
using System;
using Antlr4.Runtime;

namespace ZallaRen.AntlrHelpers;

public class ErrorData
{
    public ErrorData
        (
            int line,
            int column,
            string message,
            IToken startToken,
            IToken stopToken,
            Exception exception
        )
    {
        Line = line;
        Column = column;
        Message = message;
        StartToken = startToken;
        StopToken = stopToken;
        Exception = exception;
    }

    /// <summary>
    /// Leaves Exception null; only the six-argument constructor sets it.
    /// </summary>
    public ErrorData
        (
            int line,
            int column,
            string message,
            IToken startToken,
            IToken stopToken
        )
    {
        Line = line;
        Column = column;
        Message = message;
        StartToken = startToken;
        StopToken = stopToken;
    }

    public ErrorData
        (
            string message,
            IToken startToken,
            IToken stopToken
        )
    {
        // Position comes from the start token, so a null startToken throws here.
        Line = startToken.Line;
        Column = startToken.Column;
        Message = message;
        StartToken = startToken;
        StopToken = stopToken;
    }

    public ErrorData
        (
            string message,
            IToken token
        )
    {
        Line = token.Line;
        Column = token.Column;
        Message = message;
        StartToken = token;
        StopToken = token;
    }

    public static ErrorData Create
        (
            (int line, int column, string message, IToken? offendingSymbol, RecognitionException? e) tuple
        )
    {
        // The null-forgiving operators only silence warnings: when the int-symbol SyntaxError
        // overload passes no token, both token properties end up null.
        return new ErrorData(tuple.line, tuple.column, tuple.message, tuple.offendingSymbol!, tuple.offendingSymbol!, tuple.e!);
    }

    #region Public properties

    public int Line { get; }

    public int Column { get; }

    public string Message { get; }

    public string MessageWithLocationInfo => Line + ":" + Column + " " + Message;

    public IToken StartToken { get; }

    public IToken StopToken { get; }

    public Exception? Exception { get; }

    #endregion
}
