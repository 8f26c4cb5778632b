using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Reflection;
using Antlr4.Runtime;
using System.Collections.Generic;
using ZallaRen.Common.AntlrHelpers;
using ZallaRen.Common.Extensions;

namespace ZallaRen.Analytics.Providers.Macro {
	/// <summary>
	/// A C# preprocesser designed for use in C#
	/// </summary>
	public sealed class Preprocessor {
		/// <summary>
		/// A preprocessor token type
		/// </summary>
		private enum TokenType {
			Literal,
			Equal,
			NotEqual,
			LessThan,
			GreaterThan,
			LessOrEqual,
			GreaterOrEqual
		} //TokenType

		/// <summary>
		/// Order matters: two-character operators come before their one-character prefixes, so
		/// "&lt;=" is never read as "&lt;" followed by "=".
		/// </summary>
		private static readonly List<KeyValuePair<string, TokenType>> TokenTable = new List<KeyValuePair<string, TokenType>> {
			new KeyValuePair<string, TokenType> ("==", TokenType.Equal),
			new KeyValuePair<string, TokenType> ("!=", TokenType.NotEqual),
			new KeyValuePair<string, TokenType> ("<=", TokenType.LessOrEqual),
			new KeyValuePair<string, TokenType> (">=", TokenType.GreaterOrEqual),
			new KeyValuePair<string, TokenType> ("<", TokenType.LessThan),
			new KeyValuePair<string, TokenType> (">", TokenType.GreaterThan)
		};

		/// <summary>
		/// A C# preprocessor token
		/// </summary>
		/// <param name="Type">The token's type</param>
		/// <param name="Name">The token's name</param>
		private sealed record Token(TokenType Type, string? Name = null);

		/// <summary>
		/// A Preprocess AST object
		/// </summary>
		private abstract record ASTObject;

		/// <summary>
		/// A Preprocess AST literal
		/// </summary>
		/// <param name="Value">The literal's value</param>
		private sealed record ASTLiteral(string Value) : ASTObject {
			/// <summary>
			/// Ordinal comparison, so "10" &lt; "9" and case decides order; values are never
			/// compared as numbers.
			/// </summary>
			public int Compare(ASTLiteral lit) => string.CompareOrdinal(Value, lit.Value);
		} //ASTLiteral

		/// <summary>
		/// A Preprocess AST Operator
		/// </summary>
		/// <param name="LValue">The value on the left side of the operator</param>
		/// <param name="Op">The type of operator</param>
		/// <param name="RValue">The value on the right side of the operator</param>
		private sealed record ASTOperator(ASTObject LValue, TokenType Op, ASTObject RValue) : ASTObject;

		/// <summary>
		/// Maps identifier to replacement text; an identifier with no entry, or a null entry, stays
		/// as its own literal.
		/// </summary>
		private readonly IReadOnlyDictionary<string, string> m_directives;

		/// <summary>
		/// Preprocessor error listener
		/// </summary>
		public IErrorListener<ErrorData> ErrorListener { get; set; } = new ErrorListener<ErrorData>(ErrorData.Create);

		/// <summary>
		/// The current line number
		/// </summary>
		private int m_lineNumber;

		/// <summary>
		/// Construct a new preprocessor with a list of directives
		/// </summary>
		/// <param name="directives"></param>
		public Preprocessor(IReadOnlyDictionary<string, string> directives) => m_directives = directives;

		/// <summary>
		/// Whether a character is part of an identifier
		/// </summary>
		private bool IsIdentifier(char c) => char.IsLetterOrDigit(c) || c == '_';

		/// <summary>
		/// Parse an input string into a series of preprocess tokens
		/// </summary>
		/// <param name="input">The input string</param>
		/// <returns>The tokens</returns>
		private IEnumerable<Token> ParseToken(string input) {
			while (true) {
				// Input is re-sliced after each token, so start is always relative to the
				// remaining text.
				int start = input.TakeWhile (char.IsWhiteSpace).Count();			//Skip whitepsace

				if (start == input.Length) {										//EOF
					break;																//Early exit
				} //if

				if (IsIdentifier(input[start])) {									//Found identifier
					int end = input.Skip(start).TakeWhile(IsIdentifier).Count() + start;
																					//Keep going until end of identifier

					if (m_directives.TryGetValue(input[start..end], out var identifier) && identifier != null) {				//Macro
						yield return new Token(TokenType.Literal, identifier);		//Yield a new literal token
					} else {														//Not a macro
						yield return new Token(TokenType.Literal, input[start..end]);//Yield a new literal token
					} //else

					input = input[end..];											//Skip past literal
				} else if (input[start] == '"') {									//String literal with quotes
					// With no closing quote, end reaches input.Length and the literal runs to the
					// end of the input.
					int end = input.Skip(start + 1).TakeWhile(c => c != '"').Count() + start + 1;
																					//Keep going until end of string

					yield return new Token(TokenType.Literal, input[(start + 1)..end]);
																					//Yield the literal, excluding the quote characters
					input = input[Math.Min(end + 1, input.Length)..];					//Skip passed closing quote
				} else {															//Check for operators
					bool matchedOperator = false;

					foreach (var map in TokenTable)									//Foreach operator
						if (input.AsSpan()[start..].StartsWith(map.Key.AsSpan(), StringComparison.InvariantCulture)) {
																					//Check if the current token starts with the operator
							yield return new Token(map.Value);						//Yield current token

							// Only the first table match is used, which is why longer operators
							// are listed first.
							input = input[(start + map.Key.Length)..];				//Skip past token

							matchedOperator = true;
							break;
						} //foreach, if

					if (!matchedOperator) {											//Unknown operator
						// Column is always reported as 1, not the offending character's position.
						ErrorListener.ReportError(new ErrorData(m_lineNumber, 1, "Unknown operator", null, null));
																					//Report an error
						input = input[(start + 1)..];									//Skip past the unknown character
					} //if
				} //else
			} //while
		} //ParseToken

		/// <summary>
		/// Parse a list of tokens into an AST object
		/// </summary>
		/// <param name="tokens">The list of tokens</param>
		/// <returns>The AST object or null</returns>
		private ASTObject? ParseComponent(List<Token> tokens) {
			// Only the form "operand operator operand" is accepted; "A == B == C" or a bare "A" is
			// rejected here.
			if (tokens.Count != 3) {											//Incorrect operands
				ErrorListener.ReportError(new ErrorData(m_lineNumber, 1, "Macros only support two operands", null, null));
																					//Report an error
				return null;														//Return nothing
			} //if

			// Errors on operand and operator types are reported but parsing continues; an operator
			// token in an operand slot has no Name and throws FormatException.
			if (tokens[0].Type != TokenType.Literal)							//Incorrect lvalue
				ErrorListener.ReportError(new ErrorData(m_lineNumber, 1, "Expected literal for lvalue", null, null));
																					//Report an error

			var lvalue = new ASTLiteral(tokens[0].Name ?? throw new FormatException());
																					//Create the AST object

			if (tokens[1].Type == TokenType.Literal)							//Incorrect operator
				ErrorListener.ReportError(new ErrorData(m_lineNumber, 1, "Expected operator between literals", null, null));
																					//Report an error

			if (tokens[2].Type != TokenType.Literal)							//Incorrect rvalue
				ErrorListener.ReportError(new ErrorData(m_lineNumber, 1, "Expected literal for rvalue", null, null));
																					//Report an error

			ASTObject rvalue = new ASTLiteral(tokens[2].Name ?? throw new FormatException());
																					//Create the AST object

			return new ASTOperator(lvalue, tokens[1].Type, rvalue);				//Create the AST object
		} //ParseComponent

		/// <summary>
		/// Evaluate an input expression
		/// </summary>
		/// <param name="input">The input expression</param>
		/// <returns>The evaluated value</returns>
		private bool Evaluate(string input) {
			var tokens = ParseToken(input).ToList();							//Get the preprocess tokens

			var ast = ParseComponent(tokens);									//Take the list of tokens and turn them into an ast

			if (ast == null)													//Couldn't parse the tokens
				return false;														//Return nothing

			// Safe cast only because ParseComponent returns either null or an ASTOperator of two
			// literals.
			var astop = (ASTOperator)ast;										//Convert the AST to an operator

			var lval = (ASTLiteral)astop.LValue;								//Take the left ast and convert it to a literal
			var rval = (ASTLiteral)astop.RValue;								//Take the right ast and convert it to a literal

			var comp = lval.Compare(rval);										//Take the two literals and compare them

			bool FailFunc() {													//Invalid operator
				ErrorListener.ReportError(new ErrorData(m_lineNumber, 1, "Expected operator between literals", null, null));
																					//Report an error
				return false;
			} //FailFunc

			// A literal in the operator slot reaches the default arm, so that case is reported
			// twice: once in ParseComponent and once here.
			return astop.Op switch {											//Take the operator token type
				TokenType.Equal => comp == 0,										//Return whether they're equal
				TokenType.NotEqual => comp != 0,									//Return whether they aren't equal
				TokenType.LessThan => comp < 0,										//Return whether left is less than right
				TokenType.GreaterThan => comp > 0,									//Return whether left is more than right
				TokenType.LessOrEqual => comp <= 0,									//Return whether left is less than or equal to right
				TokenType.GreaterOrEqual => comp >= 0,								//Return whether left is more than or equal to right
				_ => FailFunc()										//Return an error
			};
		} //Evaluate

		/// <summary>
		/// Parse an input file and evaluate any preprocess directives
		/// </summary>
		/// <param name="input">The input file</param>
		/// <returns>An output file</returns>
		public string Parse(string input) {
			// Head of the list is the innermost open block. include says whether lines are emitted
			// now; condition says whether some branch of this block already matched or must be
			// suppressed.
			var conditionaltable = new LinkedList<(bool include, bool condition)>();//Conditional stack
			var output = new StringBuilder();									//Output file

			var reader = new StringReader(input);
			m_lineNumber = 1;													//Beginning at line 1

			while (true) {														//Read lines
				var line = reader.ReadLine();										//Read a line

				if (line == null)													//EOF
					break;																//Break out of loop

				var index = line.IndexOf (c => !char.IsWhiteSpace(c));				//Find first non-whitespace

				if (index != -1 && line[index] == '#') {							//Preprocess directive
					// Allows space between '#' and the directive name, e.g. "#  if A == B".
					index = line.Skip(index + 1).TakeWhile(char.IsWhiteSpace).Count() + index + 1;
																						//Skip whitespace

					var count = line.Skip(index).TakeWhile(c => !char.IsWhiteSpace(c)).Count();
																						//Count the directive's characters
					var directive = line.AsSpan()[index..(index + count)];				//Grab the directive

					if (directive.Equals("if".AsSpan(), StringComparison.InvariantCulture)) {
																						//If conditional
						if (conditionaltable.First != null && !conditionaltable.First.Value.include) {															//If previous compared false
							// Nested if inside an excluded block: pushed as (false, true) so no
							// later elif or else in it can switch output on.
							conditionaltable.AddFirst((false, true));					//Push a new condition onto the stack

						} else {
							// The rest of the line after the directive name is the expression,
							// e.g. "#if MODE == debug" evaluates "MODE == debug".
							bool condition = Evaluate(line[(index + count)..]);										//Evaluate the condition

							conditionaltable.AddFirst((condition, condition));			//Push a new condition onto the stack
						} //else
					} else if (directive.Equals("elif".AsSpan(), StringComparison.InvariantCulture)) {
																						//Else, If conditional
						if (conditionaltable.First == null) {							//Mismatched directive
							// Mismatched directives skip the output newline below, so the result
							// has fewer lines than the input and later line positions shift.
							ErrorListener.ReportError(new ErrorData(m_lineNumber, index, "'elif' directive is missing beginning 'if' directive", null, null));
																								//Report an error

							m_lineNumber++;												//Next line
							continue;											//Skip this preprocess line
						} //if

						// Once a branch has matched (or the block is suppressed), every later elif
						// is excluded without being evaluated.
						if (conditionaltable.First.Value.condition) {				//Previous has been evaluated
							conditionaltable.First.Value = (false, true);				//Require the results to not compile

						} else {
							bool condition = Evaluate(line[(index + count)..]);		//Evaluate the condition

							conditionaltable.First.Value = (condition, condition);	//Replace the stack head
						} //else
					} else if (directive.Equals("else".AsSpan(), StringComparison.InvariantCulture)) {
																						//Else conditional
						if (conditionaltable.First == null) {							//Mismatched directive
							ErrorListener.ReportError(new ErrorData(m_lineNumber, index, "'else' directive is missing beginning 'if' directive", null, null));
																								//Report an error

							m_lineNumber++;												//Next line
							continue;												//Skip this preprocess line
						} //if

						// else emits only if no earlier branch matched; condition becomes true so
						// a second else would flip include again.
						conditionaltable.First.Value = (!conditionaltable.First.Value.condition, true);
																					//Flip the flags

					} else if (directive.Equals("endif".AsSpan(), StringComparison.InvariantCulture)) {
																						//End of condition
						if (conditionaltable.First == null) {							//Mismatched directive
							ErrorListener.ReportError(new ErrorData(m_lineNumber, index, "'endif' directive is missing beginning 'if' directive", null, null));
																								//Report an error

							m_lineNumber++;												//Next line
							continue;												//Skip this preprocess line
						} //if

						conditionaltable.RemoveFirst();								//Pop the conditional off the stack
					} else {															//Unknown directive
						// Unknown directives still fall through to the newline below, so the line
						// count is kept.
						ErrorListener.ReportError(new ErrorData(m_lineNumber, index, $"Unknown directive '{directive.ToString()}'", null, null));
																								//Report an error
					} //else

					// Directive lines become empty lines, keeping line numbers of the code that
					// follows aligned with the input.
					output.Append('\n');												//Place in empty newline

				} else {															//Regular code
					// With no open block every line is kept; excluded lines become empty so line
					// numbers stay the same.
					output.Append(conditionaltable.First?.Value.include ?? true ? line : string.Empty); //Append the input line

					output.Append('\n');												//Place in empty newline
				} //else

				m_lineNumber++;														//Next line
			} //while

			// Reported once at the end, however many blocks remain open.
			if (conditionaltable.First != null) {								//More unclosed preprocess directives
				ErrorListener.ReportError(new ErrorData(m_lineNumber, 1, "Missing corresponding 'endif' directive", null, null));
																					//Report an error
			} //if

			return output.ToString();											//Finalize the output
		} //Parse


		/// <summary>
		/// Find all preprocessor directives and erase them
		/// </summary>
		/// <param name="input">The input string</param>
		/// <returns>The preprocessed string with the directives erased</returns>
		public static string EraseAll(string input) {
			var output = new StringBuilder();									//Output file

			var reader = new StringReader(input);

			while (true) {														//Read lines
				var line = reader.ReadLine();											//Read a line

				if (line == null)													//EOF
					break;																//Break out of loop

				var index = line.IndexOf (c => !char.IsWhiteSpace(c));				//Find first non-whitespace

				if (index != -1 && line[index] == '#') {							//Preprocess directive
					// Replaced with the same number of spaces so both line and column positions of
					// surrounding code are unchanged.
					output.Append(new string(' ', line.Length));						//Output a line of whitespace

				} else {															//Regular code
					output.Append(line);												//Append the input line
				} //else

				// Every line ends with '\n', even the last and even if the input used "\r\n" or
				// had no trailing newline.
				output.Append('\n');												//Place in empty newline
			} //while

			return output.ToString();											//Finalize the output
		} //EraseAll
	} //Preprocessor
} //namespace ZallaRen.Analytics.Providers.Macro
