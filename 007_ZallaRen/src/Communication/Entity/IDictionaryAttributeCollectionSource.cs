/*
 * Declares a source of the dictionary attribute collection, reachable directly or as a task, plus
 * incremental update and database recreation and optimization operations.
 */
using System.Threading.Tasks;

namespace ZallaRen.Communication.Entity
{
    public interface IDictionaryAttributeCollectionSource
    {
        IDictionaryAttributeCollection AttributeCollection { get;}

        Task<IDictionaryAttributeCollection> AttributeCollectionAsync { get; }

        int MaxUpdateInterval { get; set; }

        void DoIncrementalUpdate(bool async);

        Task DoIncrementalUpdateAsync();

        Task RecreateDatabase();

        void OptimizeDatabase();
    }
}
