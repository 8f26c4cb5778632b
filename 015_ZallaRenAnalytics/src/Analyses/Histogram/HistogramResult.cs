/*
 * Holds the outcome of CreateHistogram: either an error message, or per-bin x and y values
 * together with optional normal-curve values and labels.
 */
#region Using Directives

using System;

using ZallaRen.Common.Entities;

#endregion

namespace ZallaRen.Analytics.Analyses.Histogram
{
	public sealed class HistogramResult
	{
		#region Public Constructors

		/// <summary>
		/// Error result: HasError is true and every value array stays null.
		/// </summary>
		public HistogramResult(string errorMessage)
		{
			HasError = true;
			ErrorMessage = errorMessage;
		}

		/// <summary>
		/// X and Y must not be null. The normal array may be null, which is what callers pass when
		/// the mean or the standard deviation is missing.
		/// </summary>
		public HistogramResult(
			ObservationValue[] valuesX, 
            ObservationValue[] valuesY, 
            ObservationValue[] normalDistribution,
            ValueLabels labels)
		{
			ValuesX = valuesX ?? throw new ArgumentNullException(nameof(valuesX));
            ValuesY = valuesY ?? throw new ArgumentNullException(nameof(valuesY));
            NormalDistribution = normalDistribution;
            Labels = labels;
        }

        #endregion

        #region Public Properties

        public string ErrorMessage { get; }

        public bool HasError { get; }

        public ObservationValue[] ValuesX { get; }

        public ObservationValue[] ValuesY { get; }

        public ObservationValue[] NormalDistribution { get; }

        public ValueLabels Labels { get; }

        public string PrimaryName { get; set; }

        #endregion
    }
}
