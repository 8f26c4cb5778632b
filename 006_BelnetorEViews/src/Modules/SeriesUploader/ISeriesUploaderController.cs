
/*
 * Uploads an object's attributes and values with an EDX write mode and returns a string.
 */
namespace Belnetor.EViews.Modules.SeriesUploader
{
    public interface ISeriesUploaderController
    {
        string Upload(string objectId, object attributes, object values, EViewsEdx.WriteType overwriteMode);
    }
}
