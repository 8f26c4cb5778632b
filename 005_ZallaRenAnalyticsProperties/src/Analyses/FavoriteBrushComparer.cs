/*
 * Decides when two favorite brushes count as the same value for an IEqualityComparer consumer.
 * Style and pattern must match exactly. After that, only the fields the style draws with are
 * compared: colors as exact strings, doubles through the approximate test in NumericalUtilities.
 * Popularity and Pinned never take part, so a pinned brush and an unpinned brush with the same
 * look are equal.
 */
using System.Collections.Generic;
using ZallaRen.Common.Numerics;

namespace ZallaRen.AnalyticsProperties.Analyses
{
    public class FavoriteBrushComparer : IEqualityComparer<FavoriteBrush>
    {
        public bool Equals(FavoriteBrush x, FavoriteBrush y)
        {
            // A null on either side returns false, so even two nulls are unequal. GetHashCode, by
            // contrast, dereferences its argument with no null check.
            if (x == null)
            {
                return false;
            }

            if (y == null)
            {
                return false;
            }

            if (x.DrawingStyle != y.DrawingStyle)
            {
                return false;
            }

            if (x.Pattern != y.Pattern)
            {
                return false;
            }

            // Solid compares only StartColor, so two solids that differ in EndColor or Angle are
            // equal. Gradient ignores the center point, and Radial ignores Angle. Any other style
            // falls back to StartColor alone. The strings compare ordinally and case-sensitively,
            // so "#FF0000" and "#ff0000" are different colors here.
            switch (x.DrawingStyle)
            {
                case ColorDrawingStyle.Solid:
                    return x.StartColor == y.StartColor;
                case ColorDrawingStyle.Gradient:
                    return
                        x.StartColor == y.StartColor
                        && x.EndColor == y.EndColor
                        && NumericalUtilities.AreValuesApproximatelyEqual(x.GradientStopStart, y.GradientStopStart)
                        && NumericalUtilities.AreValuesApproximatelyEqual(x.GradientStopEnd, y.GradientStopEnd)
                        && NumericalUtilities.AreValuesApproximatelyEqual(x.Angle, y.Angle);
                case ColorDrawingStyle.Radial:
                    return
                        x.StartColor == y.StartColor
                        && x.EndColor == y.EndColor
                        && NumericalUtilities.AreValuesApproximatelyEqual(x.GradientStopStart, y.GradientStopStart)
                        && NumericalUtilities.AreValuesApproximatelyEqual(x.GradientStopEnd, y.GradientStopEnd)
                        && NumericalUtilities.AreValuesApproximatelyEqual(x.PointX, y.PointX)
                        && NumericalUtilities.AreValuesApproximatelyEqual(x.PointY, y.PointY);
                default:
                    return x.StartColor == y.StartColor;
            }
        }

        /// <summary>
        /// Must hash only fields that Equals compares exactly for the same style. The doubles are
        /// compared approximately, so they are left out of the hash. Throws if StartColor, or
        /// EndColor on a gradient, is null.
        /// </summary>
        public int GetHashCode(FavoriteBrush obj)
        {
            // XOR combines the parts. Swapping which value sits in which field could collide, but
            // that affects only bucket spread, not correctness.
            int result = obj.StartColor.GetHashCode() ^ obj.DrawingStyle.GetHashCode();
            result ^= obj.Pattern.GetHashCode();

            // EndColor is mixed in only for the two styles whose Equals compares it. Two equal
            // solids that differ in EndColor therefore still hash alike.
            if (obj.DrawingStyle == ColorDrawingStyle.Gradient
                || obj.DrawingStyle == ColorDrawingStyle.Radial)
            {
                result ^= obj.EndColor.GetHashCode();
            }

            return result;
        }
    }
}
