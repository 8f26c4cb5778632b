/*
 * Tries to map input text to a region name, reporting success.
 */
namespace Belnetor.EViews.Infrastructure
{
    public interface IEViewsRegionInterpreter
    {
        bool TryInterpretRegion(string input, out string region);
    }
}
