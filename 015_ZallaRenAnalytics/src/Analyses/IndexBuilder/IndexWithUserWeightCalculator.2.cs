using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.AnalyticsProperties.Analyses.IndexBuilder;
using ZallaRen.Collections;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.IndexBuilder
{
    /// <summary>
    /// Represents an index calculator that uses user weights
    /// </summary>
    public abstract class IndexWithUserWeightCalculator : IndexCalculator
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IndexWithUserWeightCalculator"/> class.
        /// </summary>
        /// <param name="properties">The index builder analysis properties</param>
        protected IndexWithUserWeightCalculator(IndexBuilderProperties properties)
            : base(properties)
        {
        }

        /// <summary>
        /// Initializes the calculator
        /// </summary>
        /// <param name="includedSeries">The series to include</param>
        /// <param name="weightSeries">The weight series</param>
        /// <param name="customWeights">The custom weights</param>
        /// <param name="metaAttributes">The meta attributes</param>
        public override void Initialize(IReadOnlyList<IndexBuilderComponent> includedSeries, IReadOnlyList<IndexBuilderComponent> weightSeries, IReadOnlyList<Pair<int, List<double>>> customWeights, MetaAttributeCollection metaAttributes)
        {
            base.Initialize(includedSeries, weightSeries, customWeights, metaAttributes);
            // Both lists are copied, so the calculator works on the lists as they were at
            // initialization.
            ActiveSeries = includedSeries.ToList();
            CustomWeights = customWeights.ToList();
        }

        /// <summary>
        /// Gets a value indicating if the calculator uses the weight series
        /// </summary>
        public override bool UsesWeightSeries => false;

        /// <summary>
        /// Calculates the possible start and end index in the given calendar for this operation using the given series
        /// </summary>
        /// <param name="calendar">The calendar to use</param>
        /// <param name="startShortest">Use the shortest series to determine the start index or use the longest series</param>
        /// <param name="endShortest">Use the shortest series to determine the end index or use the longest series</param>
        /// <returns>The possible start and end index within the given calendar</returns>
        public override Pair<int, int> CalculateRange(SeriesCalendar calendar, bool startShortest, bool endShortest)
        {
            if (!IsInitialized)
            {
                throw new InvalidOperationException("Index calculator is not initialized");
            }
            
            if (ActiveSeries.Count == 0)
            {
                return Pair.Create(calendar.StartIndex, calendar.StartIndex);
            }

            // Without custom weights nothing can be weighted, so an empty range is returned.
            if (CustomWeights.Count == 0)
            {
                return Pair.Create(calendar.StartIndex, calendar.StartIndex);
            }
            
            int startIdx = startShortest ? int.MinValue : int.MaxValue;
            int endIdx = endShortest ? int.MaxValue : int.MinValue;
            
            // Only the constituent series bound the range here; user weights have no series of
            // their own.
            foreach (ObservationValueCollection observations in ActiveSeries.Select(x => x.Series.Observations))
            {
                int itemStartIndex = observations.StartIndex;
                if (startShortest)
                {
                    if (itemStartIndex > startIdx)
                    {
                        startIdx = itemStartIndex;
                    }
                }
                else if (itemStartIndex < startIdx)
                {
                    startIdx = itemStartIndex;
                }
                
                int itemEndIndex = itemStartIndex + observations.Count;
                if (endShortest)
                {
                    if (itemEndIndex < endIdx)
                    {
                        endIdx = itemEndIndex;
                    }
                }
                else if (itemEndIndex > endIdx)
                {
                    endIdx = itemEndIndex;
                }
            }

            // The first custom weight entry is treated as the earliest date weights exist. The
            // range never starts before it.
            int firstCalculationDate = CustomWeights.First().First; 
            if (firstCalculationDate > startIdx)
            {
                startIdx = firstCalculationDate;
            }

            return Pair.Create(startIdx, endIdx);
        }

        /// <summary>
        /// Gets the active series
        /// </summary>
        protected List<IndexBuilderComponent> ActiveSeries { get; private set; } = default!;
        
        /// <summary>
        /// Gets the custom weights
        /// </summary>
        protected List<Pair<int, List<double>>> CustomWeights { get; private set; } = default!;
    }
}
