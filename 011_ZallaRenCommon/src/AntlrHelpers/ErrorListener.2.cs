/*
 * Accumulates errors in one list. Both ANTLR SyntaxError callbacks pack line, column, message,
 * token and exception into a tuple and turn it into T with the factory passed to the constructor.
 * ReportError adds an already built T. Each addition holds a lock on the list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Antlr4.Runtime;

namespace ZallaRen.Common.AntlrHelpers
{
	public sealed class ErrorListener<T> : IErrorListener<T> where T : ErrorData
	{
		private readonly Func<ValueTuple<int, int, string, IToken, RecognitionException>, T> m_factory;
		private readonly List<T> m_errors = new List<T>();

		public ErrorListener(Func<(int line, int position, string message, IToken offendingSymbol, RecognitionException exception), T> factory)
		{
			m_factory = factory;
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
			lock (m_errors)
			{
				(int line, int position, string message, IToken offendingSymbol, RecognitionException exception) t = (line, charPositionInLine, msg, offendingSymbol, e);
				var errorData = m_factory(t);
				m_errors.Add(errorData);
			}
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
			lock (m_errors)
			{
				(int line, int position, string message, IToken offendingSymbol, RecognitionException exception) t = (line, charPositionInLine, msg, null, e);
				// The int overload has no token object, so the tuple handed to the factory carries
				// a null symbol, and the factory must accept that.
				var errorData = m_factory(t);
				m_errors.Add(errorData);
			}
		}

		public void ReportError(T errorData)
		{
			lock (m_errors)
			{
				this.m_errors.Add(errorData);
			}
		}

		public IReadOnlyCollection<T> Errors
		{
			// Hands out the list itself, so it keeps showing errors added later.
			get { return m_errors; }
		}
	}
}
