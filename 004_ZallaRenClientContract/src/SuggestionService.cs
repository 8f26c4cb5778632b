/*
 * A contract for suggesting chart descriptions from an image, title, comment and series, and tags
 * from text, along with tag lookups and a capability check.
 */
namespace ZallaRen.ClientContract;

using System.Collections.Generic;
using System.Threading.Tasks;

public interface ISuggestionService
{
    Task<string> SuggestChartDescription(byte[] image, string title, string originalComment, string[] usedSeries);
    Task<bool> CanSuggestChartDescription();
    Task<IReadOnlyList<TagIdWithDebugInfo>> SuggestTags(string text, IReadOnlyList<string> usedTagIds);
    Task<IReadOnlyList<TagInfo>> GetTagInfo(IReadOnlyList<string> tagIds);
}

public interface ISuggestionServiceConfiguration
{
    /// <summary>
    /// Exposes an API key as a read-only string.
    /// </summary>
    string OpenAIApiKey { get; }
}
