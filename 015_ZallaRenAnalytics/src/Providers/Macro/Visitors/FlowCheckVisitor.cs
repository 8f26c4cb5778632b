/*
 * Verifies that each function with a declared return type ends every code path with a return or
 * error statement, and reports to the error listener when it does not. Child results are combined
 * with OR, so any node ends the path if one of its children does, while an if statement ends it
 * only when both branches do.
 */
using ZallaRen.Common.AntlrHelpers;
using Antlr4.Runtime.Tree;
using System;
using System.Linq;

namespace ZallaRen.Analytics.Providers.Macro.Visitors;

[CLSCompliant(false)]
public class FlowCheckVisitor : MacroLanguageBaseVisitor<bool>
{
    public FlowCheckVisitor(IErrorListener<ErrorData> errorListener)
    {
        this.ErrorListener = errorListener;
    }

    private IErrorListener<ErrorData> ErrorListener { get; }

    /// <summary>
    /// Starts from the base visitor's default of false, so one path-ending child is enough to make
    /// the parent end the path.
    /// </summary>
    protected override bool AggregateResult(bool aggregate, bool nextResult)
    {
        return aggregate || nextResult;
    }

    public override bool VisitFunctionDeclaration(MacroLanguageParser.FunctionDeclarationContext context)
    {
        if (context.fullType() == null)
            return false; //void functions do not require a return statement

        if (!base.VisitFunctionDeclaration(context))
        {
            ITerminalNode name = context.IDENTIFIER();
            // Names with no source position are skipped, so no error is placed at an unknown
            // location.
            if (name != null && name.Symbol.StartIndex >= 0)
            {
                this.ErrorListener.ReportError(new ErrorData("Not all code paths return a value.", name.Symbol));
            }
        }
        return false;
    }

    public override bool VisitReturnStatement(MacroLanguageParser.ReturnStatementContext context)
    {
        return true;
    }

    public override bool VisitErrorStatement(MacroLanguageParser.ErrorStatementContext context)
    {
        return true;
    }

    public override bool VisitIfStatement(MacroLanguageParser.IfStatementContext context)
    {
        // The statement ends the path only when every branch ends it; without an else the path
        // can go past it.
        var statements = context.statement();
        return statements.Length == 2 && statements.Select(s => s.Accept(this))
            .Aggregate(true, (c, n) => c && n);
    }
}
