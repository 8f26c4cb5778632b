/*
 * Builds an untyped attributes object from a series and its release meta attributes.
 */
using ZallaRen.Common.Entities;

namespace Belnetor.EViews.Infrastructure
{
    public interface IEViewsSeriesAttributeCreator
    {
        object CreateAttributes(Series series, MetaAttributeCollection releaseMeta, bool includeEnd);
    }
}
