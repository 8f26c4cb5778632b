/*
 * Exposes an entity definition collection directly and as a task for asynchronous callers.
 */
using System.Threading.Tasks;

namespace ZallaRen.Communication.Entity
{
public interface IEntityDefinitionCollectionSource
{
	EntityDefinitionCollection EntityDefinitionCollection { get; }
	Task<EntityDefinitionCollection> EntityDefinitionCollectionAsync { get; }
}
}
