/*
 * An immutable histogram bin defined by its midpoint and width, with one bound half a width either
 * side; for midpoint 4 and width 2 the bounds are 3 and 5. Which bound is inclusive is decided by
 * the callers that compare observations against these bounds, not by the struct.
 */
#region Using Directives

using System;

using ZallaRen.Common.Entities;

#endregion

namespace ZallaRen.Analytics.Analyses.Histogram
{
	public readonly struct HistogramBin : IEquatable<HistogramBin>
	{
		#region Private Fields

		/// <summary>
		/// Kept as an ObservationValue so that halving the bin size stays within ObservationValue
		/// arithmetic.
		/// </summary>
		private static readonly ObservationValue Two = new ObservationValue(2.0);

        #endregion

		#region Public Constructors
		public HistogramBin(ObservationValue midpoint, ObservationValue binSize)
		{
			var bsd2 = binSize / Two;
			Midpoint = midpoint;
			LowerBounds = midpoint - bsd2;
			UpperBounds = midpoint + bsd2;
		}

		#endregion

		#region Public Properties
		public ObservationValue LowerBounds { get; }

		public ObservationValue UpperBounds { get; }

		public ObservationValue Midpoint { get; }

		/// <summary>
		/// Formats the midpoint with the current culture, so the same bin gives different text in
		/// different locales.
		/// </summary>
		public string Label => Midpoint.Value.ToString(System.Globalization.CultureInfo.CurrentCulture);

		#endregion

		#region Public Methods

		public bool Equals(HistogramBin other)
		{
			return Midpoint.Equals(other.Midpoint)
				&& UpperBounds.Equals(other.UpperBounds)
				&& LowerBounds.Equals(other.LowerBounds);
		}

		public override bool Equals(object obj)
		{
			return obj is HistogramBin other && Equals(other);
		}

		public static bool operator ==(HistogramBin left, HistogramBin right)
		{
			return left.Equals(right);
		}

		public static bool operator !=(HistogramBin left, HistogramBin right)
		{
			return !left.Equals(right);
		}

		/// <summary>
		/// Combines the same three values that Equals compares, so bins that compare equal also
		/// hash alike.
		/// </summary>
		public override int GetHashCode()
		{
			return 27 * Midpoint.GetHashCode() + UpperBounds.GetHashCode() + LowerBounds.GetHashCode();
		}

		#endregion
	}
}
