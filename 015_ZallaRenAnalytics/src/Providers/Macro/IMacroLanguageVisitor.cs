using System;
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;

namespace ZallaRen.Analytics.Providers.Macro {
    /// <summary>
    /// This interface defines a complete generic visitor for a parse tree produced
    /// by <see cref="MacroLanguageParser"/>.
    /// </summary>
    /// <typeparam name="Result">The return type of the visit operation.</typeparam>
    [System.CodeDom.Compiler.GeneratedCode("ANTLR", "4.13.2")]
    [System.CLSCompliant(false)]
    public interface IMacroLanguageVisitor<Result> : IParseTreeVisitor<Result> {
        /// <summary>
        /// Visit a parse tree produced by <see cref="MacroLanguageParser.macro"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitMacro([NotNull] MacroLanguageParser.MacroContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="MacroLanguageParser.importDeclaration"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitImportDeclaration([NotNull] MacroLanguageParser.ImportDeclarationContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="MacroLanguageParser.store"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitStore([NotNull] MacroLanguageParser.StoreContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="MacroLanguageParser.importItem"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitImportItem([NotNull] MacroLanguageParser.ImportItemContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="MacroLanguageParser.alias"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitAlias([NotNull] MacroLanguageParser.AliasContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="MacroLanguageParser.functionDeclaration"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitFunctionDeclaration([NotNull] MacroLanguageParser.FunctionDeclarationContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="MacroLanguageParser.fullType"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitFullType([NotNull] MacroLanguageParser.FullTypeContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="MacroLanguageParser.type"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitType([NotNull] MacroLanguageParser.TypeContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="MacroLanguageParser.builtinType"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitBuiltinType([NotNull] MacroLanguageParser.BuiltinTypeContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="MacroLanguageParser.definedType"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitDefinedType([NotNull] MacroLanguageParser.DefinedTypeContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="MacroLanguageParser.listSpecifier"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitListSpecifier([NotNull] MacroLanguageParser.ListSpecifierContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="MacroLanguageParser.parameterList"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitParameterList([NotNull] MacroLanguageParser.ParameterListContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="MacroLanguageParser.parameter"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitParameter([NotNull] MacroLanguageParser.ParameterContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="MacroLanguageParser.argumentList"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitArgumentList([NotNull] MacroLanguageParser.ArgumentListContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="MacroLanguageParser.argument"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitArgument([NotNull] MacroLanguageParser.ArgumentContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="MacroLanguageParser.functionBody"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitFunctionBody([NotNull] MacroLanguageParser.FunctionBodyContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="MacroLanguageParser.block"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitBlock([NotNull] MacroLanguageParser.BlockContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="MacroLanguageParser.statement"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitStatement([NotNull] MacroLanguageParser.StatementContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="MacroLanguageParser.regularStatement"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitRegularStatement([NotNull] MacroLanguageParser.RegularStatementContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="MacroLanguageParser.returnStatement"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitReturnStatement([NotNull] MacroLanguageParser.ReturnStatementContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="MacroLanguageParser.errorStatement"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitErrorStatement([NotNull] MacroLanguageParser.ErrorStatementContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="MacroLanguageParser.ifStatement"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitIfStatement([NotNull] MacroLanguageParser.IfStatementContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="MacroLanguageParser.declaration"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitDeclaration([NotNull] MacroLanguageParser.DeclarationContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="MacroLanguageParser.propertyAssignment"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitPropertyAssignment([NotNull] MacroLanguageParser.PropertyAssignmentContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="MacroLanguageParser.variableAssignment"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitVariableAssignment([NotNull] MacroLanguageParser.VariableAssignmentContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="MacroLanguageParser.call"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitCall([NotNull] MacroLanguageParser.CallContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="MacroLanguageParser.memberCall"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitMemberCall([NotNull] MacroLanguageParser.MemberCallContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="MacroLanguageParser.unaryOperation"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitUnaryOperation([NotNull] MacroLanguageParser.UnaryOperationContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="MacroLanguageParser.MemberAccess"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitMemberAccess([NotNull] MacroLanguageParser.MemberAccessContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="MacroLanguageParser.Constant"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitConstant([NotNull] MacroLanguageParser.ConstantContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="MacroLanguageParser.BinaryOperation"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitBinaryOperation([NotNull] MacroLanguageParser.BinaryOperationContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="MacroLanguageParser.Access"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitAccess([NotNull] MacroLanguageParser.AccessContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="MacroLanguageParser.Nested"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitNested([NotNull] MacroLanguageParser.NestedContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="MacroLanguageParser.ListCreate"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitListCreate([NotNull] MacroLanguageParser.ListCreateContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="MacroLanguageParser.ExistsOperation"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitExistsOperation([NotNull] MacroLanguageParser.ExistsOperationContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="MacroLanguageParser.booleanLiteral"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitBooleanLiteral([NotNull] MacroLanguageParser.BooleanLiteralContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="MacroLanguageParser.stringLiteral"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitStringLiteral([NotNull] MacroLanguageParser.StringLiteralContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="MacroLanguageParser.integerLiteral"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitIntegerLiteral([NotNull] MacroLanguageParser.IntegerLiteralContext context);
        /// <summary>
        /// Visit a parse tree produced by <see cref="MacroLanguageParser.doubleLiteral"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result.</return>
        Result VisitDoubleLiteral([NotNull] MacroLanguageParser.DoubleLiteralContext context);
    }
}
