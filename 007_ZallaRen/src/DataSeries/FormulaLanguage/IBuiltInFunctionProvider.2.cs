/*
 * Declares the lookups for built-in formula functions: matches for a signature, and the whole
 * unique set.
 */
using System.Collections.Generic;
namespace ZallaRen.DataSeries.FormulaLanguage;
public interface IBuiltInFunctionProvider
{
	List<BuiltInFormulaFunction> LookupFunction(FunctionSignature signature);
	// Note - readonly
	IReadOnlyCollection<BuiltInFormulaFunction> AllUniqueFunctions { get; }
}
