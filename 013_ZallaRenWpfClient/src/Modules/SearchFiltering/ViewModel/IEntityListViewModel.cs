/*
 * Describes a view model built around IEntityListDataModel instances: Initialize takes one
 * asynchronously, Add takes more asynchronously, and Remove reports success as a bool. It also
 * exposes edit-lock and search-dirty flags, a plain EventHandler event, titles with and without
 * translation, and a selection check.
 */
namespace ZallaRen.WpfClient.Modules.SearchFiltering.ViewModel {
    using ZallaRen.EntityList;
    using System.Threading.Tasks;
    using ZallaRen.Common.Translations;

    public interface IEntityListViewModel {
        Task Initialize(IEntityListDataModel dataModel);
        IEntityListDataModel DataModel { get; }
        Task Add(IEntityListDataModel dataModel);
        bool Remove(IEntityListDataModel dataModel);
        bool IsLockedForEditing { get; set; }
        bool IsSearchDirty { get; set; }
        event System.EventHandler OnSearchFilterDirtyEvent;
        StringWithTranslation TitleWithTranslation { get; }
        string Title { get; }

        bool AnySelected();
    }
}
