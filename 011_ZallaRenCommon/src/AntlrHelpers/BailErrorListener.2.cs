/*
 * Turns the first error into an exception. Each syntax error or reported error goes to a wrapped
 * ErrorListener and is then thrown as a BailException carrying the error's message, which ends the
 * parse. Errors reads through to the wrapped listener.
 */
using System.Collections.Generic;
using System.IO;
using Antlr4.Runtime;

namespace ZallaRen.Common.AntlrHelpers
{
	public sealed class BailErrorListener<T> : IErrorListener<T> where T : ErrorData
	{
		private readonly ErrorListener<T> m_errorListener;

		public BailErrorListener(ErrorListener<T> errorListener)
		{
			m_errorListener = errorListener;
		}

		public void ReportError(T errorData)
		{
			// Recording comes before the throw, so the failing error is still in Errors after the
			// BailException is caught.
			m_errorListener.ReportError(errorData);
			throw new BailException(errorData.Message);
		}

		public IReadOnlyCollection<T> Errors
		{
			get
			{
				return m_errorListener.Errors;
			}
		}

		public void SyntaxError(
			TextWriter output,
			IRecognizer recognizer,
			IToken offendingSymbol,
			int line,
			int charPositionInLine,
			string msg,
			RecognitionException e)
		{
			m_errorListener.SyntaxError(output, recognizer, offendingSymbol, line, charPositionInLine, msg, e);
			throw new BailException(msg);
		}

		public void SyntaxError(
			TextWriter output,
			IRecognizer recognizer,
			int offendingSymbol,
			int line,
			int charPositionInLine,
			string msg,
			RecognitionException e)
		{
			m_errorListener.SyntaxError(output, recognizer, offendingSymbol, line, charPositionInLine, msg, e);
			throw new BailException(msg);
		}
	}
}
