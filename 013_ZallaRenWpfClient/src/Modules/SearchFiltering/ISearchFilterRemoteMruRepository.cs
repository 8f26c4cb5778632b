/*
 * Adds a string per Mri and a settable initialization flag to the remote MRU repository.
 */
namespace ZallaRen.WpfClient.Modules.SearchFiltering {
    using System.Collections.Generic;

    using ZallaRen.Common;

    public interface ISearchFilterRemoteMruRepository : IRemoteMruRepository {
        IDictionary<Mri, string> FileTypes { get; }
        bool HasInitialized { get; set; }
    }
}
