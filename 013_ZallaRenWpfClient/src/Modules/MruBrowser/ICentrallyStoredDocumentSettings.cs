/*
 * Holds recently used files, templates and expressions, and pinned files, each mapped to a
 * DateTime, alongside an asynchronous Load that returns a Task.
 */
namespace ZallaRen.WpfClient.Modules.MruBrowser {
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    using ZallaRen.Common;

    public interface ICentrallyStoredDocumentSettings {
        IDictionary<Mri, DateTime> RecentlyUsedFiles { get; }

        IDictionary<Mri, DateTime> RecentlyUsedTemplates { get; }

        IDictionary<string, DateTime> RecentlyUsedExpressions { get; }

        IDictionary<Mri, DateTime> PinnedFiles { get; }

        Task Load();
    }
}
