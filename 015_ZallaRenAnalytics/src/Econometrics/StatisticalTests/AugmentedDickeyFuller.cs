/*
 * Builds an augmented Dickey-Fuller regression: it differences the series, describes its lags to a
 * LaggedMatrix design matrix, and aligns the dependent variable with that matrix's rows so sample
 * size and degrees of freedom follow from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.Analytics.Econometrics.Estimators;
using ZallaRen.Common.Enums;
using ZallaRen.Numerical;

namespace ZallaRen.Analytics.Econometrics.StatisticalTests
{
    public class AugmentedDickeyFuller : AutoregressiveEstimator
    {
        public AugmentedDickeyFuller(Vector vector, int minLag, int maxLag, bool intercept, bool trend, int timesDifferenced = 0)
        {
            if (minLag < 0)
                throw new ArgumentException("Minimum lag must be equal to or greater than zero", "minLag");
            if (maxLag < 0)
                throw new ArgumentException("Maximum lag must be equal to or greater than zero", "maxLag");
            if (minLag > maxLag)
                throw new ArgumentException("Minnimum lag cannot be greater than maximum lag");

            // The dependent variable is differenced one time more than the timesDifferenced order
            // the series is treated with.
            var differenced = vector.Difference(1 + timesDifferenced);
            Difference = timesDifferenced;

            var vectors = new List<Vector> { vector };
            var vectorTypes = new List<VariableType> { VariableType.Endogenous };
            IList<int[]> vectorLags;
            IList<IList<int[]>> vectorLagGroups;

            // With no lags requested, only one lag index set is given; otherwise the lag range is
            // raised to start at 1, so minLag 0 and maxLag 3 give groups {1} and {1, 2, 3}.
            if (minLag == 0 && maxLag == 0)
            {
                vectorLags = new List<int[]>(1) { new int[] { timesDifferenced } };
                vectorLagGroups = new List<IList<int[]>>(1) { new List<int[]>(1) { new[] { 1 } } };
            }
            else
            {
                vectorLags = new List<int[]>(1) { new[] { timesDifferenced, 1 + timesDifferenced } };
                minLag = Math.Max(minLag, 1);
                vectorLagGroups = new List<IList<int[]>>(1) { new List<int[]>() { One, Enumerable.Range(minLag, maxLag - minLag + 1).ToArray() } };
            }

            DesignMatrix = new LaggedMatrix(vectors, vectorTypes, vectorLags, vectorLagGroups, intercept, trend);

            // Keeps the last RowCount values so each value lines up with a design row; for example
            // 99 differenced values and 95 rows skip the first 4.
            DependentVariable = differenced.Skip(differenced.Count - DesignMatrix.RowCount);
            SampleSize = DesignMatrix.RowCount;
            DegreesOfFreedom = SampleSize - DesignMatrix.ColumnCount;
        }

        public int Difference { get; }

        private static readonly int[] One = new[] { 1 };
    }
}
