namespace ZallaRen.DataSeries.FormulaLanguage {
using Antlr4.Runtime;
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;
using DFA = Antlr4.Runtime.Dfa.DFA;
using File = System.IO.File;

/// <summary>
/// This interface defines a complete listener for a parse tree produced by
/// <see cref="FormulaLanguageParser"/>.
/// </summary>
[System.CodeDom.Compiler.GeneratedCode("ANTLR", "4.13.1")]
[System.CLSCompliant(false)]
public interface IFormulaLanguageParserListener : IParseTreeListener {
	/// <summary>
	/// Enter a parse tree produced by <see cref="FormulaLanguageParser.formula"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterFormula([NotNull] FormulaLanguageParser.FormulaContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="FormulaLanguageParser.formula"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitFormula([NotNull] FormulaLanguageParser.FormulaContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="FormulaLanguageParser.singleFunctionDeclaration"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterSingleFunctionDeclaration([NotNull] FormulaLanguageParser.SingleFunctionDeclarationContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="FormulaLanguageParser.singleFunctionDeclaration"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitSingleFunctionDeclaration([NotNull] FormulaLanguageParser.SingleFunctionDeclarationContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="FormulaLanguageParser.declarations"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDeclarations([NotNull] FormulaLanguageParser.DeclarationsContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="FormulaLanguageParser.declarations"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDeclarations([NotNull] FormulaLanguageParser.DeclarationsContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="FormulaLanguageParser.expression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterExpression([NotNull] FormulaLanguageParser.ExpressionContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="FormulaLanguageParser.expression"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitExpression([NotNull] FormulaLanguageParser.ExpressionContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="FormulaLanguageParser.declaration"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterDeclaration([NotNull] FormulaLanguageParser.DeclarationContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="FormulaLanguageParser.declaration"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitDeclaration([NotNull] FormulaLanguageParser.DeclarationContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="FormulaLanguageParser.functionDeclaration"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterFunctionDeclaration([NotNull] FormulaLanguageParser.FunctionDeclarationContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="FormulaLanguageParser.functionDeclaration"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitFunctionDeclaration([NotNull] FormulaLanguageParser.FunctionDeclarationContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="FormulaLanguageParser.functionParameter"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterFunctionParameter([NotNull] FormulaLanguageParser.FunctionParameterContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="FormulaLanguageParser.functionParameter"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitFunctionParameter([NotNull] FormulaLanguageParser.FunctionParameterContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="FormulaLanguageParser.variableDeclaration"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterVariableDeclaration([NotNull] FormulaLanguageParser.VariableDeclarationContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="FormulaLanguageParser.variableDeclaration"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitVariableDeclaration([NotNull] FormulaLanguageParser.VariableDeclarationContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="FormulaLanguageParser.call"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterCall([NotNull] FormulaLanguageParser.CallContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="FormulaLanguageParser.call"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitCall([NotNull] FormulaLanguageParser.CallContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="FormulaLanguageParser.unaryOperation"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterUnaryOperation([NotNull] FormulaLanguageParser.UnaryOperationContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="FormulaLanguageParser.unaryOperation"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitUnaryOperation([NotNull] FormulaLanguageParser.UnaryOperationContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="FormulaLanguageParser.macro"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterMacro([NotNull] FormulaLanguageParser.MacroContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="FormulaLanguageParser.macro"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitMacro([NotNull] FormulaLanguageParser.MacroContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="FormulaLanguageParser.constant"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterConstant([NotNull] FormulaLanguageParser.ConstantContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="FormulaLanguageParser.constant"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitConstant([NotNull] FormulaLanguageParser.ConstantContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="FormulaLanguageParser.binaryOperation"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterBinaryOperation([NotNull] FormulaLanguageParser.BinaryOperationContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="FormulaLanguageParser.binaryOperation"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitBinaryOperation([NotNull] FormulaLanguageParser.BinaryOperationContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="FormulaLanguageParser.nested"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterNested([NotNull] FormulaLanguageParser.NestedContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="FormulaLanguageParser.nested"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitNested([NotNull] FormulaLanguageParser.NestedContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="FormulaLanguageParser.functionName"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterFunctionName([NotNull] FormulaLanguageParser.FunctionNameContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="FormulaLanguageParser.functionName"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitFunctionName([NotNull] FormulaLanguageParser.FunctionNameContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="FormulaLanguageParser.identifier"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterIdentifier([NotNull] FormulaLanguageParser.IdentifierContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="FormulaLanguageParser.identifier"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitIdentifier([NotNull] FormulaLanguageParser.IdentifierContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="FormulaLanguageParser.quotedIdentifier"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterQuotedIdentifier([NotNull] FormulaLanguageParser.QuotedIdentifierContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="FormulaLanguageParser.quotedIdentifier"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitQuotedIdentifier([NotNull] FormulaLanguageParser.QuotedIdentifierContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="FormulaLanguageParser.number"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterNumber([NotNull] FormulaLanguageParser.NumberContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="FormulaLanguageParser.number"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitNumber([NotNull] FormulaLanguageParser.NumberContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="FormulaLanguageParser.nestedMacro"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterNestedMacro([NotNull] FormulaLanguageParser.NestedMacroContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="FormulaLanguageParser.nestedMacro"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitNestedMacro([NotNull] FormulaLanguageParser.NestedMacroContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="FormulaLanguageParser.macroIdentifier"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterMacroIdentifier([NotNull] FormulaLanguageParser.MacroIdentifierContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="FormulaLanguageParser.macroIdentifier"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitMacroIdentifier([NotNull] FormulaLanguageParser.MacroIdentifierContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="FormulaLanguageParser.macroQuotedIdentifier"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterMacroQuotedIdentifier([NotNull] FormulaLanguageParser.MacroQuotedIdentifierContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="FormulaLanguageParser.macroQuotedIdentifier"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitMacroQuotedIdentifier([NotNull] FormulaLanguageParser.MacroQuotedIdentifierContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="FormulaLanguageParser.macroNumber"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterMacroNumber([NotNull] FormulaLanguageParser.MacroNumberContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="FormulaLanguageParser.macroNumber"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitMacroNumber([NotNull] FormulaLanguageParser.MacroNumberContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="FormulaLanguageParser.revision"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterRevision([NotNull] FormulaLanguageParser.RevisionContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="FormulaLanguageParser.revision"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitRevision([NotNull] FormulaLanguageParser.RevisionContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="FormulaLanguageParser.release"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterRelease([NotNull] FormulaLanguageParser.ReleaseContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="FormulaLanguageParser.release"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitRelease([NotNull] FormulaLanguageParser.ReleaseContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="FormulaLanguageParser.vintageDate"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterVintageDate([NotNull] FormulaLanguageParser.VintageDateContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="FormulaLanguageParser.vintageDate"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitVintageDate([NotNull] FormulaLanguageParser.VintageDateContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="FormulaLanguageParser.vintageNow"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterVintageNow([NotNull] FormulaLanguageParser.VintageNowContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="FormulaLanguageParser.vintageNow"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitVintageNow([NotNull] FormulaLanguageParser.VintageNowContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="FormulaLanguageParser.vintageDoc"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterVintageDoc([NotNull] FormulaLanguageParser.VintageDocContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="FormulaLanguageParser.vintageDoc"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitVintageDoc([NotNull] FormulaLanguageParser.VintageDocContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="FormulaLanguageParser.relativeOffset"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterRelativeOffset([NotNull] FormulaLanguageParser.RelativeOffsetContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="FormulaLanguageParser.relativeOffset"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitRelativeOffset([NotNull] FormulaLanguageParser.RelativeOffsetContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="FormulaLanguageParser.four_digits"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterFour_digits([NotNull] FormulaLanguageParser.Four_digitsContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="FormulaLanguageParser.four_digits"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitFour_digits([NotNull] FormulaLanguageParser.Four_digitsContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="FormulaLanguageParser.two_digits"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterTwo_digits([NotNull] FormulaLanguageParser.Two_digitsContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="FormulaLanguageParser.two_digits"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitTwo_digits([NotNull] FormulaLanguageParser.Two_digitsContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="FormulaLanguageParser.offset"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterOffset([NotNull] FormulaLanguageParser.OffsetContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="FormulaLanguageParser.offset"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitOffset([NotNull] FormulaLanguageParser.OffsetContext context);
}
} // namespace ZallaRen.DataSeries.FormulaLanguage
