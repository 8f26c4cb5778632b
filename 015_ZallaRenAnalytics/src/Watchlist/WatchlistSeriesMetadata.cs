/*
 * Carries what a watchlist shows for one series. The first constructor stores its entity data,
 * release name, update and release times and discontinued flag. The second constructor keeps only
 * a name and an error text and marks the object as an error. Callers tell the two forms apart by
 * IsError.
 */
using System;

using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Watchlist
{
    public sealed class WatchlistSeriesMetadata
    {
        public WatchlistSeriesMetadata(
            String seriesName,

            IEntity entityData,
            String releaseName,

            DateTimeOffset? lastDataUpdate,
            DateTimeOffset? lastEntityUpdate,
            DateTimeOffset? nextRelease,

            Boolean isDiscontinued)
        {
            SeriesName = seriesName;
            EntityData = entityData;
            ReleaseName = releaseName;
            LastDataUpdate = lastDataUpdate;
            LastEntityUpdate = lastEntityUpdate;
            NextRelease = nextRelease;
            IsDiscontinued = isDiscontinued;
        }

        /// <summary>
        /// The error form leaves EntityData, ReleaseName and every date null and IsDiscontinued
        /// false.
        /// </summary>
        public WatchlistSeriesMetadata(String seriesName, String errorText)
        {
            SeriesName = seriesName;
            ErrorText = errorText;
            IsError = true;
        }

        public IEntity EntityData { get; }
        public String SeriesName { get; }
        /// <summary>
        /// Null whenever EntityData is null, as in the error form.
        /// </summary>
        public String SeriesPrimaryName => EntityData?.PrimaryName;

        public String ReleaseName { get; }
        public DateTimeOffset? LastEntityUpdate { get; }
        public DateTimeOffset? LastDataUpdate { get; }
        public DateTimeOffset? NextRelease { get; }
        public Boolean IsDiscontinued { get; }
        public Boolean IsError { get; }
        public String ErrorText { get; }
    }
}
