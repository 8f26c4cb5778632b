/*
 * Converts an object id, raw values and attributes into a series conversion result.
 */
namespace Belnetor.EViews.Infrastructure
{
    public interface IEViewsSeriesDataToSeriesConverter
    {
        ISeriesConversionResult Convert(string objectId, object values, object attributes);
    }
}
