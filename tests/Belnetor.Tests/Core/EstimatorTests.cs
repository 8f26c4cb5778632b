/*
 * Checks the regression, matrix and time-series model classes against inputs whose answers can be
 * worked out by hand or are built into generated data. Simulated series draw from Random with the
 * fixed seed 7, so each run sees the same noise and the loose tolerances on fitted coefficients
 * hold from run to run. The precision argument of Assert.Equal counts decimal places: 0 on a
 * constant of 2 accepts anything that rounds to 2, while the exact cases use 9 to 12. Coefficient
 * lists put the constant first, then the autoregressive and then the moving-average terms, as the
 * indices asserted show.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ZallaRen.Analytics.Econometrics;
using ZallaRen.Analytics.Econometrics.Estimators;
using ZallaRen.Common.Entities;
using ZallaRen.Numerical;
using ZallaRen.Numerical.Estimators;
using ZallaRen.Numerical.Matrices;
using Xunit;

namespace Belnetor.Tests.Core;

public class EstimatorTests
{
    [Fact]
    public void WeightedLeastSquaresStartsFromTheOrdinaryLeastSquaresFit()
    {
        var x = new Vector(new[] { 1.0, 2, 3, 4, 5, 6 });
        var y = new Vector(new[] { 3.1, 4.9, 7.2, 8.8, 11.1, 13.0 });
        var design = new Matrix(new[] { new Vector(6, 1.0), x });

        var estimator = new WeightedLeastSquaresEstimator(y, design);

        // By hand: x has mean 3.5 and Sxx = 17.5, and the deviations times y sum to Sxy = 34.85,
        // so the slope is 34.85 / 17.5 = 1.9914286 and the intercept is 8.016667 - 1.9914286 * 3.5
        // = 1.0466667.
        Assert.Equal(1.0466667, estimator.Coefficients[0], 6);
        Assert.Equal(1.9914286, estimator.Coefficients[1], 6);
        // With an intercept the residuals of the least-squares fit sum to zero.
        Assert.Equal(0, estimator.Residuals.Sum(), 9);
        // Construction alone gives the ordinary fit above and leaves HasConverged false.
        Assert.False(estimator.HasConverged);
    }

    [Fact]
    public void MatrixSolvesInvertsAndFactorizes()
    {
        // The six numbers fill the upper triangle row by row, giving [[4, 2, 0.6], [2, 5, 1],
        // [0.6, 1, 3]]; the reduced {4, 0.6, 3} below, which drops row and column 1, bears this
        // out.
        var a = new SymmetricMatrix(new[] { 4.0, 2, 0.6, 5, 1, 3 }, 3);

        var inverse = a.Inverse();
        var identity = a.Multiply(inverse);
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                Assert.Equal(i == j ? 1 : 0, identity[i, j], 12);
            }
        }

        // Here A = U'U with U upper triangular, and U's diagonal is 2, 2 and sqrt(2.7875). The
        // product of the squared diagonal entries is then 4 * 4 * 2.7875 = 44.6, which is A's
        // determinant.
        var upper = a.CholeskyDecompose();
        var rebuilt = upper.Transpose().Multiply(upper);
        Assert.Equal(a[2, 1], rebuilt[2, 1], 12);
        Assert.Equal(a.Determinant(), upper.Diagonal.Aggregate(1.0, (p, d) => p * d * d), 10);

        // Dropping a variable from the factor gives the factor of the reduced matrix.
        var reduced = upper.DeleteColumn(1);
        var expected = new SymmetricMatrix(new[] { 4.0, 0.6, 3 }, 2);
        // Removing column 1 of U leaves the columns (2, 0, 0) and (0.3, 0.35, 1.6696). Their cross
        // products are 4, 0.6 and 0.09 + 0.1225 + 2.7875 = 3.
        var product = reduced.Transpose().Multiply(reduced);
        Assert.Equal(expected[1, 0], product[1, 0], 12);
        Assert.Equal(expected[1, 1], product[1, 1], 12);

        // The rows (1, 2) and (2, 4) are proportional, so the determinant is 0 and Inverse throws
        // SingularException.
        Assert.Throws<SingularException>(() => new Matrix(new[] { new[] { 1.0, 2 }, new[] { 2.0, 4 } }).Inverse());
    }

    [Fact]
    public void LaggedMatrixWithAConstantLeavesTheCallersListsAsTheyWere()
    {
        // x with lags 1 and 2 and a constant: row 0 is 1, x[1] and x[0]; the caller's arrays get no constant.
        var x = new Vector(new[] { 1.0, 2, 3, 4, 5, 6 });
        var vectors = new[] { x };
        var lags = new[] { new[] { 1, 2 } };

        var matrix = new LaggedMatrix(vectors, lags, true);

        Assert.Equal(new[] { 1.0, 2, 1 }, matrix.GetRow(0).ToArray());
        // There are four rows: the six values less the two lost to the longest lag.
        Assert.Equal(4, matrix.RowCount);
        Assert.Equal(new[] { new[] { 1, 2 } }, lags);
    }

    [Fact]
    public void YuleWalkerArimaFitsAnAutoregressionOfOrderOne()
    {
        // x(t) = 2 + 0.6 x(t-1) + e(t), the mean being 5.
        var random = new Random(7);
        var values = new ObservationValue[400];
        var previous = 5.0;
        for (int t = 0; t < values.Length; t++)
        {
            // The noise is uniform on [-0.5, 0.5). Starting from the mean 5 keeps the early values
            // near the level the process settles at.
            previous = 2 + 0.6 * previous + (random.NextDouble() - 0.5);
            values[t] = new ObservationValue(previous);
        }

        var calendar = new SeriesCalendar(SeriesCalendarFrequency.Monthly, Weekdays.FullWeek, new DateTime(1990, 1, 1), 0, values.Length);
        var model = new AutoregressiveMovingAverageCalculator(new ObservationValueCollection(values, 0), calendar, PointInTime.Empty, PointInTime.Empty)
            .ComputeModel(1, 0, 0, true, DistributionFamily.YuleWalker);

        var coefficients = model.Estimator.Coefficients;
        // Coefficient 1 is the AR term, matched to one decimal. Coefficient 0 is the constant: the
        // mean 5 times (1 - 0.6) gives 2.
        Assert.Equal(0.6, coefficients[1], 1);
        Assert.Equal(2.0, coefficients[0], 0);
        // There is one residual fewer than the 400 values, since the first value has no
        // predecessor for the lag.
        Assert.Equal(values.Length - 1, model.Estimator.Residuals.Count);
        // The YuleWalker constructor given the arguments 0, 0 throws InvalidOperationException.
        Assert.Throws<InvalidOperationException>(() => new YuleWalker(new Vector(values.Select(v => v.Value)), 0, 0, true));
    }

    [Fact]
    public void GaussianArimaFitsAnArmaModelAndReportsItsCriteria()
    {
        // x(t) = 2 + 0.6 x(t-1) + e(t) + 0.3 e(t-1), the mean being 5.
        var random = new Random(7);
        var values = new ObservationValue[400];
        double previous = 5.0, shock = 0;
        for (int t = 0; t < values.Length; t++)
        {
            double e = random.NextDouble() - 0.5;
            previous = 2 + 0.6 * previous + e + 0.3 * shock;
            // shock carries the previous draw into the next step, which gives the MA term 0.3
            // e(t-1).
            shock = e;
            values[t] = new ObservationValue(previous);
        }

        var calendar = new SeriesCalendar(SeriesCalendarFrequency.Monthly, Weekdays.FullWeek, new DateTime(1990, 1, 1), 0, values.Length);
        var estimator = new AutoregressiveMovingAverageCalculator(new ObservationValueCollection(values, 0), calendar, PointInTime.Empty, PointInTime.Empty)
            .ComputeModel(1, 0, 1, true, DistributionFamily.Gaussian).Estimator;

        Assert.Equal(2.0, estimator.Coefficients[0], 0);
        Assert.Equal(0.6, estimator.Coefficients[1], 1);
        Assert.Equal(0.3, estimator.Coefficients[2], 1);
        // Three parameters: the AR and MA terms and the constant.
        Assert.Equal(-2 * estimator.LogLikelihood + 2 * 3, estimator.AIC, 9);
        // The BIC penalty per parameter is log(398) ≈ 5.99, the 400 values less two, against 2 per
        // parameter for the AIC.
        Assert.Equal(-2 * estimator.LogLikelihood + Math.Log(values.Length - 2) * 3, estimator.BIC, 9);
    }

    [Fact]
    public void SeasonalArimaSearchFitsTheSeasonalLags()
    {
        // A monthly series with a yearly pattern: the seasonal lags are multiples of 12.
        var random = new Random(7);
        // sin(t·π/6) repeats every 12 months, so the yearly pattern sits at lag 12.
        var values = Enumerable.Range(0, 120).Select(t => new ObservationValue(5 + Math.Sin(t * Math.PI / 6) + random.NextDouble() - 0.5)).ToArray();
        var calendar = new SeriesCalendar(SeriesCalendarFrequency.Monthly, Weekdays.FullWeek, new DateTime(1990, 1, 1), 0, values.Length);
        var best = new AutoregressiveMovingAverageCalculator(new ObservationValueCollection(values, 0), calendar, PointInTime.Empty, PointInTime.Empty)
            .FindBestSeasonalARIMAModelCombinations(1, 1, 1, 0, DistributionFamily.Gaussian, CancellationToken.None).Best;

        // Each lag list pairs the ordinary lag 1 with the seasonal lag 12.
        Assert.Equal(new[] { 1, 12 }, best.Estimator.ARlags);
        Assert.Equal(new[] { 1, 12 }, best.Estimator.MAlags);
    }

    [Fact]
    public void SeasonalArimaFitsTheSeasonallyDifferencedSeries()
    {
        // x(t) = t², differenced once at lag 12, is 24 t + 144: each value is the one before plus 24.
        var values = Enumerable.Range(0, 40).Select(t => new ObservationValue(t * t)).ToArray();
        var calendar = new SeriesCalendar(SeriesCalendarFrequency.Monthly, Weekdays.FullWeek, new DateTime(1990, 1, 1), 0, values.Length);
        var estimator = new AutoregressiveMovingAverageCalculator(new ObservationValueCollection(values, 0), calendar, PointInTime.Empty, PointInTime.Empty)
            .ComputeModel(1, 0, 0, 0, 1, 0, 12, true).Estimator;

        // Worked: the differenced series runs 144, 168, 192 and so on. It has 28 values, the 40
        // less 12, and y(t) = 24 + 1·y(t-1) fits it exactly, which is why 6 decimals are asked
        // for.
        Assert.Equal(24, estimator.Coefficients[0], 6);
        Assert.Equal(1, estimator.Coefficients[1], 6);
    }

    [Fact]
    public void FixedEffectsPanelRegressesOnTheDemeanedDesign()
    {
        // The mean design of the two groups is { 2, 2, 4, 3 }, so group 0 regresses on
        // { -1, 0, -1, 1 }, of which its dependent is three times.
        var panel = new PanelEstimator(
            new[] { new Vector(new[] { -3.0, 0, -3, 3 }), new Vector(new[] { 1.0, 2, 3, 4 }) },
            new List<IList<Vector>> { new[] { new Vector(new[] { 1.0, 2, 3, 4 }) }, new[] { new Vector(new[] { 3.0, 2, 5, 2 }) } });

        // Group 1's demeaned design is {1, 0, 1, -1}, the negative of group 0's.
        panel.SolveWithFixedEffects();

        Assert.Equal(3, panel.CoefficientsList[0][0], 9);
    }

    [Fact]
    public void RestrictedSystemEstimateKeepsItsRestriction()
    {
        var ones = new Vector(6, 1.0);
        var x = new Vector(new[] { 1.0, 2, 3, 4, 5, 6 });
        var z = new Vector(new[] { 2.0, 1, 4, 3, 6, 5 });
        var estimator = new EstimatedGeneralizedLeastSquaresEstimator(
            new[] { new Vector(new[] { 4.1, 5.8, 8.2, 9.9, 12.1, 13.8 }), new Vector(new[] { 2.2, 1.4, 3.1, 2.4, 4.1, 3.4 }) },
            new List<ITallMatrix> { new Matrix(new[] { ones, x }), new Matrix(new[] { ones, z }) });

        // The slope of the first equation is held at 1.
        estimator.AddRestriction(new GeneralizedLeastSquaresRegressionRestriction(0, 1, 1.0));
        estimator.Solve(CancellationToken.None);

        // Unrestricted, the first equation's slope would be about 34.55 / 17.5 ≈ 1.97, so this
        // checks that the restriction actually binds.
        Assert.Equal(1, estimator.CoefficientsList[0][1], 9);
    }

    [Fact]
    public void SystemEstimatorCovarianceUsesEachEquationsOwnDesign()
    {
        var ones = new Vector(6, 1.0);
        var x = new Vector(new[] { 1.0, 2, 3, 4, 5, 6 });
        var z = new Vector(new[] { 2.0, 1, 4, 3, 6, 5 });
        // The third column of 0s and 1s gives the second equation three coefficients against the
        // first's two.
        var second = new Matrix(new[] { ones, z, new Vector(new[] { 1.0, 0, 0, 1, 1, 0 }) });
        var estimator = new EstimatedGeneralizedLeastSquaresEstimator(
            new[] { new Vector(new[] { 4.1, 5.8, 8.2, 9.9, 12.1, 13.8 }), new Vector(new[] { 2.2, 1.4, 3.1, 2.4, 4.1, 3.4 }) },
            new List<ITallMatrix> { new Matrix(new[] { ones, x }), second });

        estimator.Solve(CancellationToken.None);
        estimator.ComputeStatistics();

        // Two coefficients for the first equation and three for the second; the second's own block is σ22 (Z'Z/n)⁻¹.
        Assert.Equal(5, estimator.EstimatorCovarianceMatrix.RowCount);
        // Index 4 is the second equation's third coefficient: the first equation's two
        // coefficients come first, then index 2 of the second.
        Assert.Equal(estimator.ResidualCovarianceMatrix[1, 1] * (second.Selfproject() / 6).GetInverse()[2, 2], estimator.EstimatorCovarianceMatrix[4, 4], 9);
    }
}
