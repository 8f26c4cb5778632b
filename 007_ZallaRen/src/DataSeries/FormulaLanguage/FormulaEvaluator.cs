/*
 * Evaluates a parsed formula tree to either one number (ObservationValue) or a series by walking
 * the tree recursively. EvaluateFormula binds each variable declaration, in order, into a scope
 * for that call and then evaluates the final expression. A user function call gets a fresh scope
 * built from that function's own annotations, with its parameters bound to arguments that are
 * already evaluated. Operators and other calls go through CallBuiltIn, which picks an overload,
 * widens numbers to series over the span of the series arguments, and caches results in the
 * context's call cache. Leaf values come from number literals, scope bindings, document variables
 * or the precomputed inputs, and failures raise FormulaEvaluationException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Antlr4.Runtime.Tree;
using ZallaRen.Common.Entities;

namespace ZallaRen.DataSeries.FormulaLanguage
{
    /// <summary>
    /// A formula that cannot be evaluated: a series without data, an unknown function, a series
    /// where a number is needed.
    /// </summary>
    public sealed class FormulaEvaluationException : Exception
    {
        public FormulaEvaluationException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Evaluates the tree of a parsed formula. A node's value is a number
    /// (<see cref="ObservationValue"/>) or a series (<see cref="IObservationValueVector"/>);
    /// operators and calls go to the built-in functions, choosing the scalar form when every
    /// argument is a number and the vector form otherwise, and calls of user functions evaluate
    /// their body with the parameters bound.
    /// </summary>
    internal sealed class FormulaEvaluator
    {
        private readonly IFunctionEvaluationContext m_context;
        private readonly IBuiltInFunctionProvider? m_builtIns;
        /// <summary>
        /// Values prepared for macro and input nodes, looked up by the tree node instance itself;
        /// an entry holding null counts as missing data.
        /// </summary>
        private readonly IReadOnlyDictionary<IParseTree, object> m_inputs;

        public FormulaEvaluator(IFunctionEvaluationContext context, IBuiltInFunctionProvider? builtIns, IReadOnlyDictionary<IParseTree, object> inputs)
        {
            m_context = context;
            m_builtIns = builtIns;
            m_inputs = inputs;
        }

        /// <summary>
        /// Holds the annotations that apply to the tree being evaluated and the names bound so far.
        /// </summary>
        private sealed class Scope
        {
            public Scope(IReadOnlyDictionary<IParseTree, FormulaAnnotation> annotations)
            {
                Annotations = annotations;
            }

            public IReadOnlyDictionary<IParseTree, FormulaAnnotation> Annotations { get; }

            /// <summary>
            /// Names compare case-insensitively, so a variable declared as x is found when written
            /// X.
            /// </summary>
            public Dictionary<string, object> Values { get; } = new(StringComparer.OrdinalIgnoreCase);
        }

        public object EvaluateFormula(FormulaLanguageParser.FormulaContext formula, IReadOnlyDictionary<IParseTree, FormulaAnnotation> annotations)
        {
            var scope = new Scope(annotations);
            // Declarations run in source order, so a variable can use only those declared before
            // it; a repeated name overwrites the earlier value, and declarations that are not
            // variables are skipped here.
            foreach (var declaration in formula.declarations().declaration())
            {
                if (declaration.variableDeclaration() is { } variable)
                {
                    scope.Values[variable.identifier().GetText()] = Evaluate(variable.expression(), scope);
                }
            }

            return Evaluate(formula.expression(), scope);
        }

        private object Evaluate(IParseTree node, Scope scope)
        {
            // Checked at every node visited, so a long evaluation stops soon after cancellation is
            // requested.
            m_context.ThrowIfCancellationRequested();
            switch (node)
            {
                case FormulaLanguageParser.ExpressionContext expression:
                    return Evaluate(expression.binaryOperation(), scope);
                case FormulaLanguageParser.NestedContext nested:
                    return Evaluate(nested.expression(), scope);
                // This guarded case must come before the unguarded BinaryOperationContext case
                // below, which handles a node with no operator by passing its single child
                // through; the left operand is evaluated before the right.
                case FormulaLanguageParser.BinaryOperationContext operation when operation.@operator != null:
                    return CallBuiltIn(OperatorFunction(operation.@operator.Type), new[] { Evaluate(operation.binaryOperation(0), scope), Evaluate(operation.binaryOperation(1), scope) });
                case FormulaLanguageParser.UnaryOperationContext unary:
                    // Child 0 is the operator token and child 1 the operand; a minus maps to
                    // Negate and every other unary operator maps to Not.
                    var operand = Evaluate(unary.GetChild(1), scope);
                    return CallBuiltIn(unary.@operator.Type == FormulaLanguageParser.MINUS ? "Negate" : "Not", new[] { operand });
                case FormulaLanguageParser.BinaryOperationContext single:
                    return Evaluate(single.GetChild(0), scope);
                case FormulaLanguageParser.MacroContext macro:
                    return Input(macro);
                case FormulaLanguageParser.ConstantContext constant:
                    return EvaluateConstant(constant, scope);
                case FormulaLanguageParser.CallContext call:
                    // Arguments are evaluated eagerly, before deciding between a user function and
                    // a built-in.
                    var arguments = call.expression().Select(e => Evaluate(e, scope)).ToArray();
                    // A call that analysis resolved to a user function carries that function in
                    // its annotation; any other call is looked up among the built-ins by name and
                    // argument count.
                    if (scope.Annotations.TryGetValue(call, out var annotation) && annotation.Function is { } function)
                    {
                        return CallUserFunction(function, arguments);
                    }

                    return CallBuiltIn(call.functionName().GetText(), arguments);
                default:
                    throw new FormulaEvaluationException("Cannot evaluate '" + node.GetText() + "'");
            }
        }

        private object EvaluateConstant(FormulaLanguageParser.ConstantContext constant, Scope scope)
        {
            if (constant.number() is { } number)
            {
                // Parsed with the invariant culture so the decimal separator is always '.', e.g.
                // "2.5" gives 2.5 whatever the current culture.
                return new ObservationValue(double.Parse(number.GetText(), NumberStyles.Float, CultureInfo.InvariantCulture));
            }

            if (scope.Annotations.TryGetValue(constant, out var annotation))
            {
                // A parameter name takes precedence over a variable name; either is read from the
                // current scope, so inside a user function body a parameter resolves to the
                // binding made by CallUserFunction.
                var name = annotation.ParameterName ?? annotation.VariableName;
                if (name != null)
                {
                    return scope.Values.TryGetValue(name, out var value) ? value : throw new FormulaEvaluationException("'" + name + "' has no value");
                }

                // A date document variable becomes a number: its index in the context's calendar.
                switch (annotation.FormulaDocumentVariable)
                {
                    case ObservationValueFormulaDocumentVariable numberVariable:
                        return numberVariable.Value;
                    case PointInTimeFormulaDocumentVariable date:
                        return new ObservationValue(date.Value.GetCalendarIndex(m_context.Calendar, false));
                }
            }

            // A constant that is not a literal, a bound name or a handled document variable must
            // have a precomputed input.
            return Input(constant);
        }

        private object Input(IParseTree node)
        {
            if (m_inputs.TryGetValue(node, out var value) && value != null)
            {
                return value;
            }

            throw new FormulaEvaluationException("No data for '" + node.GetText() + "'");
        }

        private object CallUserFunction(ParsedFunction function, object[] arguments)
        {
            if (function.Body == null)
            {
                throw new FormulaEvaluationException("Function '" + function.Name + "' has no body");
            }

            var scope = new Scope(function.Analysis.Annotations);
            // Arguments are bound by position, and the new scope holds none of the caller's
            // variables, so a body sees only its parameters.
            for (var i = 0; i < function.Parameters.Count; i++)
            {
                scope.Values[function.Parameters[i]] = arguments[i];
            }

            return Evaluate(function.Body, scope);
        }

        private object CallBuiltIn(string name, object[] arguments)
        {
            // With no provider, or no match for the name and count, the candidate list is empty
            // and the error below reports an unknown function.
            var candidates = m_builtIns?.LookupFunction(new FunctionSignature(name, arguments.Length)) ?? new List<BuiltInFormulaFunction>();
            var anyVector = arguments.Any(a => a is not ObservationValue);
            // The first choice is an overload whose form matches the arguments, the vector form
            // when any argument is not a number; failing that, any overload that accepts them.
            // E.g. Add(2, series) prefers the vector Add, while Add(2, 3) prefers the scalar one.
            var function = candidates.FirstOrDefault(c => c.IsVector == anyVector && Accepts(c, arguments)) ?? candidates.FirstOrDefault(c => Accepts(c, arguments));
            if (function == null)
            {
                throw new FormulaEvaluationException(candidates.Count == 0
                    ? $"Unknown function '{name}' with {arguments.Length} parameter(s)"
                    : $"Function '{name}' needs a number where a series is given");
            }

            // The output range spans all series arguments, from the lowest start to the highest
            // end; e.g. a series starting at 10 with 5 values and one starting at 12 with 10
            // values give start 10, end 22 and count 12. With no series arguments the whole
            // calendar is used.
            var vectors = arguments.OfType<IObservationValueResultVector>().ToList();
            var start = vectors.Count > 0 ? vectors.Min(v => v.StartIndex) : m_context.Calendar.StartIndex;
            var end = vectors.Count > 0 ? vectors.Max(v => v.StartIndex + v.Count) : m_context.Calendar.StartIndex + m_context.Calendar.Count;
            // Clamped so that count is never negative.
            var count = Math.Max(0, end - start);

            // Argument layout for the evaluator: the context first when needed, then the
            // arguments, then start and count for vector forms; the capacity leaves room for those
            // three extras.
            var values = new List<object>(arguments.Length + 3);
            if (function.NeedsContext)
            {
                values.Add(m_context);
            }

            for (var i = 0; i < arguments.Length; i++)
            {
                // A number passed to a parameter that takes only a series becomes a constant
                // series over start and count; parameters that also take numbers keep the number
                // as it is.
                values.Add(IsVectorOnly(function.ParameterTypes[i]) && arguments[i] is ObservationValue scalar
                    ? ObservationValueCollection.WithValue(scalar, start, count)
                    : arguments[i]);
            }

            if (function.IsVector)
            {
                values.Add(start);
                values.Add(count);
            }

            // The cache key leaves out the context object, so calls with the same name and
            // argument values share one cached result; for vector forms, start and count are part
            // of the key.
            var key = new FunctionResultKey(name, values.Where(v => v is not IFunctionEvaluationContext).ToList());
            return m_context.CallCache.GetOrAdd(key, _ => function.Evaluator(values.ToArray()));
        }

        /// <summary>
        /// An argument fails only when it is not a number and its parameter lacks the Vector flag,
        /// so numbers pass for every parameter.
        /// </summary>
        private static bool Accepts(BuiltInFormulaFunction function, object[] arguments)
        {
            for (var i = 0; i < arguments.Length; i++)
            {
                var type = function.ParameterTypes[i];
                if ((type & EvaluationTypes.Vector) == 0 && arguments[i] is not ObservationValue)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// True for a parameter flagged Vector but not Number.
        /// </summary>
        private static bool IsVectorOnly(EvaluationTypes type) => (type & EvaluationTypes.Vector) != 0 && (type & EvaluationTypes.Number) == 0;

        /// <summary>
        /// Maps a binary operator token to the name of the built-in it calls; any token not listed
        /// throws.
        /// </summary>
        private static string OperatorFunction(int type) => type switch
        {
            FormulaLanguageParser.TIMES => "Multiply",
            FormulaLanguageParser.DIVIDE => "Divide",
            FormulaLanguageParser.PLUS => "Add",
            FormulaLanguageParser.MINUS => "Subtract",
            FormulaLanguageParser.LESS => "Less",
            FormulaLanguageParser.LESSOREQUAL => "LessOrEqual",
            FormulaLanguageParser.GREATER => "Greater",
            FormulaLanguageParser.GREATEROREQUAL => "GreaterOrEqual",
            FormulaLanguageParser.EQUAL => "Equal",
            FormulaLanguageParser.NOTEQUAL => "NotEqual",
            FormulaLanguageParser.AND => "And",
            FormulaLanguageParser.OR => "Or",
            _ => throw new FormulaEvaluationException("Unknown operator"),
        };
    }
}
