/*
 * Read-only counts of attempted, actual, new-observation, observation and metadata updates, plus a
 * settable release stage.
 */
using ZallaRen.Common;

namespace ZallaRen.DataRelease
{
    public interface IDataIntegrationStatistics
    {
        int TotalActualUpdates { get; }

        int TotalAttemptedUpdates { get; }

        int TotalNewObservation { get; }

        int TotalObservationUpdates { get; }

        int TotalMetadataUpdates { get; }

        ReleaseStage ReleaseStage { get; set; }
    }
}
