/*
 * Parses dynamic-text templates with an ANTLR lexer and parser, then walks the resulting tree with
 * a validation visitor that builds one Expression per typed expression node, records its
 * parameters and annotations, and attaches errors to it. Parse chooses the path: with descriptions
 * off and the invariant culture it reuses a cached tree for text that parsed cleanly before, and
 * otherwise it parses directly. ParseCore sets up the lexer and parser, picks the error strategy
 * and applies the ThrowOnError checks after parsing and again after validation. Metadata
 * expressions receive the provider's catalog, attribute, definition and title sources through the
 * visitor.
 */
using ZallaRen.Analytics.DynamicText.Expressions;
using ZallaRen.Common;
using ZallaRen.Common.AntlrHelpers;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;
using Antlr4.Runtime;
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace ZallaRen.Analytics.DynamicText
{
    /// <summary>
    /// The parse cache is a ConcurrentDictionary and its size counter is updated with Interlocked,
    /// so concurrent Parse calls can read from it and add to it.
    /// </summary>
    public sealed class DynamicTextProvider
    {
        /// <summary>
        /// Reaching this count clears the whole cache at once instead of evicting single entries,
        /// so the next add after 4096 successful entries starts from an empty cache.
        /// </summary>
        private const int MaxParseCacheSize = 4096;

        /// <summary>
        /// Keyed by the exact source text with ordinal comparison, so texts that differ only in
        /// letter case get separate entries.
        /// </summary>
        private readonly ConcurrentDictionary<string, ParsedText> m_parseCache =
            new ConcurrentDictionary<string, ParsedText>(StringComparer.Ordinal);
        /// <summary>
        /// Counts successful TryAdd calls since the last clear; ParseAndCache compares it with
        /// MaxParseCacheSize.
        /// </summary>
        private int m_parseCacheSize;

        private readonly IEntityCatalog m_entityCatalog;
        private readonly IDictionaryAttributeCollectionSource m_attributeSource;
        private readonly IEntityDefinitionCollectionSource m_definitionSource;
        private readonly ITitleGenerator m_titleGenerator;
        private readonly ILogger m_logger;

        public DynamicTextProvider(
                IEntityCatalog entityCatalog,
                IDictionaryAttributeCollectionSource attributeSource,
                IEntityDefinitionCollectionSource definitionSource,
                ITitleGenerator titleGenerator,
                ILogger logger)
        {
            m_entityCatalog = entityCatalog;
            m_attributeSource = attributeSource;
            m_definitionSource = definitionSource;
            m_titleGenerator = titleGenerator;
            m_logger = logger;
        }

        /// <summary>
        /// The cache key is the text alone, so FailFast and ThrowOnError of a later call do not
        /// affect which cached tree is reused.
        /// </summary>
        public ParsedText Parse(ParseConfiguration configuration, string text)
        {
            // CultureInfo does not overload ==, so this is a reference comparison with the
            // CultureInfo.InvariantCulture instance; a separately constructed invariant culture
            // takes the uncached path.
            if (!configuration.PopulateDescriptions && configuration.Culture == CultureInfo.InvariantCulture)
            {
                if (m_parseCache.TryGetValue(text, out var cached))
                {
                    // Expressions and annotations are mutable, so the visitor is run again on the
                    // cached tree and each caller gets its own Expression objects instead of
                    // sharing the cached ones.
                    return ReparseFromCachedTree(cached, configuration);
                }

                return ParseAndCache(configuration, text);
            }

            return ParseCore(configuration, text);
        }

        /// <summary>
        /// Only the tree, the stored listener errors and the source text come from the cache; the
        /// annotation and expression dictionaries are newly built.
        /// </summary>
        private ParsedText ReparseFromCachedTree(ParsedText cached, ParseConfiguration configuration)
        {
            ValidationPhaseVisitor visitor = new ValidationPhaseVisitor(this, configuration.Culture, m_logger);
            cached.Context.Accept(visitor);
            return new ParsedText(cached.Context, visitor.Annotations, visitor.Expressions, cached.Errors, cached.SourceText);
        }

        private ParsedText ParseAndCache(ParseConfiguration configuration, string text)
        {
            var result = ParseCore(configuration, text);
            // A result is cached only when the listener recorded no errors and no expression has
            // errors, PropertyNotFound included, so faulty text is lexed and parsed again on every
            // call.
            if ((result.Errors == null || result.Errors.Count == 0) && !result.Expressions.Values.Any(static e => e.Errors?.Count > 0))
            {
                if (m_parseCacheSize >= MaxParseCacheSize)
                {
                    // Clearing first and then resetting the counter lets the add below start a new
                    // fill cycle.
                    m_parseCache.Clear();
                    System.Threading.Interlocked.Exchange(ref m_parseCacheSize, 0);
                }

                // TryAdd fails when another call has already stored the same text, and then the
                // counter is left unchanged.
                if (m_parseCache.TryAdd(text, result))
                {
                    System.Threading.Interlocked.Increment(ref m_parseCacheSize);
                }
            }

            return result;
        }

        private ParsedText ParseCore(ParseConfiguration configuration, string text)
        {
            // One listener is shared by the lexer and the parser, so lexical and syntax errors end
            // up in the same Errors list.
            ErrorListener<TextErrorData> errorListener = new ErrorListener<TextErrorData>(
                tuple => new TextErrorData(tuple.Item1, tuple.Item2, tuple.Item3, tuple.Item4,
                    tuple.Item4, tuple.Item5));

            try
            {
                DynamicTextLexer lexer = new DynamicTextLexer(new StringStream(text), null, null);
                // Removing the default listeners keeps ANTLR from writing errors to the console
                // and sends them only to the shared listener.
                lexer.RemoveErrorListeners();
                lexer.AddErrorListener(errorListener);
                DynamicTextParser parser = new DynamicTextParser(new CommonTokenStream(lexer), null, null);
                
                parser.RemoveErrorListeners();
                parser.AddErrorListener(errorListener);
                // The bailing strategy throws BailException at the first syntax error, which the
                // catch below turns into an error-only result; the other strategy lets parsing go
                // on past errors.
                if (configuration.FailFast)
                {
                    parser.ErrorHandler = new ReportingBailErrorStrategy();
                }
                else
                {
                    parser.ErrorHandler = new DynamicTextErrorStrategy();
                }
                DynamicTextParser.DynamicTextContext context = parser.dynamicText();
                // Passing null expressions here means only lexer and parser errors are checked,
                // before any validation has run.
                CheckThrowOnError(configuration.ThrowOnError, errorListener, null);

                ValidationPhaseVisitor visitor = configuration.PopulateDescriptions
                    ? new AnnotatingValidationPhaseVisitor(this, configuration.Culture, m_logger)
                    : new ValidationPhaseVisitor(this, configuration.Culture, m_logger);
                context.Accept(visitor);
                // This second check adds the errors that the visitor attached to individual
                // expressions.
                CheckThrowOnError(configuration.ThrowOnError, errorListener, visitor.Expressions);
                // The listener errors are stored on the result; expression-level errors stay on
                // their Expression objects.
                return new ParsedText(context, visitor.Annotations, visitor.Expressions, errorListener.Errors, text);
            }
            catch (BailException)
            {
                CheckThrowOnError(configuration.ThrowOnError, errorListener, null);
                // After a bail there is no usable tree, so the result carries only the collected
                // errors.
                return new ParsedText(errorListener.Errors);
            }
        }

        /// <summary>
        /// Does nothing when throwOnError is false; otherwise it throws a ParseException listing
        /// the listener errors first and then every expression error, but only if at least one
        /// error exists.
        /// </summary>
        private static void CheckThrowOnError(bool throwOnError, IErrorListener<TextErrorData> errorListener, Dictionary<DynamicTextParser.ExpressionContext, Expression> expressions)
        {
            if (throwOnError)
            {
                if (errorListener.Errors.Count > 0 || (expressions != null && expressions.Values.Any(static e => e.Errors?.Count > 0)))
                {
                    List<ErrorData> errors = new List<ErrorData>(errorListener.Errors);
                    if (expressions != null)
                    {
                        errors.AddRange(expressions.Values.SelectMany(static e => e.Errors ?? Enumerable.Empty<ErrorData>()));
                    }
                    throw new ParseException(errors);
                }
            }
        }

        /// <summary>
        /// Reports the offending token through the listeners before stopping, so the shared
        /// listener holds an error when ParseCore catches the BailException.
        /// </summary>
        private sealed class ReportingBailErrorStrategy : DynamicTextErrorStrategy
        {
            public override IToken RecoverInline(Parser recognizer)
            {
                // Reporting here sends the error to the shared listener before the exception
                // unwinds the parser.
                ReportUnwantedToken(recognizer);

                InputMismatchException e = new InputMismatchException(recognizer);
                // Every context from the current rule up to the root gets the same exception, so
                // each enclosing node records the failure.
                for (ParserRuleContext context = recognizer.Context; context != null; context = (ParserRuleContext)context.Parent)
                {
                    context.exception = e;
                }

                throw new BailException(e);
            }

            /// <summary>
            /// Recovery is replaced with a bail: the exception is stored on every enclosing context
            /// and then rethrown as BailException.
            /// </summary>
            public override void Recover(Parser recognizer, RecognitionException e)
            {
                for (ParserRuleContext context = recognizer.Context; context != null; context = (ParserRuleContext)context.Parent)
                {
                    context.exception = e;
                }

                throw new BailException(e);
            }

            /// <summary>
            /// Left empty so the parser makes no resynchronizing attempt before subrules; errors
            /// come up only when matching fails.
            /// </summary>
            public override void Sync(Parser recognizer)
            {
            }
        }

        /// <summary>
        /// Visit results are bools: DefaultResult is true and ShouldVisitNextChild returns the
        /// current result, so a child that returns false stops the visit of its remaining siblings.
        /// m_expression is set only while VisitExpression is running, and the property and
        /// parameter handlers rely on being called inside it.
        /// </summary>
        private class ValidationPhaseVisitor : DynamicTextParserBaseVisitor<bool>
        {
            private readonly DynamicTextProvider m_provider;
            private readonly CultureInfo m_culture;
            private readonly ILogger m_logger;
            /// <summary>
            /// The expression now being validated; VisitExpression clears it again in its finally
            /// block.
            /// </summary>
            private Expression m_expression;

            /// <summary>
            /// The same dictionary is passed to every Expression built here, so the visitor and the
            /// expressions write annotations into one shared map.
            /// </summary>
            public Dictionary<IRuleNode, Annotation> Annotations { get; } = new Dictionary<IRuleNode, Annotation>();
            public Dictionary<DynamicTextParser.ExpressionContext, Expression> Expressions { get; } = new Dictionary<DynamicTextParser.ExpressionContext, Expression>();

            /// <summary>
            /// Parameters already seen in the current expression, used to report duplicates;
            /// VisitExpression clears it for each expression.
            /// </summary>
            private readonly HashSet<ExpressionParameter> m_arguments = new HashSet<ExpressionParameter>();

            public ValidationPhaseVisitor(DynamicTextProvider provider, CultureInfo culture, ILogger logger)
            {
                m_provider = provider;
                m_culture = culture;
                m_logger = logger;
            }

            /// <summary>
            /// Picks the Expression subclass from the type token ("c" document, "s" metadata, "v"
            /// variable, ignoring case), stores it under the node, checks for a required property
            /// and then visits the children.
            /// </summary>
            public override bool VisitExpression(DynamicTextParser.ExpressionContext context)
            {
                string expressionType = context.EXPRESSION_TYPE()?.Symbol.Text;
                // Cleared before the null check, so parameters from an earlier expression never
                // count as duplicates here.
                m_arguments.Clear();
                if (expressionType == null)
                {
                    // Without a type token nothing is recorded and the children are not visited.
                    return true;
                }
                try
                {
                    //Check type exists
                    if (String.Equals(expressionType, "c", StringComparison.OrdinalIgnoreCase))
                    {
                        m_expression = new DocumentExpression(context, Annotations);
                    }
                    else if (String.Equals(expressionType, "s", StringComparison.OrdinalIgnoreCase))
                    {
                        m_expression = new MetadataExpression(context, Annotations, m_provider.m_titleGenerator, m_provider.m_attributeSource, m_provider.m_definitionSource, m_provider.m_entityCatalog, m_logger);
                    }
                    else if (String.Equals(expressionType, "v", StringComparison.OrdinalIgnoreCase))
                    {
                        m_expression = new VariableExpression(context, Annotations);
                    }
                    else
                    {
                        // Unknown types still get an entry in Expressions, so the error reported
                        // below reaches callers through that entry.
                        m_expression = new InvalidExpression();
                    }

                    Expressions[context] = m_expression;

                    if (m_expression.ExpressionType == ExpressionType.Invalid)
                    {
                        m_expression.ReportError(new TextErrorData("Not a valid expression type " + expressionType, context.EXPRESSION_TYPE().Symbol));
                        // Returning here skips the children, so the properties and parameters of
                        // an invalid expression are not validated.
                        return true;
                    }

                    // A missing property on a document or variable expression is reported, but the
                    // children are still visited below.
                    if (m_expression.ExpressionType == ExpressionType.Document
                        && context.property() == null)
                    {
                        m_expression.ReportError(new TextErrorData("Must specify property.", context.EXPRESSION_TYPE().Symbol));
                    }
                    else if (m_expression.ExpressionType == ExpressionType.Variable
                        && context.property() == null)
                    {
                        m_expression.ReportError(new TextErrorData("Must specify variable.", context.EXPRESSION_TYPE().Symbol));
                    }
                    base.VisitExpression(context);
                    return true;
                }
                finally
                {
                    // Clearing in finally makes sure a later visit never writes to an expression
                    // that has already finished.
                    m_expression = null;
                }
            }

            /// <summary>
            /// For document expressions only a plain property is accepted: an index, a dot or a
            /// nested property reports PropertyNotFound and returns false, which stops the visit of
            /// the following siblings. For the other types the index is validated and the children
            /// are visited.
            /// </summary>
            public override bool VisitProperty(DynamicTextParser.PropertyContext context)
            {
                if (m_expression.ExpressionType == ExpressionType.Document)
                {
                    if (context.INDEX() != null
                        || context.DOT() != null
                        || context.property() != null)
                    {
                        m_expression.ReportError(new TextErrorData("Property '" + context.GetText() + "' not found.", context, TextError.PropertyNotFound));
                        return false;
                    }

                    return true;
                }
                ITerminalNode index = context.INDEX();
                if (index != null && TryValidateIndex(index, out var annotation))
                {
                    // The annotation is stored only when validation succeeds; on failure the error
                    // is already on the expression.
                    Annotations[context] = annotation;
                }

                return base.VisitProperty(context);
            }

            /// <summary>
            /// Reads the index token without its first and last characters, so a token spanning
            /// positions 10 to 14 gives the text at 11 to 13. Index is set when that text parses as
            /// an integer, and PointInTime parsing is attempted in every case.
            /// </summary>
            private bool TryValidateIndex(ITerminalNode index, out Annotation annotation)
            {
                String indexText = index.Symbol.InputStream.GetText(Interval.Of(index.Symbol.StartIndex + 1, index.Symbol.StopIndex - 1));
                annotation = new Annotation();
                // NumberStyles.Integer with the configured culture allows surrounding whitespace
                // and a leading sign.
                if (int.TryParse(indexText, NumberStyles.Integer, m_culture, out int result))
                {
                    annotation.Index = result;
                }
                
                try
                {
                    annotation.PointInTime = new PointInTime(indexText, m_culture);
                }
                catch (Exception e) when(e is ArgumentException || e is FormatException || e is OverflowException)
                {
                    // Only argument, format and overflow exceptions are caught; the exception is
                    // kept in the error data and the annotation is discarded.
                    m_expression.ReportError(new TextErrorData("'" + indexText + "' is not a valid point in time.", index.Symbol, e));
                    return false;
                }

                return true;
            }

            /// <summary>
            /// A positional parameter counts as the Format parameter; its one token serves as both
            /// the error location and the value token.
            /// </summary>
            public override bool VisitParameter(DynamicTextParser.ParameterContext context)
            {
                var argument = context.ARGUMENT()?.Symbol.Text ?? context.QUOTED_ARGUMENT()?.Symbol.Text;
                var argumentSymbol = context.ARGUMENT()?.Symbol ?? context.QUOTED_ARGUMENT().Symbol;

                AnnotateArgument(context, argumentSymbol, argumentSymbol, ExpressionParameter.Format, argument);
                return true;
            }

            public override bool VisitNamedParameter(DynamicTextParser.NamedParameterContext context)
            {
                ExpressionParameter parameter;
                // Upper-casing with the invariant culture makes names such as "-pd" and "-PD"
                // equivalent.
                switch (context.PARAMETERNAME().Symbol.Text.ToUpperInvariant())
                {
                    case "-PD":
                        parameter = ExpressionParameter.PrefixDelimiter;
                        break;
                    case "-P":
                        parameter = ExpressionParameter.Prefix;
                        break;
                    case "-S":
                        parameter = ExpressionParameter.Suffix;
                        break;
                    case "-M":
                        parameter = ExpressionParameter.Missing;
                        break;
                    case "-F":
                        parameter = ExpressionParameter.Format;
                        break;
                    case "-D":
                        parameter = ExpressionParameter.Delimiter;
                        break;
                    case "-CT":
                        parameter = ExpressionParameter.ConditionTrue;
                        break;

                    case "-CF":
                        parameter = ExpressionParameter.ConditionFalse;
                        break;

                    default:
                        m_expression.ReportError(new TextErrorData($"Invalid parameter.", context.PARAMETERNAME().Symbol));
                        // Returning false stops the visit of the following siblings in this
                        // expression.
                        return false;
                }

                // A named parameter may have no value, and then both the argument text and the
                // value token are null.
                var value = context.parameter();
                var argument = value?.ARGUMENT()?.Symbol.Text ?? value?.QUOTED_ARGUMENT().Symbol.Text;
                var argumentSymbol = value?.ARGUMENT()?.Symbol ?? value?.QUOTED_ARGUMENT().Symbol;

                // Duplicates are reported at the parameter-name token, while format errors point
                // at the value token.
                AnnotateArgument(context, context.PARAMETERNAME().Symbol, argumentSymbol, parameter, argument);
                return true;
            }

            private void AnnotateArgument(IRuleNode node, IToken symbol, IToken valueSymbol, ExpressionParameter parameter, string argumentValue)
            {
                if (m_arguments.Contains(parameter))
                {
                    m_expression.ReportError(new TextErrorData("Duplicate argument.", symbol));
                    return;
                }

                String value = null;
                int? digits = null;
                if (parameter == ExpressionParameter.Format)
                {
                    if (argumentValue != null && argumentValue.StartsWith('@'))
                    {
                        String[] s = argumentValue.Split(StringConstants.ColonSeparator);
                        // Three or more parts, as in "@a:b:c", report an error and leave the group
                        // unset.
                        if (s.Length > 2)
                        {
                            m_expression.ReportError(new TextErrorData("Too many ':' characters in formatting group specification.", valueSymbol));
                        }
                        else if (s.Length > 0)
                        {
                            // Skip(1) passes over the '@'; only ASCII letters are allowed, and a
                            // bare "@" passes because All on an empty sequence is true.
                            if (s[0].Skip(1).All(c => (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z')))
                            {
                                if (s.Length > 1)
                                {
                                    // NumberStyles.None rejects signs and whitespace, so "+4" or "
                                    // 4" gets the digits-only error.
                                    if (int.TryParse(s[1], NumberStyles.None, CultureInfo.InvariantCulture, out int significantDigits))
                                    {
                                        if (significantDigits < 1 || significantDigits > 15)
                                        {
                                            m_expression.ReportError(new TextErrorData("Formatting group significant digits must be between 1 and 15.", valueSymbol));
                                        }
                                        else
                                        {
                                            value = argumentValue;
                                            digits = significantDigits;
                                        }
                                    }
                                    else
                                    {
                                        m_expression.ReportError(new TextErrorData("Formatting group digits must only contain numbers.", valueSymbol));
                                    }
                                }
                                else
                                {
                                    value = argumentValue;
                                }
                            }
                            else
                            {
                                m_expression.ReportError(new TextErrorData("Formatting group can only contain the letters a-z.", valueSymbol));
                            }
                        }
                    }
                    // Assigned even when value is null, so a Format value without '@' or with an
                    // invalid group leaves no format group.
                    m_expression.FormatGroupName = value;
                    m_expression.FormatGroupDigits = digits;
                }

                // The parameter is recorded even after a format-group error, so Parameters always
                // holds the raw text that was written.
                m_arguments.Add(parameter);
                m_expression.Parameters[parameter] = (argumentValue, valueSymbol);
                AnnotateArgumentOverride(node, parameter);
            }

            /// <summary>
            /// No-op hook that runs after each parameter is recorded; the annotating subclass
            /// overrides it.
            /// </summary>
            protected virtual void AnnotateArgumentOverride(IRuleNode node, ExpressionParameter parameter)
            {
            }

            protected override bool DefaultResult => true;

            protected override bool ShouldVisitNextChild(IRuleNode node, bool currentResult)
            {
                return currentResult;
            }
        }

        /// <summary>
        /// Used when PopulateDescriptions is set; gives each parameter node a display name, and for
        /// a named parameter the value node gets the same name as the name node.
        /// </summary>
        private sealed class AnnotatingValidationPhaseVisitor : ValidationPhaseVisitor
        {
            public AnnotatingValidationPhaseVisitor(DynamicTextProvider provider, CultureInfo culture, ILogger logger) : base(provider, culture, logger)
            {
            }

            protected override void AnnotateArgumentOverride(IRuleNode node, ExpressionParameter parameter)
            {
                if (node is DynamicTextParser.NamedParameterContext namedContext
                    && namedContext.parameter() != null)
                {
                    // The value node is a ParameterContext, not a NamedParameterContext, so this
                    // recursion goes only one level deep.
                    AnnotateArgumentOverride(namedContext.parameter(), parameter);
                }
                // Reuses an annotation already stored for the node so other fields on it are kept.
                if (!Annotations.TryGetValue(node, out Annotation annotation))
                {
                    annotation = new Annotation();
                    Annotations[node] = annotation;
                }

                switch (parameter)
                {
                    case ExpressionParameter.PrefixDelimiter:
                        annotation.PropertyName = "Prefix delimiter";
                        break;
                    case ExpressionParameter.Prefix:
                        annotation.PropertyName = "Prefix";
                        break;
                    case ExpressionParameter.Suffix:
                        annotation.PropertyName = "Suffix";
                        break;
                    case ExpressionParameter.Missing:
                        annotation.PropertyName = "Blank if missing";
                        break;
                    case ExpressionParameter.Format:
                        annotation.PropertyName = "Format";
                        break;
                    case ExpressionParameter.Delimiter:
                        annotation.PropertyName = "Delimiter";
                        break;
                    case ExpressionParameter.ConditionTrue:
                        annotation.PropertyName = "Condition true";
                        break;

                    case ExpressionParameter.ConditionFalse:
                        annotation.PropertyName = "Condition false";
                        break;

                    // Other parameter values leave PropertyName as it was.
                    default:
                        break;
                }
            }
        }
    }
}
