/*
 * Gives the formula parser its function and document-variable lookups, and the flags for which
 * features it may use.
 */
using System.Diagnostics.CodeAnalysis;
using ZallaRen.Common.Entities;
namespace ZallaRen.DataSeries.FormulaLanguage;

public interface IFormulaParseContext
{
	bool TryGetFunction(string functionName, int parameterCount, out ParsedFunction parsedFunction, out string errorMessage);
	/// <summary>
	/// The attribute promises callers a non-null variable whenever this method returns true.
	/// </summary>
	bool TryGetDocumentVariable(string nameWithoutPrefix, [NotNullWhen(true)] out FormulaDocumentVariable variable);

	bool AllowMacro { get; }
	bool AllowRevision { get; }
	bool AllowDocumentVariables { get; }
}
