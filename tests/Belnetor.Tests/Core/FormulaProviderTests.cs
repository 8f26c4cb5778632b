/*
 * Exercises FormulaProvider, which turns formula text into an object listing its series
 * identifiers, macros, library functions and document-variable use, and which can reformat and
 * evaluate the formula. A function library is built with SeriesListFunctionProvider and wrapped in
 * a FormulaParseContext together with two document variables. Strict parsing fails fast and
 * requires every call to match a library function exactly. Evaluation takes a map from each
 * identifier's parse-tree node to its data, so the tests key inputs by node rather than by name.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Antlr4.Runtime.Tree;
using ZallaRen.Analytics.Analyses.SeriesList;
using ZallaRen.Common.AntlrHelpers;
using ZallaRen.Common.Entities;
using ZallaRen.DataSeries.FormulaLanguage;
using Xunit;

namespace Belnetor.Tests.Core;

public class FormulaProviderTests
{
    private static readonly FormulaProvider Provider = new FormulaProvider(null);

    /// <summary>
    /// FailFast and RequireExactFunctionMatches make bad input throw ParseException. Without them,
    /// as the revisions-and-macros test shows, problems are collected in Errors instead.
    /// </summary>
    private static ParseFormulaConfiguration Strict(IFormulaParseContext context = null) =>
        new ParseFormulaConfiguration { Context = context, FailFast = true, RequireExactFunctionMatches = true };

    /// <summary>
    /// var:rate holds the number 2 and var:country names the series usgdp. That is why a formula
    /// that is only var:country yields usgdp as its identifier.
    /// </summary>
    private static readonly Dictionary<string, FormulaDocumentVariable> Variables = new()
    {
        [Identifier.Normalize("var:rate")] = new ObservationValueFormulaDocumentVariable("rate", new ObservationValue(2)),
        [Identifier.Normalize("var:country")] = new IdentifierFormulaDocumentVariable("country", "usgdp"),
    };

    // The document's function library, as the series list reads it.
    private static (FormulaParseContext Context, SeriesListFunctionProvider Library) Library(params string[] definitions)
    {
        var library = new SeriesListFunctionProvider(null, Provider);
        // Each definition gets an empty first field and the source id lib, which the function test
        // reads back as SourceId.
        library.Initialize(definitions.Select(d => (new FunctionDefinition("", d, "Test"), "lib")), "Library", Variables);
        // The same library and variables go into the parse context, so formulas can call the
        // defined functions and name the variables.
        return (new FormulaParseContext(library, Variables), library);
    }

    [Fact]
    public void FormulaNamesItsSeriesButNotItsParametersVariablesOrNumbers()
    {
        var (context, _) = Library("growth(x) = x / uscpi");
        // The formula mixes everything that isn't a series: f's parameter y, the variable base,
        // numbers, var:rate and a call to the library function growth.
        var formula = Provider.Parse(Strict(context),
            "f(y) = y * 2; base = usgdp{3}; growth(base) - f(\"US GDP\"{Now, -2}) + #rebase(jpgdp, 100) + var:rate");

        // Series come out in order of appearance, and the quoted name is lowercased. The macro
        // counts as one identifier whose name is its whole call text.
        Assert.Equal(new[] { "usgdp", "us gdp", "#rebase(jpgdp, 100)" }, formula.Identifiers.Select(i => i.identifier.Name));
        Assert.Equal(new[] { false, false, true }, formula.Identifiers.Select(i => i.isMacro));
        // The macro keeps its own series arguments separately from the formula's identifiers.
        Assert.Equal(new[] { "jpgdp" }, formula.Identifiers[2].macroArguments.Select(a => a.identifier.Name));
        Assert.Equal(3, formula.Identifiers[0].identifier.Revision.Value.Release);
        // {Now, -2} becomes a revision counted back two from now.
        Assert.Equal(new Revision(RelativeRevisionStartPoint.Now, -2), formula.Identifiers[1].identifier.Revision);
        // Only library functions are listed. growth appears under its upper-case name, while the
        // locally declared f does not appear.
        Assert.Equal("GROWTH", Assert.Single(formula.Functions).UpperName);
        // The used function brings its own series, uscpi, which stays out of the formula's own
        // identifier list.
        Assert.Equal(new[] { "uscpi" }, formula.Functions.Single().Identifiers.Select(i => i.identifier.Name));
        Assert.True(formula.ReferencesDocumentVariable);
        // A formula with operators is not a single identifier, but a lone name in parentheses with
        // a revision is.
        Assert.False(formula.IsSingleItemIdentifier);
        Assert.True(Provider.Parse(Strict(), "(\"ih:mb:abc\"{2})").IsSingleItemIdentifier);
        Assert.Equal("usgdp", Assert.Single(Provider.Parse(Strict(context), "var:country").Identifiers).identifier.Name);
    }

    /// <summary>
    /// The cases are a trailing operator, an unknown function, growth with the wrong number of
    /// arguments, an undefined variable, and a vintage day that doesn't exist in its month.
    /// </summary>
    [Theory]
    [InlineData("usgdp +")]
    [InlineData("nosuch(usgdp)")]
    [InlineData("growth(usgdp, 2)")]
    [InlineData("var:unknown * 2")]
    [InlineData("usgdp{2020-02-30}")]
    public void StrictParsingRejectsBadFormulas(string text)
    {
        var (context, _) = Library("growth(x) = x * 2");
        Assert.Throws<ParseException>(() => Provider.Parse(Strict(context), text));
    }

    [Fact]
    public void ContextCanForbidRevisionsAndMacros()
    {
        // The context turns off revisions and macros, so both are rejected even though the syntax
        // is valid.
        var context = new NoRevisionsOrMacrosContext(Library("scaled(x) = x * usfx").Library);
        Assert.Throws<ParseException>(() => Provider.Parse(Strict(context), "usgdp{3}"));
        Assert.Throws<ParseException>(() => Provider.Parse(Strict(context), "#rebase(usgdp, 100)"));
        // Without FailFast the same breach is collected in Errors instead of thrown.
        Assert.NotEmpty(Provider.Parse(new ParseFormulaConfiguration { Context = context }, "usgdp{3} + 1").Errors);
    }

    [Fact]
    public void FormatRenamesSeriesAndKeepsTheRest()
    {
        // The parse is non-strict and has no context, so Lag needs no library. The two spaces
        // after the semicolon survive Format unchanged.
        var formula = Provider.Parse(new ParseFormulaConfiguration(), "base = usgdp{3};  base / Lag(usgdp, 4) * \"old cpi\"");

        // Renaming puts quotes around a name that contains a space and removes them from cpi. The
        // {3} on the renamed identifier stays in place.
        Assert.Equal("base = \"new gdp\"{3};  base / Lag(\"new gdp\", 4) * cpi",
            formula.Format(new Dictionary<ItemIdentifier, string> { [new ItemIdentifier("usgdp")] = "new gdp", [new ItemIdentifier("\"old cpi\"")] = "cpi" }));
        // Only the identifier with release 3 matches the key, and its revision is rewritten to the
        // 5 passed in. The unrevised usgdp inside Lag isn't matched and is left alone.
        Assert.Equal("base = usgdp{5};  base / Lag(usgdp, 4) * \"old cpi\"",
            formula.Format(new Dictionary<ItemIdentifier, string> { [new ItemIdentifier("usgdp", new Revision(3))] = "usgdp" }, new Revision(5)));

        // This time the keys are parse-tree nodes, each mapped to its identifier's upper-cased
        // name without prefix.
        var byNode = formula.Identifiers.ToDictionary(i => i.node, i => i.identifier.NameWithoutPrefix.ToUpperInvariant()) as IReadOnlyDictionary<IParseTree, string>;
        // With fullExpression false the declaration is left out. escapeEverything quotes every
        // renamed name, and base stays as it is because it is a variable.
        Assert.Equal("base / Lag(\"USGDP\", 4) * \"OLD CPI\"", formula.Format(byNode, fullExpression: false, escapeEverything: true, ignoreRevisions: true));
    }

    [Fact]
    public void FunctionDefinitionsReadTheirParametersAndBody()
    {
        // Names match without regard to case: Spread is looked up as SPREAD, and double calls it
        // as spread. Lookup also takes the argument count.
        var (_, library) = Library("Spread(a, b) = (a - b) * usfx", "double(a) = spread(a, 0) * 2");
        var spread = library.Lookup("SPREAD", 2);
        var twice = library.Lookup("DOUBLE", 1);

        Assert.Equal(new[] { "a", "b" }, spread.Parameters);
        Assert.Equal("usfx", Assert.Single(spread.Identifiers).identifier.Name);
        // double's body calls spread, so its one used function is the same instance that Lookup
        // returned.
        Assert.Same(spread, Assert.Single(twice.UsedFunctions));
        Assert.Equal("lib", twice.SourceId);
        // A repeated parameter name is refused, and ThrowOnError turns that into a ParseException.
        Assert.Throws<ParseException>(() => Provider.ParseFunction(new ParseFunctionConfiguration { ThrowOnError = true }, null, null, new FunctionDefinition("", "f(a, a) = a", "")));
    }

    [Fact]
    public void EvaluationBindsVariablesParametersAndListMembers()
    {
        var (context, _) = Library("pick(a, b) = b");
        var gdp = new ObservationValueCollection(new[] { new ObservationValue(1), new ObservationValue(2) }, 0);
        var cpi = new ObservationValueCollection(new[] { new ObservationValue(3) }, 1);
        var evaluation = new FunctionEvaluationContext(new SeriesCalendar(0, 2), null, CancellationToken.None);

        // x = pick(usgdp, uscpi) yields uscpi, and pick(x, x) returns x, so the result is the very
        // cpi collection passed in.
        var formula = Provider.Parse(Strict(context), "x = pick(usgdp, uscpi); pick(x, x)");
        var inputs = formula.Identifiers.ToDictionary(i => i.node, i => (object)(i.identifier.Name == "usgdp" ? gdp : cpi));
        Assert.Same(cpi, formula.Evaluate(evaluation, inputs, null));

        // A list gives one result per member; a member without data gives none.
        var list = Provider.Parse(Strict(context), "pick(usgdp, var:rate)");
        // var:rate adds no identifier, so usgdp is the only input node.
        var node = list.Identifiers.Single().node;
        // Giving the node a list of collections makes the result a list with one entry per member.
        // The second member is null.
        var results = (List<ObservationValueCollection>)list.Evaluate(evaluation, new Dictionary<IParseTree, object> { [node] = new List<ObservationValueCollection> { gdp, null } }, null);
        // pick returns its second argument, the variable's value 2, spread over both periods of
        // the calendar.
        Assert.Equal(new[] { 2.0, 2.0 }, results[0].Select(v => v.Value));
        Assert.Null(results[1]);

        // EvaluateLists combines string sets per node. The test expects every member's set to gain
        // the single set's stale next to its own entries.
        var errors = (List<HashSet<string>>)list.EvaluateLists<string>(new Dictionary<IParseTree, object>
        {
            [node] = new List<HashSet<string>> { new(), new() { "no data" } },
            [formula.Identifiers[0].node] = new HashSet<string> { "stale" },
        }, null);
        Assert.Equal(new[] { new[] { "stale" }, new[] { "no data", "stale" } }, errors.Select(e => e.OrderBy(x => x).ToArray()));
    }

    // As the formula analysis's context forbids them.
    private sealed class NoRevisionsOrMacrosContext : FormulaParseContext
    {
        public NoRevisionsOrMacrosContext(IFunctionProvider functions) : base(functions, Variables)
        {
        }

        /// <summary>
        /// Returning false here makes parsing reject a revision suffix, and AllowMacro does the
        /// same for macros.
        /// </summary>
        public override bool AllowRevision => false;

        public override bool AllowMacro => false;
    }
}
