/*
 * Holds one error's line, column, message, the start and stop tokens it spans, and an optional
 * exception. Constructors either take the position directly or copy Line and Column from the start
 * token. Create adapts the tuple that ErrorListener passes to its factory, so Create can serve as
 * that factory.
 */
using System;
using Antlr4.Runtime;

namespace ZallaRen.Common.AntlrHelpers
{
	public class ErrorData
	{
		public ErrorData(int line, int column, string message, IToken startToken, IToken stopToken, Exception exception)
		{
			this.Line = line;
			this.Column = column;
			this.Message = message;
			this.StartToken = startToken;
			this.StopToken = stopToken;
			this.Exception = exception;
		}

		public ErrorData(int line, int column, string message, IToken startToken, IToken stopToken)
		{
			this.Line = line;
			this.Column = column;
			this.Message = message;
			this.StartToken = startToken;
			this.StopToken = stopToken;
		}

		public ErrorData(string message, IToken startToken, IToken stopToken)
		{
			// startToken must be non-null here, since the position is read from it.
			this.Line = startToken.Line;
			this.Column = startToken.Column;
			this.Message = message;
			this.StartToken = startToken;
			this.StopToken = stopToken;
		}

		public ErrorData(string message, IToken token)
		{
			this.Line = token.Line;
			this.Column = token.Column;
			this.Message = message;
			this.StartToken = token;
			this.StopToken = token;
		}

		public static ErrorData Create((int line, int position, string message, IToken offendingSymbol, RecognitionException exception) tuple)
		{
			return new ErrorData(tuple.line, tuple.position, tuple.message, tuple.offendingSymbol, tuple.offendingSymbol, tuple.exception);
		}

		public int Line { get; }

		public int Column { get; }

		public string Message { get; }

		public string MessageWithLocationInfo => this.Line + ":" + this.Column + " " + this.Message;

		public IToken StartToken { get; }

		public IToken StopToken { get; }

		public Exception Exception { get; }
	}
}
