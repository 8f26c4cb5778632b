using System.Collections.Generic;
using ZallaRen.Common.Entities;

namespace ZallaRen.Communication.Search
{
    /// <summary>
    /// The entities that a search found, in the order of the server's ranking.
    /// </summary>
    public class SearchResultCollection : List<IEntity>
    {
        public SearchResultCollection()
        {
        }

        public SearchResultCollection(IEnumerable<IEntity> entities)
            : base(entities)
        {
        }

        /// <summary>
        /// True when the server found more entities than it sent.
        /// </summary>
        public bool IsTruncated { get; set; }
    }
}
