/*
 * Pairs an entity's source information with a search result usage reporter.
 */
#nullable enable

using ZallaRen.EntityList;

namespace ZallaRen.WpfClient.ViewModels
{
    public interface IEntitySourceInformation
    {
        EntitySourceInformation Source { get; }
        ISearchResultUsageReporter UsageReporter { get; }
    }
}
