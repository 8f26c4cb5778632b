/*
 * Carries a code replacement map, plus an optional transaction description, channel ids and
 * duplicate flag, for series list replacement.
 */
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;

public sealed class ReplacementDefinition : ISeriesListReplacementDefinition
{
    /// <summary>
    /// Chains to the map-only constructor. Given only a map, the description and channel ids stay
    /// null and duplicates stay off. Replacements always starts as an empty, mutable list.
    /// </summary>
    public ReplacementDefinition(string transactionDescription, IReadOnlyDictionary<string, string> map, IReadOnlyCollection<string> channelIds, bool duplicate = false) : this(map)
    {
        TransactionDescription = transactionDescription;
        ChannelsIds = channelIds;
        CreateDuplicatesOfReplacements = duplicate;
    }

    public List<Tuple<string, string>> Replacements { get; } = new();
    
    public ReplacementDefinition(IReadOnlyDictionary<string, string> map)
    {
        CodeReplacementMap = map;
    }

    public string? TransactionDescription { get; }
    public bool CreateDuplicatesOfReplacements { get; }
    public IReadOnlyDictionary<string, string> CodeReplacementMap { get; }
    public IReadOnlyCollection<string>? ChannelsIds { get; }
}
