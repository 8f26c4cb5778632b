/*
 * Parses formula text with the generated FormulaLanguage lexer and parser, then inspects the parse
 * tree. Each parser uses a bail strategy, so the first syntax error throws; this is what lets the
 * malformed cases assert on an exception. The tests walk the contexts by hand to pin down
 * declarations, the revision syntax inside braces, macros and the precedence of binary operators.
 */
using System.Linq;
using Antlr4.Runtime;
using ZallaRen.DataSeries.FormulaLanguage;
using Xunit;

namespace Belnetor.Tests.Core;

public class FormulaLanguageTests
{
    private static FormulaLanguageParser CreateParser(string text)
    {
        var parser = new FormulaLanguageParser(new CommonTokenStream(new FormulaLanguageLexer(new AntlrInputStream(text))));
        // BailErrorStrategy turns the first syntax error into an exception and stops. ANTLR's
        // default strategy would report the error and carry on with a repaired tree.
        parser.ErrorHandler = new BailErrorStrategy();
        return parser;
    }

    [Fact]
    public void FormulaWithDeclarationsParsesWithOperatorPrecedence()
    {
        // Two declarations end in semicolons, and the last expression is the formula's value. The
        // variable base carries a vintage with a time, an offset and a relative offset.
        var formula = CreateParser("growth(x) = x / Lag(x, 1); base = usgdp{2020-01-31 10:30+2, -1}; growth(base) - 2 * #rebase(usgdp, 100) > 0").formula();

        var declarations = formula.declarations().declaration();
        Assert.Equal("growth", declarations[0].functionDeclaration().functionName().GetText());
        Assert.Equal("x", declarations[0].functionDeclaration().functionParameter().Single().GetText());
        // A series name with a brace suffix parses as a constant holding a revision. It is still
        // wrapped in a binaryOperation node even though it has no operator.
        var revision = declarations[1].variableDeclaration().expression().binaryOperation().constant().revision();
        var vintage = revision.vintageDate();
        Assert.Equal("2020", vintage.four_digits().GetText());
        // The four two-digit groups come back as separate two_digits tokens, in their order in the
        // text.
        Assert.Equal(new[] { "01", "31", "10", "30" }, vintage.two_digits().Select(d => d.GetText()));
        Assert.Equal("+2", vintage.offset().GetText());
        // The relative offset's text includes its comma but not the space, because GetText joins
        // only the rule's tokens.
        Assert.Equal(",-1", vintage.relativeOffset().GetText());

        // '>' binds loosest, then '-', then '*'.
        var comparison = formula.expression().binaryOperation();
        Assert.Equal(FormulaLanguageParser.GREATER, comparison.@operator.Type);
        // binaryOperation(0) is the left operand and binaryOperation(1) the right one.
        var difference = comparison.binaryOperation(0);
        Assert.Equal(FormulaLanguageParser.MINUS, difference.@operator.Type);
        Assert.Equal("growth", difference.binaryOperation(0).call().functionName().GetText());
        var product = difference.binaryOperation(1);
        Assert.Equal(FormulaLanguageParser.TIMES, product.@operator.Type);
        // The macro is the right operand of the product, since the multiplication groups before
        // the subtraction.
        var macro = product.binaryOperation(1).macro();
        Assert.Equal("#rebase", macro.MACRONAME().GetText());
        Assert.Equal("usgdp", macro.macroIdentifier().Single().GetText());
        Assert.Equal("100", macro.macroNumber().Single().GetText());
    }

    [Fact]
    public void RevisionFollowsQuotedOrPlainSeriesNames()
    {
        FormulaLanguageParser.RevisionContext Revision(string text) => CreateParser(text).formula().expression().binaryOperation().constant().revision();

        // A quoted name with escaped quotes inside can still take a revision, here the plain
        // release 3.
        Assert.Equal("3", Revision("\"US GDP \\\"real\\\"\"{3}").release().GetText());
        var now = Revision("usgdp{Now, -2}").vintageNow().relativeOffset();
        // Inside braces the minus sign is lexed as REV_MINUS, a different token from the
        // expression MINUS.
        Assert.Equal(FormulaLanguageParser.REV_MINUS, now.REV_MINUS().Symbol.Type);
        Assert.Equal("2", now.DIGITS().GetText());
        Assert.NotNull(Revision("usgdp{doc}").vintageDoc());
    }

    /// <summary>
    /// The cases are a dangling operator, a declaration with no final expression, and a vintage
    /// with too few date parts.
    /// </summary>
    [Theory]
    [InlineData("usgdp +")]
    [InlineData("f(x) = x")]
    [InlineData("usgdp{2020-01}")]
    public void MalformedFormulaIsRejected(string text)
    {
        Assert.ThrowsAny<System.Exception>(() => CreateParser(text).formula());
    }
}
