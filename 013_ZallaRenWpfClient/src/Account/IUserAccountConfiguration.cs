/*
 * Exposes per-user limits for dynamic and static web publishing, a publishing switch, and an
 * asynchronous Load with an IsLoaded flag.
 */
using System.Threading.Tasks;

namespace ZallaRen.WpfClient.Account {
    public interface IUserAccountConfiguration {
        int WebPublishMaxCountDynamic { get; }
        int WebPublishMaxCountStatic { get; }
        
        bool IsWebPublishEnabled { get; }

        bool IsLoaded { get; }

        Task Load();
    }
}
