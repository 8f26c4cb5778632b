/*
 * Resolves a variable reference in a dynamic-text expression. PrepareOverride reads the variable
 * name from the parse-tree context, checks that the variable exists and has an allowed type, and
 * reports an error if not. Once the context says preparation is done, it annotates the property
 * node with the variable's name and, on request, a sample value. EvaluateCore looks the variable
 * up again by the stored name and wraps its value in a typed PropertyValue, setting ResultType as
 * it goes. PrepareOverride must run first: until it stores VariableName, evaluation returns null.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Analytics.DynamicText.PropertyValues;
using Antlr4.Runtime.Tree;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using DateValue = ZallaRen.Analytics.DynamicText.PropertyValues.DateValue;
using IntValue = ZallaRen.Analytics.DynamicText.PropertyValues.IntValue;
using DoubleValue = ZallaRen.Analytics.DynamicText.PropertyValues.DoubleValue;
using StringValue = ZallaRen.Analytics.DynamicText.PropertyValues.StringValue;

namespace ZallaRen.Analytics.DynamicText.Expressions
{
    /// <summary>
    /// An expression containing a reference to a variable value.
    /// </summary>
    public class VariableExpression : Expression
    {
        /// <summary>
        /// Initializes a new instace of the <see cref="VariableExpression"/> class.
        /// </summary>
        /// <param name="context">The context of the expression.</param>
        /// <param name="annotations">The collection of annotations.</param>
        public VariableExpression(DynamicTextParser.ExpressionContext context, Dictionary<IRuleNode, Annotation> annotations)
            : base(ExpressionType.Variable, annotations)
        {
            Context = context;
        }
        
        /// <summary>
        /// Gets the context of the expression.
        /// </summary>
        private DynamicTextParser.ExpressionContext Context { get; }

        /// <summary>
        /// Gets or sets the name of the referenced variable.
        /// </summary>
        private string VariableName { get; set; }

        /// <summary>
        /// Allowed variable types.
        /// </summary>
        private static readonly HashSet<VariableType> AllowedTypes = new()
        {
            VariableType.Integer,
            VariableType.Decimal,
            VariableType.DateTimeOffset,
            VariableType.DateTime,
            VariableType.PointInTime,
            VariableType.Boolean
        };

        /// <summary>
        /// Prepares the expression for evaluation.
        /// </summary>
        /// <param name="context">The context used to resolve the expression.</param>
        /// <param name="cachePreference">The cache preference.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        protected override async Task PrepareOverride(IExpressionContext context, CachePreference cachePreference,
            CancellationToken cancellationToken)
        {
            // Skip
            if (Context.property() == null)
                return;

            // The name is taken verbatim from the PROPERTY token's text; EvaluateCore depends on
            // it being stored here.
            VariableName = Context.property().PROPERTY().Symbol.Text;

            if (VariableName == null)
                return;

            // Variables are looked up by exact name; a miss is reported as PropertyNotFound and
            // leaves the node without an annotation.
            if (!context.Variables.TryGetValue(VariableName, out var variable))
            {
                ReportError(new TextErrorData($"Variable {VariableName} not found.", Context.property(), TextError.PropertyNotFound));
                return;
            }

            // Only the six types in AllowedTypes pass this check; any other type is reported as a
            // general Error.
            if (!AllowedTypes.Contains(variable.InstanceType))
            {
                ReportError(new TextErrorData($"Variable {VariableName} is not a valid type.", Context.property(), TextError.Error));
                return;
            }

            // Validation errors above are reported on every pass, but annotations are only created
            // once the context marks preparation as done.
            if (!context.PrepareDone)
                return;

            var annotation = GetOrCreateAnnotation(Context.property());
            // The annotation takes the variable's own Name rather than the text typed in the
            // expression.
            annotation.PropertyName = variable.Name;

            // The sample is produced through the normal Evaluate path, so it matches what a real
            // evaluation would yield.
            if (context.CreateSample)
                annotation.PropertySample = await Evaluate(context, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Evaluates the expression.
        /// </summary>
        /// <param name="context">The context used to resolve the expression.</param>
        /// <returns>
        /// The resolved property value.
        /// </returns>
        internal override PropertyValue EvaluateCore(IExpressionContext context)
        {
            // A missing name or a variable removed since preparation yields null instead of an
            // exception.
            if (VariableName == null || !context.Variables.TryGetValue(VariableName, out var variable))
                return null;

            switch (variable)
            {
                case IntegerVariable iv:
                    // An integer variable sets ResultType to Double while still being wrapped as
                    // an IntValue.
                    ResultType = TypeCode.Double;
                    return new IntValue(this, VariableName, null, new[] { iv.Value });
                case DecimalVariable dv:
                    ResultType = TypeCode.Double;
                    return new DoubleValue(this, VariableName, null, new[] { dv.Value });
                case DateTimeVariable dtv:
                    ResultType = TypeCode.DateTime;
                    // Null dates give a null result; non-null dates use the "d" format.
                    return dtv.Value != null ? new DateValue(this, VariableName, null, null, new[] { dtv.Value.Value }, "d") : null;
                case DateTimeOffsetVariable dtov:
                    ResultType = TypeCode.DateTime;
                    // The offset is converted to UTC, so 10:00 at +02:00 becomes 08:00, and the
                    // value is shown in the "G" format.
                    return dtov.Value != null ? new DateValue(this, VariableName, null, null, new[] { dtov.Value.Value.UtcDateTime }, "G") : null;
                case PointInTimeVariable itv:
                    ResultType = TypeCode.DateTime;
                    if (itv.Value == null)
                        return null;
                    // The restriction is cast without a check and must be a
                    // PointInTimeRestriction; its calendar turns the point into a calendar index
                    // and back into a DateTime.
                    var calendar = ((PointInTimeRestriction)itv.Restriction).Calendar;
                    return new DateValue(this, VariableName, null, null, new[] { calendar.GetTimeFromIndex(itv.Value.GetCalendarIndex(calendar, false)) }, "d");
                case BooleanVariable bv:
                    ResultType = TypeCode.Boolean;
                    // Booleans are returned as the strings "True" or "False", while ResultType
                    // stays Boolean.
                    return new StringValue(this, VariableName, null, new[] { bv.Value ? "True" : "False" });
            }

            // This should not happen
            throw new System.InvalidOperationException("Unhandled property type.");
        }
    }
}
