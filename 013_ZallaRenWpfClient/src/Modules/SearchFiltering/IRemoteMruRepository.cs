/*
 * Extends IMruRepository with an asynchronous Load that returns a Task.
 */
namespace ZallaRen.WpfClient.Modules.SearchFiltering {
    using System.Threading.Tasks;

    using ZallaRen.Common;

    public interface IRemoteMruRepository : IMruRepository {
        Task Load();
    }
}
