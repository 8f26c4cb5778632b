/*
 * Converts an untyped values object into an ObservationValueCollection.
 */
using ZallaRen.Common.Entities;

namespace Belnetor.EViews.Infrastructure
{
    public interface IEViewsValueConverter
    {
        ObservationValueCollection Convert(object values);
    }
}
