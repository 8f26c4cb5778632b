/*
 * Turns the formula channels' expressions into parsed formulas before anything is evaluated. One
 * parse configuration, with the document's functions and variables as its context, serves every
 * channel. Each channel receives its outcome on its own object, while the functions used are
 * gathered on the calculation result.
 */
using System.Collections.Generic;
using System.Linq;
using ZallaRen.Common.AntlrHelpers;
using ZallaRen.DataSeries.FormulaLanguage;

namespace ZallaRen.Analytics.Analyses.Formula
{
    public partial class FormulaAnalysis
    {
        /// <summary>
        /// Reads each channel's expression with the document's functions and variables: the parsed
        /// formula and the identifiers it names, or the channel's error message. One bad formula
        /// does not stop the others.
        /// </summary>
        private void ParseExpressions(InternalData internalData, ProgressReportTracker tracker, CalculationResult result, List<InternalFormulaChannel> allChannels)
        {
            var configuration = new ParseFormulaConfiguration
            {
                Context = new FormulaAnalysisParseContext(result.GlobalState.Functions, internalData.DocumentVariables),
                FailFast = true,
                RequireExactFunctionMatches = true
            };

            // Progress has one step per channel. Tick runs after both the empty branch and the
            // parse branch, so the count of ticks always equals Steps.
            tracker.Steps = allChannels.Count;
            foreach (var channel in allChannels)
            {
                // Trim first, so a null expression or one of only whitespace counts as empty and
                // never reaches the parser.
                var expression = channel.Properties.SeriesExpression?.Trim();
                if (string.IsNullOrEmpty(expression))
                {
                    channel.ErrorMessage = "Empty expression.";
                }
                else
                {
                    try
                    {
                        var parsedFormula = m_formulaProvider.Parse(configuration, expression);
                        // A ParseException from Parse skips these lines, so a failing expression
                        // adds no functions and keeps no parsed formula.
                        result.AddUsedFunctions(parsedFormula.Functions);
                        channel.ParsedFormula = parsedFormula;
                        // Each identifier keeps its parse-tree node, whether it names a list, and
                        // its macro arguments copied into an array.
                        channel.ExpressionIdentifiers = parsedFormula.Identifiers
                            .Select(i => (i.node, i.identifier, i.identifier.IsList, i.macroArguments.ToArray()))
                            .ToList();
                    }
                    catch (ParseException e)
                    {
                        // Only the first reported error is shown, with its location. When the
                        // exception carries no error list, or an empty one, its own message is
                        // used instead.
                        channel.ErrorMessage = e.Errors?.FirstOrDefault()?.MessageWithLocationInfo ?? e.Message;
                    }
                }

                tracker.Tick();
            }
        }
    }
}
