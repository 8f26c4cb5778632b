namespace ZallaRen.Communication.EntityRestrictions
{
    using System.Collections.Generic;
    using System.Threading.Tasks;


    /// <summary>
    /// Specifies the entity restrictions downloader.
    /// </summary>
    public interface IEntityRestrictionsDownloader
    {
        /// <summary>
        /// Gets the entity restrictions for the given attribute IDs as a collection.
        /// </summary>
        /// <param name="names">The entity names.</param>
        /// <param name="checkUniversalRules">If true the universal rules are checked as well.</param>
        /// <returns>An future to lookup the collection of entity restrictions.</returns>
        Task<EntityRestrictionsCollection> GetEntityRestrictionsCollectionAsync(IEnumerable<string> names, bool checkUniversalRules);
    }
}
