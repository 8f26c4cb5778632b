namespace ZallaRen.DataSeries.FormulaLanguage {
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;
using IToken = Antlr4.Runtime.IToken;

/// <summary>
/// This interface defines a complete generic visitor for a parse tree produced
/// by <see cref="FormulaLanguageParser"/>.
/// </summary>
/// <typeparam name="Result">
/// The return type of the visit operation. Use <see cref="AbstractParseTreeVisitor{Result}"/> for operations with no return type.
/// </typeparam>
[System.CodeDom.Compiler.GeneratedCode("ANTLR", "4.13.1")]
[System.CLSCompliant(false)]
public interface IFormulaLanguageParserVisitor<Result> : IParseTreeVisitor<Result> {
	/// <summary>
	/// Visit a parse tree produced by <see cref="FormulaLanguageParser.formula"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitFormula([NotNull] FormulaLanguageParser.FormulaContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="FormulaLanguageParser.singleFunctionDeclaration"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitSingleFunctionDeclaration([NotNull] FormulaLanguageParser.SingleFunctionDeclarationContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="FormulaLanguageParser.declarations"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDeclarations([NotNull] FormulaLanguageParser.DeclarationsContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="FormulaLanguageParser.expression"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitExpression([NotNull] FormulaLanguageParser.ExpressionContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="FormulaLanguageParser.declaration"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitDeclaration([NotNull] FormulaLanguageParser.DeclarationContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="FormulaLanguageParser.functionDeclaration"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitFunctionDeclaration([NotNull] FormulaLanguageParser.FunctionDeclarationContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="FormulaLanguageParser.functionParameter"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitFunctionParameter([NotNull] FormulaLanguageParser.FunctionParameterContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="FormulaLanguageParser.variableDeclaration"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitVariableDeclaration([NotNull] FormulaLanguageParser.VariableDeclarationContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="FormulaLanguageParser.call"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitCall([NotNull] FormulaLanguageParser.CallContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="FormulaLanguageParser.unaryOperation"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitUnaryOperation([NotNull] FormulaLanguageParser.UnaryOperationContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="FormulaLanguageParser.macro"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitMacro([NotNull] FormulaLanguageParser.MacroContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="FormulaLanguageParser.constant"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitConstant([NotNull] FormulaLanguageParser.ConstantContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="FormulaLanguageParser.binaryOperation"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitBinaryOperation([NotNull] FormulaLanguageParser.BinaryOperationContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="FormulaLanguageParser.nested"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitNested([NotNull] FormulaLanguageParser.NestedContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="FormulaLanguageParser.functionName"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitFunctionName([NotNull] FormulaLanguageParser.FunctionNameContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="FormulaLanguageParser.identifier"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitIdentifier([NotNull] FormulaLanguageParser.IdentifierContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="FormulaLanguageParser.quotedIdentifier"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitQuotedIdentifier([NotNull] FormulaLanguageParser.QuotedIdentifierContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="FormulaLanguageParser.number"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitNumber([NotNull] FormulaLanguageParser.NumberContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="FormulaLanguageParser.nestedMacro"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitNestedMacro([NotNull] FormulaLanguageParser.NestedMacroContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="FormulaLanguageParser.macroIdentifier"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitMacroIdentifier([NotNull] FormulaLanguageParser.MacroIdentifierContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="FormulaLanguageParser.macroQuotedIdentifier"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitMacroQuotedIdentifier([NotNull] FormulaLanguageParser.MacroQuotedIdentifierContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="FormulaLanguageParser.macroNumber"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitMacroNumber([NotNull] FormulaLanguageParser.MacroNumberContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="FormulaLanguageParser.revision"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitRevision([NotNull] FormulaLanguageParser.RevisionContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="FormulaLanguageParser.release"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitRelease([NotNull] FormulaLanguageParser.ReleaseContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="FormulaLanguageParser.vintageDate"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitVintageDate([NotNull] FormulaLanguageParser.VintageDateContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="FormulaLanguageParser.vintageNow"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitVintageNow([NotNull] FormulaLanguageParser.VintageNowContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="FormulaLanguageParser.vintageDoc"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitVintageDoc([NotNull] FormulaLanguageParser.VintageDocContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="FormulaLanguageParser.relativeOffset"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitRelativeOffset([NotNull] FormulaLanguageParser.RelativeOffsetContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="FormulaLanguageParser.four_digits"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitFour_digits([NotNull] FormulaLanguageParser.Four_digitsContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="FormulaLanguageParser.two_digits"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitTwo_digits([NotNull] FormulaLanguageParser.Two_digitsContext context);
	/// <summary>
	/// Visit a parse tree produced by <see cref="FormulaLanguageParser.offset"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	/// <return>The visitor result.</return>
	Result VisitOffset([NotNull] FormulaLanguageParser.OffsetContext context);
}
} // namespace ZallaRen.DataSeries.FormulaLanguage
