/*
 * Declares the contracts for getting actions. A loader fetches the collection of action groups,
 * and a source turns metadata collections plus the selected entities into action commands. String
 * constants name the known action groups.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZallaRen.Browse.Actions
{
    public interface IActionGroupsLoader
    {
        Task<ActionGroupCollection> DownloadGroups();
    }

    public interface IActionSource
    {
        /// <summary>
        /// This lookup is asynchronous and cancellable, unlike the two getters below, and it is the
        /// only one that takes the selection context.
        /// </summary>
        Task<IEnumerable<IActionCommand>> FindActions(IReadOnlyCollection<Common.Entities.MetaAttributeCollection> metaCollections,
            ISelectionContext context, System.Threading.CancellationToken cancellationToken);

        IActionCommand GetAddToActive(IReadOnlyCollection<Common.Entities.MetaAttributeCollection> metaCollections); 

        IActionCommand GetUseInAll(IReadOnlyCollection<Common.Entities.MetaAttributeCollection> metaCollections); 
    }

    public interface ISelectionContext
    {
        IReadOnlyCollection<Common.Entities.IEntityIdentifier> Entities { get; }
    }

    /// <summary>
    /// Lowercase string ids for the action groups that are known by name.
    /// </summary>
    public static class WellKnownActionGroupIds
    {
        public const string BrowseActivityGroup = "browse";

        public const string AnalyticsActivityGroup = "analytics";

        public const string EquityGroup = "equity";

        public const string ReportGroup = "report";

        public const string FinancialStatementGroup = "financialstatement";
    }
}
