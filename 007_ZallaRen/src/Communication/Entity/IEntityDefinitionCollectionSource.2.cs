using System.Threading.Tasks;

namespace ZallaRen.Communication.Entity
{
    /// <summary>
    /// Source for the Entity Collection _allows isolationg 
    /// source for EntityCollection and allows for instnace to be asynchronus or not
    /// </summary>
    public interface IEntityDefinitionCollectionSource
    {
        /// <summary>
        /// Gets An Entity Collection that can be accessed asyncronusly or not
        /// </summary>        
        EntityDefinitionCollection EntityDefinitionCollection { get; }

        /// <summary>
        /// Gets An Entity Collection that can be accessed asyncronusly or not
        /// </summary>        
        Task<EntityDefinitionCollection> EntityDefinitionCollectionAsync { get; }
    }
}
