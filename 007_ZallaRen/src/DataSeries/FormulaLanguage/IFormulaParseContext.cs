/*
 * Lets a formula parser resolve functions and document variables and check which formula features
 * are allowed.
 */
using System.Diagnostics.CodeAnalysis;

namespace ZallaRen.DataSeries.FormulaLanguage
{
    public interface IFormulaParseContext
    {
        bool TryGetFunction(string functionName, int parameterCount, out ParsedFunction parsedFunction, out string errorMessage);
        /// <summary>
        /// NotNullWhen(true) tells callers that variable is non-null only when this returns true.
        /// </summary>
        bool TryGetDocumentVariable(string nameWithoutPrefix, [NotNullWhen(true)] out FormulaDocumentVariable variable);
        bool AllowMacro { get; }
        bool AllowRevision { get; }
        bool AllowDocumentVariables { get; }
    }
}
