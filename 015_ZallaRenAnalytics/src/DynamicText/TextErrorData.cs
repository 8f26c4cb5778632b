/*
 * Error record for dynamic text, built on the shared ErrorData with an optional TextError kind,
 * ErrorLevel and extra information. The overloads differ in where the position comes from:
 * explicit values, a single token, or a rule context's start and stop tokens.
 */
using System;
using Antlr4.Runtime;
using ZallaRen.Common.AntlrHelpers;

namespace ZallaRen.Analytics.DynamicText {

public sealed class TextErrorData : ErrorData {

	public TextErrorData(
		int line,
		int column,
		string message,
		IToken startToken,
		IToken stopToken,
		Exception exception) : base(line, column, message, startToken, stopToken, exception) { }

	public TextErrorData(string message, IToken token) : base(message, token) { }

	/// <summary>
	/// This is the only constructor that sets ErrorLevel and AdditionalInformation; the others
	/// leave them at their defaults.
	/// </summary>
	public TextErrorData(
		ErrorLevel errorLevel,
		string message,
		IToken token,
		TextError textError,
		string additionalInformation) : base(message, token) {
		this.ErrorLevel = errorLevel;
		this.TextError = textError;
		this.AdditionalInformation = additionalInformation;
	}

	/// <summary>
	/// Line and column are read from the token, so the token must not be null.
	/// </summary>
	public TextErrorData(string message, IToken token, Exception exception)
		: base(token.Line, token.Column, message, token, token, exception) { }

	public TextErrorData(string message, IToken token, TextError textError) : base(token.Line, token.Column, message, token, token) {
		this.TextError = textError;
	}

	/// <summary>
	/// The error spans the rule from its start token to its stop token, and the position is taken
	/// from the start token.
	/// </summary>
	public TextErrorData(string message, ParserRuleContext context, TextError textError)
		: base(context.Start.Line, context.Start.Column, message, context.Start, context.Stop) {
		this.TextError = textError;
	}

	public TextError TextError { get; }
	public ErrorLevel ErrorLevel { get; }
	public string AdditionalInformation { get; }
}
}
