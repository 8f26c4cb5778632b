/*
 * Adds or removes recently used files one Mri at a time, toggles the pin on a PinnableMri, loads
 * asynchronously and builds a read-only ranked collection.
 */
namespace ZallaRen.WpfClient.Modules.SearchFiltering {
    using System.Collections.Generic;
    using System.Threading.Tasks;

    using ZallaRen.Common;
    using ZallaRen.WpfClient.Utilities;

    public interface IPinnableMruRepositoryManager {
        IEnumerable<Mri> RecentlyUsedFiles { get; }
        void Add(Mri file);
        void Remove(Mri file);
        void TogglePin(PinnableMri mri);
        Task Load();
        IReadOnlyCollection<PinnableMri> CreateRankedMruCollection();
    }
}
