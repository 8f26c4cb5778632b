/*
 * Stores an ObservationsCountUseType setting alongside a series slice. The SeriesSlice base
 * constructor does all the slicing of the observations, and this type never reads the setting
 * itself.
 */
using System;
using ZallaRen.Common.Entities;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Slice;
using ZallaRen.Common.Utilities;
using ZallaRen.Communication.Entity;

namespace ZallaRen.Analytics.Analyses.Slice
{
    public class CustomPointsInTimeSeriesSlice : SeriesSlice
    {
        public CustomPointsInTimeSeriesSlice(
            String sliceName,
            ObservationValueCollection observations, 
            int sliceStart, 
            int count, 
            int rebaseStartIndex,
            int newStartIndex, 
            string id,
            TimePeriod timePeriod,
            ObservationsCountUseType observationsCountUseType) :
            base(
                sliceName,
                observations,
                sliceStart,
                count,
                rebaseStartIndex,
                newStartIndex, 
                id,
                timePeriod)
        {
            ObservationsCountUseType = observationsCountUseType;
        }

        /// <summary>
        /// Set once in the constructor and read-only afterwards; only code outside this type can
        /// act on it.
        /// </summary>
        public ObservationsCountUseType ObservationsCountUseType { get; }
    }
}
