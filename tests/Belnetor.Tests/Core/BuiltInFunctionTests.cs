/*
 * Parses formulas with the built-in function provider and evaluates them over a monthly calendar,
 * binding every identifier in a formula to the one test series. Results are rounded to six
 * decimals. Missing values stay NaN, and Assert.Equal treats two NaN values as equal.
 */
using System;
using System.Linq;
using System.Threading;
using ZallaRen.Common.Entities;
using ZallaRen.DataSeries.FormulaLanguage;
using Xunit;

namespace Belnetor.Tests.Core;

// The built-in functions as a formula reaches them: FormulaProvider with the BuiltInFunctionProvider.
public class BuiltInFunctionTests
{
    private static readonly FormulaProvider Provider = new FormulaProvider(new BuiltInFunctionProvider());

    // Monthly from January 2020, observation numbers 0..11.
    private static readonly SeriesCalendar Monthly = new SeriesCalendar(SeriesCalendarFrequency.Monthly, Weekdays.FullWeek, new DateTime(2020, 1, 1), 0, 12);

    private static ObservationValueCollection Series(int start, params double[] values) => new ObservationValueCollection(values, start);

    private static double[] Evaluate(string text, ObservationValueCollection series)
    {
        var formula = Provider.Parse(new ParseFormulaConfiguration { FailFast = true, RequireExactFunctionMatches = true }, text);
        var inputs = formula.Identifiers.ToDictionary(i => i.node, i => (object)series);
        var result = (ObservationValueCollection)formula.Evaluate(new FunctionEvaluationContext(Monthly, null, CancellationToken.None), inputs, null);
        return result.Select(v => Math.Round(v.Value, 6)).ToArray();
    }

    [Fact]
    public void OperatorsAndWindowFunctionsWorkOnSeries()
    {
        var gdp = Series(0, 1, 2, 4, 8, double.NaN, 32);
        // Mean over two observations is NaN where the window is incomplete or holds the missing
        // value; index 1 gives (1 + 2) / 2 = 1.5. The missing value carries through arithmetic and
        // If, while AggregateSum passes over it and its total goes on to 15 + 32 = 47.
        Assert.Equal(new[] { double.NaN, 1.5, 3, 6, double.NaN, double.NaN }, Evaluate("Mean(gdp, 2)", gdp));
        Assert.Equal(new[] { double.NaN, 2, 4, 8, double.NaN, double.NaN }, Evaluate("gdp + Lag(gdp, 1) * 2 - gdp", gdp));
        Assert.Equal(new[] { 0.0, 0, 1, 1, double.NaN, 1 }, Evaluate("If(gdp > 3, 1, 0)", gdp));
        Assert.Equal(new[] { 1.0, 3, 7, 15, double.NaN, 47 }, Evaluate("AggregateSum(gdp)", gdp));
        Assert.Equal(new[] { 47.0 }, Evaluate("Sum(gdp)", gdp).Distinct());
    }

    [Fact]
    public void ScalarFormsGiveNumbersAndDateFunctionsReadTheCalendar()
    {
        var gdp = Series(0, 5, 7, 9);
        // Null0 turns Null's missing value into 0, so the product is 0 and does not make the sum
        // NaN, while Round(Pi(), 0) gives 3.
        Assert.Equal(new[] { 3.0 }, Evaluate("Round(Pi(), 0) + 0 * Null0(Null())", gdp).Distinct());
        Assert.Equal(new[] { 1.0, 2, 3 }, Evaluate("Month() + 0 * gdp", gdp).Take(3));
        // Date functions return observation numbers of the calendar: the fourth month is number 3,
        // and one year after the first month is 12.
        Assert.Equal(new[] { 3.0 }, Evaluate("Date(2020, 4, 15)", gdp).Distinct());
        Assert.Equal(new[] { 12.0 }, Evaluate("AddYears(Date(2020, 1, 1), 1)", gdp).Distinct());
        Assert.Equal(new[] { 2.0 }, Evaluate("EndValid(gdp)", gdp).Distinct());
        // EndValid gives the index of the last valid value, 2. StdDev divides by n - 1: squared
        // deviations 4, 0 and 4 from the mean 7 sum to 8, and 8 / 2 = 4, whose root is 2.
        Assert.Equal(new[] { 2.0 }, Evaluate("StdDev(gdp)", gdp).Distinct());
    }

    [Fact]
    public void JoinScaledNeedsAnOverlapAndUnknownFunctionsAreRejected()
    {
        var gdp = Series(0, 2, 4, double.NaN);
        Assert.Equal(new[] { 2.0, 4, double.NaN }, Evaluate("JoinScaled(gdp, gdp, 1)", gdp));
        // Null0 also makes the missing value zero, so the second series is all zeros, and
        // JoinScaled is expected to fail on it.
        Assert.Throws<FormulaEvaluationException>(() => Evaluate("JoinScaled(gdp, Null0(gdp) * 0, 1)", gdp));
        Assert.Throws<FormulaEvaluationException>(() =>
            Provider.Parse(new ParseFormulaConfiguration(), "NoSuchFunction(1)").Evaluate(new FunctionEvaluationContext(Monthly, null, CancellationToken.None), new System.Collections.Generic.Dictionary<Antlr4.Runtime.Tree.IParseTree, object>(), null));
    }
}
