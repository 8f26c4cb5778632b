/*
 * Exposes two dictionaries, recently used files and pinned files, each keyed by Mri with a
 * DateTime value.
 */
namespace ZallaRen.WpfClient.Modules.SearchFiltering {
    using System;
    using System.Collections.Generic;
    using System.Windows;

    using ZallaRen.Common;

    public interface IMruRepository {
        IDictionary<Mri, DateTime> RecentlyUsedFiles { get; }
        IDictionary<Mri, DateTime> PinnedFiles { get; }
    }
}
