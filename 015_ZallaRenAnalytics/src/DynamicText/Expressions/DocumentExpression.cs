/*
 * Resolves a document-data property named in dynamic text to a date or string value.
 * PrepareOverride reads the name from the parse tree, records the reference, and sets ResultType
 * from the property metadata. It reports a missing or disabled property as a text error, and on
 * the pass after preparation it fills an annotation with the description and, when asked, a
 * sample. EvaluateCore depends on the PropertyName and ResultType set during preparation, so it
 * must run after PrepareOverride. TryGetSuggestionSource offers the list of visible document
 * properties when the cursor is on the property name or on whitespace after the expression-type
 * token.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Communication;
using Antlr4.Runtime;
using Antlr4.Runtime.Tree;

namespace ZallaRen.Analytics.DynamicText.Expressions
{
    internal sealed class DocumentExpression : Expression
    {
        public DocumentExpression(DynamicTextParser.ExpressionContext context, Dictionary<IRuleNode, Annotation> annotations)
            : base(ExpressionType.Document, annotations)
        {
            Context = context;
        }

        /// <summary>
        /// Parse-tree node of the whole expression; its property() child is null when the text
        /// names no property.
        /// </summary>
        private DynamicTextParser.ExpressionContext Context { get; }
        /// <summary>
        /// Set only by PrepareOverride; null means no property name was parsed, and EvaluateCore
        /// then yields null.
        /// </summary>
        private string PropertyName { get; set; }

        protected override async Task PrepareOverride(IExpressionContext context, CachePreference cachePreference, CancellationToken cancellationToken)
        {
            var property = Context.property();
            // A missing property node or token gives null here, and preparation stops without
            // reporting an error.
            PropertyName = property?.PROPERTY()?.Symbol.Text;
            if (PropertyName == null)
            {
                return;
            }

            // The reference is recorded before the metadata lookup, so an unknown name is still
            // registered.
            context.ReferenceDocumentData(PropertyName);
            
            if (context.DocumentDataMetadata.TryGetValue(PropertyName, out var propertyData))
            {
                // This type selects the branch taken in EvaluateCore.
                ResultType = propertyData.PropertyType;
            }
            else
            {
                // Returning here leaves ResultType unset and creates no annotation.
                ReportError(new TextErrorData($"Property {PropertyName} not found.", Context.property(), TextError.PropertyNotFound));
                return;
            }

            if (context.DisabledProperties.TryGetValue(PropertyName, out var disabledError))
            {
                // A disabled property is reported, but preparation goes on, so ResultType and the
                // annotation are still set.
                ReportError(new TextErrorData(disabledError, Context.property().PROPERTY().Symbol));
            }

            // NOTE!!! Evaluation after this point creates annotations!

            if (context.PrepareDone)
            {
                // The annotation is keyed by the property node and shows the metadata description
                // as its name.
                var annotation = GetOrCreateAnnotation(property);
                annotation.PropertyName = propertyData.Description;

                if (context.CreateSample)
                {
                    // The sample is this expression's own evaluated value, computed only when the
                    // context asks for samples.
                    annotation.PropertySample = await Evaluate(context, cancellationToken).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Yields null when no name was parsed or the document data lacks the key. Otherwise the
        /// prepared ResultType picks the wrapper. For example, with ResultType String and stored
        /// value "Q3", the result is a StringValue holding one element, "Q3".
        /// </summary>
        internal override PropertyValues.PropertyValue EvaluateCore(IExpressionContext context)
        {
            if (PropertyName == null || !context.DocumentData.TryGetValue(PropertyName, out var resultValue))
            {
                return null;
            }

            switch (ResultType)
            {
                case TypeCode.DateTime:
                    if (resultValue == null)
                    {
                        return null;
                    }
                    // The stored value must be a boxed DateTime; it is wrapped as a single date
                    // with the "d" format string.
                    return new PropertyValues.DateValue(this, null, null, null, new[] { (DateTime)resultValue }, "d");
                case TypeCode.String:
                    // A string collection is passed through as several lines; any other value is
                    // cast to a single string.
                    if (resultValue is IReadOnlyCollection<string> resultValueMultiLine)
                    {
                        return new PropertyValues.StringValue(this, null, null, resultValueMultiLine);
                    }
                    else
                    {
                        return new PropertyValues.StringValue(this, null, null, new[] { (string)resultValue });
                    }
                default:
                    // Any other ResultType, including one never set because preparation stopped
                    // early, ends up here.
                    throw new InvalidOperationException("Unhandled property type.");
            }
        }

        public override SuggestionSource TryGetSuggestionSource(int offset, bool force, IExpressionContext context)
        {
            if (Context == null)
            {
                return null;
            }

            var property = Context.property();
            // The property range counts the position just after its last character, so a name
            // spanning 5..8 matches offsets 5 through 9. The suggestion then replaces text from
            // the name's start, passing the typed name along.
            if (property != null && property.Start.StartIndex <= offset && property.Stop.StopIndex + 1 >= offset)
            {
                return new DocumentSuggestionSource(context, property.Start.StartIndex, property.GetText());
            }

            var expressionType = Context.EXPRESSION_TYPE();
            if (expressionType == null)
            {
                return null;
            }

            var stream = Context.Start.InputStream;
            // The full input text is read so that characters before the cursor can be inspected.
            var text = stream.GetText(new Antlr4.Runtime.Misc.Interval(0, stream.Size));
            
            // Suggestions are offered only when the character just before the cursor is a space.
            if (text[offset - 1] != ' ')
            {
                return null;
            }

            // Walks back from the cursor, and every character after the expression-type token must
            // be a space. For example, with the token ending at 2 and the cursor at 5, positions 4
            // and 3 must be spaces before position 2 stops the scan.
            for (int i = offset - 1; i >= 0; i--)
            {
                var c = text[i];
                if (i <= expressionType.Symbol.StopIndex)
                {
                    break;
                }
                if (c != ' ')
                {
                    return null;
                }
            }

            // Nothing is typed yet, so suggestions insert at the cursor with empty existing text.
            return new DocumentSuggestionSource(context, offset, String.Empty);
        }

        private sealed class DocumentSuggestionSource : SuggestionSource
        {
            private readonly IExpressionContext m_context;
            private readonly int m_offset;
            private readonly string m_text;

            public DocumentSuggestionSource(IExpressionContext context, int offset, string text)
            {
                m_context = context;
                m_offset = offset;
                m_text = text;
            }

            public override Task<(int, string, IReadOnlyCollection<(string, string, string)>)> LoadSuggestions(CancellationToken cancellationToken)
            {
                // Hidden properties are left out; each entry is (name, description, null), sorted
                // by name, and the full list is returned together with the offset and the typed
                // text.
                var suggestions = m_context.DocumentDataMetadata
                    .Where(p => !p.Value.Hidden)
                    .Select(pair => (pair.Value.Name, pair.Value.Description, (string)null))
                    .OrderBy(t => t.Name)
                    .ToList();

                return Task.FromResult((m_offset, m_text, (IReadOnlyCollection<(string, string, string)>)suggestions));
            }
        }
    }
}
