/*
 * Looks up parsed functions by name and parameter count, optionally within a given source id, or
 * lists all of them.
 */
using System.Collections.Generic;

namespace ZallaRen.DataSeries.FormulaLanguage
{
    public interface IFunctionProvider
    {
        ParsedFunction Lookup(string name, int parameterCount);
        ParsedFunction Lookup(string sourceId, string name, int parameterCount);
        IReadOnlyCollection<ParsedFunction> ListAllFunctions();
    }
}
