/*
 * Creates, loads and saves entity list models either at a storage path (Mri) or inside an XML
 * container, and saves or loads groups of search filters. Path-based loads return DownloadResult
 * wrappers, while the XML load returns the model directly. Path-based saving is asynchronous and
 * the XML save is synchronous.
 */
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace ZallaRen.EntityList
{
    public interface IEntityListDirectory
    {
        Task<IReadOnlyCollection<(string name, string title)>> LoadAvailableTypes();

        Task<IEntityListDataModel> CreateNew(string listName);
        Task<IEntityListDataModel> CreateNew(string attributeName, IReadOnlyList<string> values);

        Task<DownloadResult<IEntityListDataModel>> Load(Mri path);
        /// <summary>
        /// Takes both a storage path and a separate virtual path for the same model.
        /// </summary>
        Task Save(IEntityListDataModel model, Mri path, Mri virtualPath);

        Task<IEntityListDataModel> Load(XContainer parent);
        Task<bool> IsReadOnly(Mri target, System.Threading.CancellationToken cancellationToken);
        void Save(IEntityListDataModel model, XContainer parent);

        Task SaveAsGroup(IReadOnlyCollection<ISearchFilterDataModel> models, Mri path);
        Task<DownloadResult<IReadOnlyCollection<ISearchFilterDataModel>>> LoadAsGroup(Mri path);

        /// <summary>
        /// Returns pairs of an action type string and a model for the given entities.
        /// </summary>
        Task<IReadOnlyCollection<(string actionType, IEntityListDataModel filterAction)>> FindFilterActions(IReadOnlyCollection<IEntityContent> entities);
    }
}
