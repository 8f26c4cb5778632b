/*
 * Keeps the last selected location, which is persisted by calling Save.
 */
namespace Belnetor.EViews.Modules.SeriesUploader
{
    public interface IAdditionalDataRequiredState
    {
        string LastSelectedLocation { get; set; }
        void Save();
    }
}
