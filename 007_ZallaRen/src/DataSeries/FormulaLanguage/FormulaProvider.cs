/*
 * Turns formula text and user function definitions into parsed, analyzed objects. Each entry point
 * builds an ANTLR lexer and parser that report to one shared error listener, runs the grammar's
 * start rule, and then hands the tree to FormulaSemantics for analysis. In fail-fast mode the
 * parser stops at the first error by throwing ParseCanceledException, which is turned into a
 * ParseException. Otherwise syntax errors are collected, and whether they are thrown depends on
 * the configuration.
 */
using System.Collections.Generic;
using Antlr4.Runtime;
using Antlr4.Runtime.Misc;
using ZallaRen.Common.AntlrHelpers;

namespace ZallaRen.DataSeries.FormulaLanguage
{
    /// <summary>
    /// Reads formulas and user function definitions of the formula language.
    /// </summary>
    public class FormulaProvider
    {
        private readonly IBuiltInFunctionProvider? m_builtInFunctionProvider;

        public FormulaProvider(IBuiltInFunctionProvider builtInFunctionProvider)
        {
            m_builtInFunctionProvider = builtInFunctionProvider;
        }

        /// <summary>
        /// Reads a formula: declarations ending in ';', then one expression.
        /// </summary>
        /// <exception cref="ParseException">The formula has errors and
        /// <see cref="ParseFormulaConfiguration.FailFast"/> is set.</exception>
        public ParsedFormula Parse(ParseFormulaConfiguration configuration, string text)
        {
            // One listener serves both lexer and parser, so its Errors list holds lexical and
            // syntax errors together.
            var errorListener = new ErrorListener<ErrorData>(ErrorData.Create);
            var parser = CreateParser(text, errorListener, configuration.FailFast);
            FormulaLanguageParser.FormulaContext tree;
            try
            {
                tree = parser.formula();
            }
            catch (ParseCanceledException e)
            {
                throw Bailed(errorListener, e);
            }

            // Syntax errors throw here only in fail-fast mode; otherwise the tree that the parser
            // recovered is analyzed anyway.
            ThrowOnErrors(configuration.FailFast, errorListener.Errors);
            var semantics = new FormulaSemantics(configuration.Context, m_builtInFunctionProvider, configuration.RequireExactFunctionMatches, configuration.FailFast);
            semantics.AnalyzeFormula(tree);
            return new ParsedFormula(text, tree, semantics, m_builtInFunctionProvider);
        }

        /// <summary>
        /// Reads a user function from its definition, <c>name(parameter, ...) = expression</c>.
        /// </summary>
        /// <exception cref="ParseException">The definition has errors and
        /// <see cref="ParseFunctionConfiguration.ThrowOnError"/> or
        /// <see cref="ParseFunctionConfiguration.FailFast"/> is set.</exception>
        public ParsedFunction ParseFunction(ParseFunctionConfiguration configuration, string? sourceId, string? sourceName, FunctionDefinition definition)
        {
            var errorListener = new ErrorListener<ErrorData>(ErrorData.Create);
            // A missing expression is parsed as empty text rather than passing null to the input
            // stream.
            var parser = CreateParser(definition.Expression ?? string.Empty, errorListener, configuration.FailFast);
            FormulaLanguageParser.SingleFunctionDeclarationContext tree;
            try
            {
                tree = parser.singleFunctionDeclaration();
            }
            catch (ParseCanceledException e)
            {
                throw Bailed(errorListener, e);
            }

            // A function definition throws on errors when either flag is set; otherwise the
            // function is returned despite its errors.
            var throwOnError = configuration.ThrowOnError || configuration.FailFast;
            ThrowOnErrors(throwOnError, errorListener.Errors);
            // Analysis of a user function always requires exact function matches, while for a
            // formula this setting comes from the configuration.
            var semantics = new FormulaSemantics(configuration.Context, m_builtInFunctionProvider, true, configuration.FailFast);
            var function = semantics.AnalyzeFunction(tree.functionDeclaration(), definition, sourceId, sourceName);
            // A second check, for the errors that analysis recorded on the function.
            ThrowOnErrors(throwOnError, function.Errors);
            return function;
        }

        private static FormulaLanguageParser CreateParser(string text, ErrorListener<ErrorData> errorListener, bool failFast)
        {
            var lexer = new FormulaLanguageLexer(new AntlrInputStream(text));
            // The default listeners are removed so that errors reach only the shared listener and
            // are not also printed to the console.
            lexer.RemoveErrorListeners();
            lexer.AddErrorListener(errorListener);
            var parser = new FormulaLanguageParser(new CommonTokenStream(lexer));
            parser.RemoveErrorListeners();
            parser.AddErrorListener(errorListener);
            if (failFast)
            {
                // BailErrorStrategy throws ParseCanceledException at the first syntax error
                // instead of recovering.
                parser.ErrorHandler = new BailErrorStrategy();
            }

            return parser;
        }

        private static ParseException Bailed(ErrorListener<ErrorData> errorListener, ParseCanceledException exception)
        {
            // Errors the listener already holds are used as they are; the bail strategy can throw
            // without reporting to listeners, so otherwise the error is built from the offending
            // token of the wrapped RecognitionException, or is a generic error at position 0 when
            // there is no token.
            if (errorListener.Errors.Count > 0)
            {
                return new ParseException(errorListener.Errors);
            }

            var token = (exception.InnerException as RecognitionException)?.OffendingToken;
            var error = token != null
                ? new ErrorData("Unexpected '" + token.Text + "'", token)
                : new ErrorData(0, 0, "Syntax error", null, null);
            return new ParseException(new[] { error });
        }

        private static void ThrowOnErrors(bool throwOnError, IReadOnlyCollection<ErrorData> errors)
        {
            if (throwOnError && errors.Count > 0)
            {
                throw new ParseException(errors);
            }
        }
    }
}
