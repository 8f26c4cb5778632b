using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using Antlr4.Runtime;
using Antlr4.Runtime.Atn;
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;
using DFA = Antlr4.Runtime.Dfa.DFA;
using NotNull = Antlr4.Runtime.Misc.NotNullAttribute;

namespace ZallaRen.Analytics.DynamicText {
#pragma warning disable CA1819 // Properties should not return arrays

/// <remarks>
/// This class provides an empty implementation of <see cref="IDynamicTextParserListener"/>,
/// which can be extended to create a listener which only needs to handle a subset
/// of the available methods.
/// </remarks>
[System.CodeDom.Compiler.GeneratedCode("ANTLR", "4.13.1")]
[System.Diagnostics.DebuggerNonUserCode]
[System.CLSCompliant(false)]
public class DynamicTextParserBaseListener : IDynamicTextParserListener {
	/// <summary>
	/// Enter a parse tree produced by <see cref="DynamicTextParser.dynamicText"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterDynamicText([NotNull] DynamicTextParser.DynamicTextContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DynamicTextParser.dynamicText"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitDynamicText([NotNull] DynamicTextParser.DynamicTextContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DynamicTextParser.atom"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterAtom([NotNull] DynamicTextParser.AtomContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DynamicTextParser.atom"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitAtom([NotNull] DynamicTextParser.AtomContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DynamicTextParser.expression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterExpression([NotNull] DynamicTextParser.ExpressionContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DynamicTextParser.expression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitExpression([NotNull] DynamicTextParser.ExpressionContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DynamicTextParser.property"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterProperty([NotNull] DynamicTextParser.PropertyContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DynamicTextParser.property"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitProperty([NotNull] DynamicTextParser.PropertyContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DynamicTextParser.parameter"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterParameter([NotNull] DynamicTextParser.ParameterContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DynamicTextParser.parameter"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitParameter([NotNull] DynamicTextParser.ParameterContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="DynamicTextParser.namedParameter"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterNamedParameter([NotNull] DynamicTextParser.NamedParameterContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="DynamicTextParser.namedParameter"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitNamedParameter([NotNull] DynamicTextParser.NamedParameterContext context) { }

	/// <inheritdoc/>
	/// <remarks>The default implementation does nothing.</remarks>
	public virtual void EnterEveryRule([NotNull] ParserRuleContext context) { }
	/// <inheritdoc/>
	/// <remarks>The default implementation does nothing.</remarks>
	public virtual void ExitEveryRule([NotNull] ParserRuleContext context) { }
	/// <inheritdoc/>
	/// <remarks>The default implementation does nothing.</remarks>
	public virtual void VisitTerminal([NotNull] ITerminalNode node) { }
	/// <inheritdoc/>
	/// <remarks>The default implementation does nothing.</remarks>
	public virtual void VisitErrorNode([NotNull] IErrorNode node) { }
}

#pragma warning restore CA1819 // Properties should not return arrays
} // namespace ZallaRen.Analytics.DynamicText
