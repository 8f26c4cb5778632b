/*
 * Interprets input text for a named attribute, reporting success and the result.
 */
namespace Belnetor.EViews.Infrastructure
{
    public interface IEViewsAttributeDescriptInterpreter
    {
        bool TryInterpretDescription(string attribute, string input, out string region);
    }
}
