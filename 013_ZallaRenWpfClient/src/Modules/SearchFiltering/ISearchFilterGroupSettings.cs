/*
 * Adds a settable default search filter Mri to the remote MRU repository.
 */
namespace ZallaRen.WpfClient.Modules.SearchFiltering {
    using ZallaRen.Common;

    public interface ISearchFilterGroupSettings : IRemoteMruRepository {
        Mri DefaultSearchFilter { get; set; }
    }
}
