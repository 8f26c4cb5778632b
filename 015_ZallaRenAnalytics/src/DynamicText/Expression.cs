/*
 * Base type for one parsed dynamic-text expression: it holds its kind, the annotation map it
 * shares with the validating visitor, its errors and its parameter values keyed by
 * ExpressionParameter. Evaluate runs the subclass's EvaluateCore, and BuildText formats that
 * value, falls back to the Missing parameter when nothing is produced and joins the parts with
 * prefix, delimiter and suffix. Any error other than PropertyNotFound makes the text null.
 */
using ZallaRen.Analytics.DynamicText.PropertyValues;
using Antlr4.Runtime;
using Antlr4.Runtime.Tree;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Communication;

namespace ZallaRen.Analytics.DynamicText
{
    public abstract class Expression
    {
        /// <summary>
        /// Created on the first reported error; Errors returns null rather than an empty list until
        /// then, so readers check for null.
        /// </summary>
        private List<TextErrorData> m_errors;
        /// <summary>
        /// Created on the first read of Parameters; TryGetParam reads it without creating it.
        /// </summary>
        private Dictionary<ExpressionParameter, (string value, IToken token)> m_parameters;

        protected Expression(ExpressionType type, Dictionary<IRuleNode, Annotation> annotations)
        {
            ExpressionType = type;
            Annotations = annotations;
        }

        public ExpressionType ExpressionType { get; }
        public Dictionary<IRuleNode, Annotation> Annotations { get; }
        public TypeCode ResultType { get; protected set; }
        public IReadOnlyCollection<TextErrorData> Errors => m_errors;
        public void ReportError(TextErrorData error)
        {
            if (m_errors == null)
            {
                m_errors = new List<TextErrorData>();
            }
            m_errors.Add(error);
        }

        /// <summary>
        /// The first read allocates the dictionary, which the visitor then fills.
        /// </summary>
        public IDictionary<ExpressionParameter, (string value, IToken token)> Parameters =>
            m_parameters ?? (m_parameters = new Dictionary<ExpressionParameter, (string, IToken)>());

        private bool TryGetParam(ExpressionParameter p, out (string value, IToken token) value)
        {
            if (m_parameters == null)
            {
                value = default;
                return false;
            }
            return m_parameters.TryGetValue(p, out value);
        }

        internal bool TryGetPrefixDelimiter(out (string value, IToken token) value)
        {
            if (m_parameters == null)
            {
                value = default;
                return false;
            }
            return m_parameters.TryGetValue(ExpressionParameter.PrefixDelimiter, out value);
        }
        internal PropertyValue IntermediateResult { get; set; }
        public string FormatGroupName { get; set; }
        public int? FormatGroupDigits { get; set; }

        protected abstract Task PrepareOverride(IExpressionContext context, CachePreference cachePreference, CancellationToken cancellationToken);
        public Task Prepare(IExpressionContext context, CachePreference cachePreference, CancellationToken cancellationToken) => PrepareOverride(context, cachePreference, cancellationToken);

        /// <summary>
        /// Only PropertyNotFound errors are tolerated; any other error returns null without
        /// evaluating.
        /// </summary>
        public Task<string> Evaluate(IExpressionContext context, CancellationToken cancellationToken)
        {
            if ((Errors != null) && Errors.Any(static e => e.TextError != TextError.PropertyNotFound))
            {
                return Task.FromResult((string)null);
            }

            PropertyValue result = EvaluateCore(context);
            return BuildText(context, result, false, cancellationToken);
        }

        internal async Task<string> BuildText(IExpressionContext context, PropertyValue value, bool ignoreFormatErrors, CancellationToken cancellationToken)
        {
            // A null value skips formatting and goes straight to the Missing fallback.
            IReadOnlyCollection<string> result = value == null ? null : await value.FormatValue(context, ignoreFormatErrors, cancellationToken).ConfigureAwait(false);

            // Checked again after formatting, so any non-PropertyNotFound error present at this
            // point also yields null.
            if ((Errors != null) && Errors.Any(static e => e.TextError != TextError.PropertyNotFound))
            {
                return null;
            }

            if (result == null || result.Count == 0)
            {
                // With Missing given, an empty result becomes its unescaped text, or an empty
                // string when the parameter has no value; without Missing the result is null.
                if (TryGetParam(ExpressionParameter.Missing, out var missing))
                {
                    return (missing.value == null ? null : QuotedText.Unescape(missing.value)) ?? string.Empty;
                }

                return null;
            }

            return JoinResult(result);
        }

        internal abstract PropertyValue EvaluateCore(IExpressionContext context);

        public virtual SuggestionSource TryGetSuggestionSource(int offset, bool force, IExpressionContext context)
        {
            return null;
        }

        /// <summary>
        /// Reuses the annotation already stored for the node, or else creates one and stores it in
        /// the shared map.
        /// </summary>
        public Annotation GetOrCreateAnnotation(IRuleNode context)
        {
            if (!Annotations.TryGetValue(context, out Annotation annotation))
            {
                annotation = new Annotation();
                Annotations[context] = annotation;
            }

            return annotation;
        }

        /// <summary>
        /// Joins the formatted parts with the Delimiter parameter or ", " by default; a missing
        /// prefix or suffix adds nothing. Example: parts "a" and "b" with prefix "(" and suffix ")"
        /// give "(a, b)".
        /// </summary>
        private string JoinResult(IEnumerable<string> result)
        {
            string prefix = null;
            string suffix  = null;
            string delimiter = null;
            if (TryGetParam(ExpressionParameter.Prefix, out var prefixValue))
            {
                prefix = prefixValue.value == null ? null : QuotedText.Unescape(prefixValue.value);
            }

            if (TryGetParam(ExpressionParameter.Suffix, out var suffixValue))
            {
                suffix = suffixValue.value == null ? null : QuotedText.Unescape(suffixValue.value);
            }

            if (TryGetParam(ExpressionParameter.Delimiter, out var delimiterValue))
            {
                delimiter = delimiterValue.value == null ? null : QuotedText.Unescape(delimiterValue.value);
            }
            return prefix + string.Join(delimiter ?? ", ", result) + suffix;
        }
    }
}
