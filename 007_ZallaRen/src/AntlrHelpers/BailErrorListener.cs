/*
 * Turns the first reported parse or semantic error into a BailException so processing stops at
 * once, while still recording that error in a wrapped ErrorListener. Every entry point forwards to
 * the inner listener first and then throws with the message, so Errors includes the error that
 * caused the bail.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Antlr4.Runtime;

namespace ZallaRen.AntlrHelpers;

public sealed class BailErrorListener<T> : IErrorListener<T>
    where T : ErrorData
{
    /// <summary>
    /// Owns the stored errors; this class keeps no list of its own.
    /// </summary>
    private readonly ErrorListener<T> m_errorListener;

    public BailErrorListener(ErrorListener<T> errorListener)
    {
        m_errorListener = errorListener;
    }

    public void ReportError(T errorData)
    {
        m_errorListener.ReportError(errorData);
        throw new BailException(errorData.Message);
    }

    public IReadOnlyCollection<T> Errors => m_errorListener.Errors;

    #region Implementation of IAntlrErrorListener<IToken>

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
        m_errorListener.SyntaxError(output, recognizer, offendingSymbol, line, charPositionInLine, msg, e);
        // Throwing after forwarding matters: reversing the order would leave this error out of
        // Errors.
        throw new BailException(msg);
    }

    #endregion

    #region Implementation of IAntlrErrorListener<int>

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
        m_errorListener.SyntaxError(output, recognizer, offendingSymbol, line, charPositionInLine, msg, e);
        throw new BailException(msg);
    }

    #endregion

}
