/*
 * Loads central database definitions asynchronously and also offers a collection of them through a
 * synchronous property.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZallaRen.Analytics.Providers.CentralDatabase
{
    public interface ICentralDatabaseDefinitionCollectionSource
    {
        Task<ICollection<CentralDatabaseDefinition>> LoadDefinitions();
        ICollection<CentralDatabaseDefinition> Collection { get; }
    }
}
