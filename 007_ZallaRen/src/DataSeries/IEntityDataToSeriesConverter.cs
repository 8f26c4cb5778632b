/*
 * Turns entity data into a named series, either plain or with revisions, with a switch to skip the
 * scale factor.
 */
using ZallaRen.Common.Entities;
using ZallaRen.Communication.Entity;

namespace ZallaRen.DataSeries
{
    public interface IEntityDataToSeriesConverter
    {
        Series Convert(string name, IEntityData entityData, bool doNotUseScaleFactor);

        SeriesWithRevisions ConvertWithRevisions(string name, IEntityData entityData, bool doNotUseScaleFactor);
    }
}
