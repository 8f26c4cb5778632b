using System;
using System.Collections.Generic;

namespace ZallaRen.DataSeries.FormulaLanguage
{
    /// <summary>
    /// A function of the formula language written in code: the evaluator that computes it and
    /// what the function editor shows of it. The evaluator takes the declared parameters in
    /// order; a vector function takes the start index and the count of its result after them,
    /// and a function that needs the evaluation context takes it before them.
    /// </summary>
    public sealed class BuiltInFormulaFunction
    {
        public BuiltInFormulaFunction(Func<object[], object> evaluator, bool isVector, bool needsContext, List<EvaluationTypes> parameterTypes,
            EvaluationTypes resultType, string name, string definition, string description, string group, string? alias, string parameterReference)
        {
            Evaluator = evaluator;
            IsVector = isVector;
            NeedsContext = needsContext;
            ParameterTypes = parameterTypes;
            ResultType = resultType;
            Name = name;
            Definition = definition;
            Description = description;
            Group = group;
            Alias = alias;
            ParameterReference = parameterReference;
        }

        public Func<object[], object> Evaluator { get; }

        public bool IsVector { get; }

        public bool NeedsContext { get; }

        public IReadOnlyList<EvaluationTypes> ParameterTypes { get; }

        public EvaluationTypes ResultType { get; }

        public string Name { get; }

        public string Definition { get; }

        public string Description { get; }

        public string Group { get; }

        public string? Alias { get; }

        public string ParameterReference { get; }

        /// <summary>
        /// An operator's function (Add for +, ...), which the function list leaves out.
        /// </summary>
        public bool IsInternal { get; internal set; }

        internal bool IsHidden { get; set; }

        public FunctionSignature Signature => new FunctionSignature(Name, ParameterTypes.Count);
    }
}
