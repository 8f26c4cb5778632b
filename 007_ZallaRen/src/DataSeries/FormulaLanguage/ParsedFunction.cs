using System.Collections.Generic;
using Antlr4.Runtime.Tree;
using ZallaRen.Common.AntlrHelpers;
using ZallaRen.Common.Entities;

namespace ZallaRen.DataSeries.FormulaLanguage
{
    /// <summary>
    /// A user-defined function read from its <see cref="FunctionDefinition"/>: its name,
    /// parameters and body, the series its body names and the other user functions it calls.
    /// </summary>
    public sealed class ParsedFunction
    {
        internal ParsedFunction(string name, IReadOnlyList<string> parameters, FormulaLanguageParser.ExpressionContext? body,
            FunctionDefinition definition, string? sourceId, string? sourceName, FormulaSemantics analysis)
        {
            Name = name;
            UpperName = name.ToUpperInvariant();
            Parameters = parameters;
            Body = body;
            Definition = definition;
            SourceId = sourceId;
            SourceName = sourceName;
            Analysis = analysis;
        }

        public string Name { get; }

        /// <summary>
        /// Function names are case-insensitive; providers key them by this form.
        /// </summary>
        public string UpperName { get; }

        public int ParameterCount => Parameters.Count;

        public IReadOnlyList<string> Parameters { get; }

        public FunctionDefinition Definition { get; }

        /// <summary>
        /// Where the definition comes from (a function library), or null for the document's own.
        /// </summary>
        public string? SourceId { get; }

        public string? SourceName { get; }

        /// <summary>
        /// The series and lists that the body names (parameters excluded), each with its node.
        /// </summary>
        public IReadOnlyList<(IParseTree node, ItemIdentifier identifier, bool isMacro, IReadOnlyList<(IParseTree node, ItemIdentifier identifier)> macroArguments)> Identifiers => Analysis.Identifiers;

        /// <summary>
        /// The user functions that the body calls.
        /// </summary>
        public IReadOnlyCollection<ParsedFunction> UsedFunctions => Analysis.Functions;

        public IReadOnlyCollection<ErrorData> Errors => Analysis.Errors;

        internal FormulaLanguageParser.ExpressionContext? Body { get; }

        internal FormulaSemantics Analysis { get; }

        public override string ToString() => UpperName + "/" + ParameterCount;

        /// <summary>
        /// The parameter names in order, for the function list's help text.
        /// </summary>
        public string CreateParameterDescription() => "Parameters: " + string.Join(", ", Parameters);
    }
}
