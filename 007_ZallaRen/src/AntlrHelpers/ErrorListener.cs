/*
 * Collects syntax errors from ANTLR lexers and parsers, plus errors reported directly, into one
 * list. A caller-supplied factory turns the raw ANTLR arguments into the listener's own error
 * type, so ErrorData subclasses can carry extra data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Antlr4.Runtime;
using ZallaRen.Utilities;

namespace ZallaRen.AntlrHelpers;

public sealed class ErrorListener<T> : IErrorListener<T>
    where T : ErrorData
{
    /// <summary>
    /// Receives line, column, message, token and exception; the token is null for character-level
    /// errors.
    /// </summary>
    private readonly Func<(int line, int column, string message, IToken? offendingSymbol, RecognitionException? e), T> m_factory;
    private readonly List<T> m_errors = new();

    public ErrorListener(Func<(int line, int column, string message, IToken? offendingSymbol, RecognitionException? e), T> factory)
    {
        m_factory = factory;
    }

    #region Implementation of IAntlrErrorListener<T> versions

    public void SyntaxError
        (
            TextWriter output,
            IRecognizer recognizer,
            IToken offendingSymbol,
            int line,
            int charPositionInLine,
            string msg,
            RecognitionException e
        )
    {
        // Each add takes the list lock, so several recognizers can report into one listener from
        // different threads.
        lock (m_errors)
        {
            // charPositionInLine becomes the column.
            m_errors.Add(m_factory((line, charPositionInLine, msg, offendingSymbol, e)));
        }
    }

    public void SyntaxError
        (
            TextWriter output,
            IRecognizer recognizer,
            int offendingSymbol,
            int line,
            int charPositionInLine,
            string msg,
            RecognitionException e
        )
    {
        lock (m_errors)
        {
            m_errors.Add(m_factory((line, charPositionInLine, msg, null, e)));
        }
    }

    #endregion

    public void ReportError(T errorData)
    {
        lock (m_errors)
        {
            m_errors.Add(errorData);
        }
    }

    public IReadOnlyCollection<T> Errors => m_errors.AsReadOnlyCollection();
}
