/*
 * Looks up built-in formula functions by signature, and lists every distinct one.
 */
using System.Collections.Generic;

namespace ZallaRen.DataSeries.FormulaLanguage
{
    public interface IBuiltInFunctionProvider
    {
        List<BuiltInFormulaFunction> LookupFunction(FunctionSignature signature);

        IReadOnlyCollection<BuiltInFormulaFunction> AllUniqueFunctions { get; }

    }
}
