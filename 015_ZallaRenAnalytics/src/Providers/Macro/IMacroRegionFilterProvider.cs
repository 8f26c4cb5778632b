/*
 * Derives a region filter string from a macro expression asynchronously.
 */
using System.Threading.Tasks;

namespace ZallaRen.Analytics.Providers.Macro;

public interface IMacroRegionFilterProvider
{
    Task<string> GetRegionFilter(string macroExpression);
}
