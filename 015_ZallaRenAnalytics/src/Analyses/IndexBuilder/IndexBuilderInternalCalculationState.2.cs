using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using ZallaRen.AnalyticsProperties.Analyses.IndexBuilder;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.IndexBuilder
{
    /// <summary>
    /// Represents the current internal calculation state of an index builder
    /// </summary>
    public class IndexBuilderInternalCalculationState
    {
        /// <summary>
        /// Gets the channel properties
        /// </summary>
        public Dictionary<string, IndexBuilderChannelProperties> ChannelProperties { get; } = new Dictionary<string, IndexBuilderChannelProperties>();
        
        /// <summary>
        /// Initializes a new instance of the <see cref="IndexBuilderInternalCalculationState"/> type
        /// </summary>
        /// <param name="calculator">The index calculator</param>
        public IndexBuilderInternalCalculationState(IndexCalculator calculator)
        {
            // A new state always starts out needing a calculation; only CalculationsAreDone clears
            // the flag.
            Calculator = calculator;
            CalculationNeeded = true;
        }

        /// <summary>
        /// Gets the index calculator
        /// </summary>
        public IndexCalculator Calculator { get; }

        /// <summary>
        /// Gets the calculator properties used for the last calculation or <see langword="null"/> if
        /// properties haven't been set yet
        /// </summary>
        public IndexBuilderProperties? Properties { get; set; }

        /// <summary>
        /// Gets a value representing whether a calculation is needed
        /// </summary>
        public bool CalculationNeeded { get; private set; }

        /// <summary>
        /// Gets the frequency that the index was calculated at
        /// </summary>
        [SuppressMessage("ReSharper", "AutoPropertyCanBeMadeGetOnly.Local", Justification = "Clarity")]
        public SeriesCalendarFrequency CalculationFrequency { get; private set; }

        /// <summary>
        /// Sets the state to indicate that the calculations are done
        /// </summary>
        /// <param name="frequency">The frequency the index was calculated in</param>
        public void CalculationsAreDone(SeriesCalendarFrequency frequency)
        {
            // Record the frequency before clearing the flag, so a finished state always reports
            // the frequency its IndexSeries was built at.
            CalculationFrequency = frequency;
            CalculationNeeded = false;
        }
    }
}
