using System.Collections.Generic;

namespace ZallaRen.ClientContract.Files
{
    /// <summary>
    /// Contains information for display for a given entity.
    /// Contains a Title and Description to which a list of related EntityItemInfoForDisplay
    /// can be added
    /// </summary>
    public class EntityInfoForDisplayGroup
    {
        /// <summary>
        /// Title holding tab that collapses/expands content.
        /// </summary>
        public required string Title { get; set; }
        /// <summary>
        /// Description shown under the given Title.
        /// </summary>
        public required string Description { get; set; }

        /// <summary>
        /// List of EntityInfoForDisplayItem to be displayed in a bulleted list
        /// </summary>
        public List<EntityInfoForDisplayItem> Items { get; } = new List<EntityInfoForDisplayItem>();
    }
}
