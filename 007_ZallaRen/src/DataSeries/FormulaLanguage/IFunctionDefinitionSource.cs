/*
 * Loads function definition results asynchronously; Reset takes an avoidCache flag.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZallaRen.DataSeries.FormulaLanguage
{
    public interface IFunctionDefinitionSource
    {
        Task<IReadOnlyCollection<IFunctionDefinitionResult>> LoadDefinitions();
        void Reset(bool avoidCache);
    }
}
