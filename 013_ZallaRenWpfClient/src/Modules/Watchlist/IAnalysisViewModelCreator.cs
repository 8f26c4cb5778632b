/*
 * Creates, for an Mri, a thumbnail analysis view model returned with a path and a primary name.
 * Detach takes an id.
 */
using ZallaRen.Common;
using ZallaRen.WpfClient.ViewModels;

using System.Threading.Tasks;

namespace ZallaRen.WpfClient.Modules.Watchlist
{
    public interface IAnalysisViewModelCreator
    {
        Task<(string path, string primaryName, IAnalysisViewModel thumbnail)> GetThumbnail(Mri path);
        void Detach(string id);
    }
}
