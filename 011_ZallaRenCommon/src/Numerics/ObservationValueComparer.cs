/*
 * Compares observation values. Two values are equal only if their forecast and missing flags
 * match. Two missing values are equal whatever numbers they hold. Otherwise the numeric check goes
 * to the abstract double overload. Three nested subclasses supply that check: a bit-pattern (ULP)
 * comparison with the default precision, the same comparison with a chosen precision, or an
 * absolute-difference test against a delta.
 */
using System;
using System.Collections.Generic;
using ZallaRen.Common.Entities;

namespace ZallaRen.Common.Numerics
{
	public abstract class ObservationValueComparer : EqualityComparer<ObservationValue>
	{
		public static ObservationValueComparer DefaultApproximately { get; } = new ApproximatelyObservationValueComparer();

		public static ObservationValueComparer Approximately(int precision)
		{
			// Rejects a zero or negative precision here, before any comparison runs.
			ArgumentOutOfRangeExceptionEx.ThrowIfNegativeOrZero(precision, nameof(precision));
			return new ApproximatelyObservationValueComparerWithPrecision(precision);
		}

		public static ObservationValueComparer Delta(double delta)
		{
			return new DeltaObservationValueComparer(delta);
		}

		public override bool Equals(ObservationValue x, ObservationValue y)
		{
			if (x.IsForecast != y.IsForecast || x.IsMissing != y.IsMissing)
			{
				return false;
			}

			// The flags already match here, so both values are missing and their numbers are
			// ignored.
			if (x.IsMissing && y.IsMissing)
			{
				return true;
			}
			return Equals(x.Value, y.Value);
		}

		/// <summary>
		/// The hash uses only the forecast and missing flags, since Equals treats approximately
		/// equal values as equal.
		/// </summary>
		public override int GetHashCode(ObservationValue obj)
		{
			return (obj.IsForecast ? 1 : 0) | (obj.IsMissing ? 2 : 0);
		}

		protected abstract bool Equals(double x, double y);

		private sealed class ApproximatelyObservationValueComparer : ObservationValueComparer
		{
			protected override bool Equals(double x, double y)
			{
				// This overload compares with a precision of 901.
				return NumericalUtilities.AreValuesApproximatelyEqual(x, y);
			}
		}

		private sealed class ApproximatelyObservationValueComparerWithPrecision : ObservationValueComparer
		{
			private readonly int m_precision;

			public ApproximatelyObservationValueComparerWithPrecision(int precision)
			{
				m_precision = precision;
			}

			protected override bool Equals(double x, double y)
			{
				return NumericalUtilities.AreValuesApproximatelyEqual(x, y, m_precision);
			}
		}

		private sealed class DeltaObservationValueComparer : ObservationValueComparer
		{
			private readonly double m_delta;

			public DeltaObservationValueComparer(double delta)
			{
				m_delta = delta;
			}

			protected override bool Equals(double x, double y)
			{
				// The test is strict, so a delta of 0.1 treats 1.0 and 1.05 as equal. A zero or
				// negative delta matches nothing, and NaN never matches.
				return Math.Abs(x - y) < m_delta;
			}
		}
	}
}
