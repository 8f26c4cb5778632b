using ZallaRen.Common.Entities;

namespace ZallaRen.DataSeries
{
    /// <summary>
    /// Callback object for listening to series updates.
    /// </summary>
    public interface ISeriesUpdateCoordinator
    {
        /// <summary>
        /// Notifies the coordinator that a series has been updated.
        /// </summary>
        void SeriesUpdated(string name);

        /// <summary>
        /// Notifies the coordinator that a series has been updated.
        /// </summary>
        void SeriesUpdated(Series series);
    }
}
