using System;
using System.Collections.Generic;

namespace ZallaRen.Common.Numerics
{
   /// <summary>
   /// Class in the spirit of the inbuilt <see cref="Comparer{T}"/> and <see cref="EqualityComparer{T}"/>, adapted to double values.
   /// </summary>
   public abstract class DoubleComparer : EqualityComparer<Double>
   {
      /// <summary>
      /// Simple equalizer which uses approximation equality (@see <see cref="NumericalUtilities.AreValuesApproximatelyEqual(double,double)"/>)
      /// between the given values.
      /// </summary>
      private sealed class ApproximatelyDoubleComparer : DoubleComparer
      {
         /// <inheritdoc />
         protected override bool EqualsCore(double x, double y)
         {
            return NumericalUtilities.AreValuesApproximatelyEqual(x, y);
         }
      }

      /// <summary>
      /// <see cref="DoubleComparer"/> which determines equality between doubles by using approximate equality based on decimal precision
      /// (@see <see cref="NumericalUtilities.AreValuesApproximatelyEqual(double,double,int)"/>).
      /// </summary>
      private sealed class ApproximatelyDoubleComparerWithPrecision : DoubleComparer
      {
         /// <summary>
         /// The decimal precision as per <see cref="NumericalUtilities.AreValuesApproximatelyEqual(double,double,int)"/>.
         /// </summary>
         private readonly Int32 m_precision;

         /// <summary>
         /// Constructs a new instance with the given precision.
         /// </summary>
         /// <param name="precision">the precision to use</param>
         public ApproximatelyDoubleComparerWithPrecision(Int32 precision)
         {
            m_precision = precision;
         }

         /// <inheritdoc />
         protected override Boolean EqualsCore(Double x, Double y)
         {
            return NumericalUtilities.AreValuesApproximatelyEqual(x, y, m_precision);
         }
      }

      /// <summary>
      /// Simple equalizer which uses a defined delta to distinguish equality between doubles. Two values are equal if their delta
      /// is smaller than the specified amount.
      /// </summary>
      private sealed class DeltaDoubleComparer : DoubleComparer
      {
         /// <summary>
         /// The specified delta.
         /// </summary>
         private readonly Double m_delta;

         /// <summary>
         /// Constructs a new instance for the specified delta.
         /// </summary>
         /// <param name="delta">the delta to use when performing comparisons.</param>
         public DeltaDoubleComparer(Double delta)
         {
            m_delta = delta;
         }

         /// <inheritdoc />
         protected override Boolean EqualsCore(Double x, Double y)
         {
            // The comparison is strict, so a delta of zero or less never reports equality, not
            // even for a value compared with itself. NaN never compares equal either.
            return Math.Abs(x - y) < m_delta;
         }
      }

      private static readonly ApproximatelyDoubleComparer ApproximatelyInstance = new ApproximatelyDoubleComparer();

      /// <summary>
      /// <see cref="DoubleComparer"/> which determines equality between doubles by using <see cref="NumericalUtilities.AreValuesApproximatelyEqual(double,double)"/>.
      /// </summary>
      public static DoubleComparer DefaultApproximately => ApproximatelyInstance;

      /// <summary>
      /// <see cref="DoubleComparer"/> which determines equality between doubles by using approximate equality based on decimal precision
      /// (@see <see cref="NumericalUtilities.AreValuesApproximatelyEqual(double,double,int)"/>).
      /// </summary>
      public static DoubleComparer Approximately(Int32 precision)
      {
         // Zero and negative precision are rejected here, before any comparer is created.
         ArgumentOutOfRangeExceptionEx.ThrowIfNegativeOrZero(precision, nameof(precision));

         return new ApproximatelyDoubleComparerWithPrecision(precision);
      }

      /// <summary>
      /// <see cref="DoubleComparer"/> which determines equality between doubles by using a specified delta.
      /// </summary>
      /// <param name="delta">the delta</param>
      public static DoubleComparer Delta(Double delta)
      {
         // The delta is not checked, so callers choose its sign and size.
         return new DeltaDoubleComparer(delta);
      }

      /// <inheritdoc />
      public override Boolean Equals(Double x, Double y)
      {
         return EqualsCore(x, y);
      }

      /// <inheritdoc />
      public override Int32 GetHashCode(Double obj)
      {
         // We override because EqualityComparer<> has a generic GetHashCode method relying on EqualityComparer<>.Default.
         // We want to be consistent in that we'd use something that is consistent with 'Equals' and not specific to default
         // equality comparer.

         // Approximate equality is not transitive, so only a constant hash code stays consistent with 'Equals'.
         return 0;
      }

      /// <summary>
      /// Base implementation for equality check.
      /// </summary>
      /// <param name="x">the first value</param>
      /// <param name="y">the second value</param>
      /// <returns>true if the given values are equal for this scheme, false otherwise.</returns>
      protected abstract Boolean EqualsCore(Double x, Double y);
   }
}
