/*
 * A definition source that can also produce a function provider asynchronously.
 */
using System.Threading.Tasks;

namespace ZallaRen.DataSeries.FormulaLanguage
{
    public interface IFunctionProviderSource : IFunctionDefinitionSource
    {
        Task<IFunctionProvider> FunctionsAsync();
    }
}
