/*
 * Contract for reading, changing and saving the last selected location.
 */
namespace Belnetor.EViews.Modules.SeriesUploader
{
    public interface IAdditionalDataRequiredState
    {
        string LastSelectedLocation { get; set; }

        void Save();
    }
}
