/*
 * Tests for the VAR calculator and the types under it: lag-subset enumeration, model-count
 * formulas, forecasts of a series modelled in differences, a stability-checked model container,
 * the lag order when exogenous lags are present, zero restrictions, and estimators built from
 * given solutions or precomputed products. Each test builds its own series, calendar and
 * calculator, so no state is shared between tests. Models are built in the same way each time: a
 * symmetric lag-1 model for two endogenous series, qualified by the Akaike criterion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Xunit;
using ZallaRen.Analytics.Econometrics;
using ZallaRen.Analytics.Econometrics.Estimators;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Enums;
using ZallaRen.Numerical;

namespace Belnetor.Tests.Analytics
{
    // The automatic VAR tries lag subsets: every ascending subset of the lags, counted per lag structure.
    public class VectorAutoregressionLagSearchTests
    {
        [Fact]
        public void LagSubsetsAreAllAscendingCombinationsSmallerSizesFirst()
        {
            // Lags {1, 2, 3} with subset sizes from 1 to 2: the three singletons come first, then
            // the three pairs in lexicographic order, which gives C(3,1) + C(3,2) = 6 subsets.
            var subsets = VectorAutoregressionCalculator.GetAllLagSubsets(new[] { 1, 2, 3 }, 1, 2);

            Assert.Equal(new[] { new[] { 1 }, new[] { 2 }, new[] { 3 }, new[] { 1, 2 }, new[] { 1, 3 }, new[] { 2, 3 } }, subsets);
            // The maximum size of 3 is larger than the two lags on offer, so the call throws
            // instead of returning an empty or shortened list.
            Assert.Throws<ArgumentOutOfRangeException>(() => VectorAutoregressionCalculator.GetAllLagSubsets(new[] { 1, 2 }, 1, 3));
        }

        [Fact]
        public void ModelCountsFollowTheLagStructure()
        {
            // Four lags with one or two per model: C(4,1) + C(4,2) symmetric models; three equations each choosing one of them: C(10,3).
            Assert.Equal(10, VectorAutoregressionCalculator.ComputeSymmetricVarModelCombinationsCount(4, 1, 2));
            // The 120 is 10 * 9 * 8 / 6. This means the three equations get three different
            // symmetric models, with no repeats and no order.
            Assert.Equal(120, VectorAutoregressionCalculator.ComputeSemisymmetricVarModelCombinationsCount(4, 1, 2, 3));
        }

        [Fact]
        public void ForecastsOfADifferencedSeriesChainFromTheLastLevel()
        {
            // The same VAR on two series modelled in differences, and on their differences as they are: a fitted
            // level is the level before plus the fitted difference, and the level forecasts are the last level plus
            // the running sum of the difference forecasts.
            var calendar = new SeriesCalendar(SeriesCalendarFrequency.Monthly, Weekdays.FullWeek, new DateTime(2000, 1, 1), 0, 40);
            // Two 40-point series, a * t + sin(a * t * t) for a = 1 and a = 2. The sine term keeps
            // their differences from being constant.
            var levels = new[] { 1.0, 2.0 }.Select(a => new ObservationValueCollection(Enumerable.Range(0, 40).Select(t => new ObservationValue(a * t + Math.Sin(a * t * t))).ToArray(), 0)).ToList();
            // Builds a calculator whose series carry the given differencing flag, fits lag 1 in
            // both equations, and returns the first series' fitted values followed by a 3-step
            // forecast.
            ObservationValueCollection Fitted(IReadOnlyCollection<ObservationValueCollection> series, bool differenced)
            {
                var calculator = new VectorAutoregressionCalculator(series, Array.Empty<ObservationValueCollection>(), calendar, null, null, new[] { differenced, differenced });
                var model = calculator.BuildVectorAutoregressionModel(new[] { new[] { 1 }, new[] { 1 } }, Array.Empty<int[]>(), true, null, new VectorAutoregressionModelQualification(InformationCriteriaType.Akaike, false));
                return calculator.PredictHorizon(model, false, 3, 0.95, false, CancellationToken.None).Values[0];
            }

            // The levels are flagged as differenced, so the calculator does the differencing
            // itself.
            var level = Fitted(levels, true);
            // The same model, this time on differences computed beforehand and left as they are.
            // In this series a difference at index t is the change from t-1 to t.
            var difference = Fitted(levels.Select(l => l.Difference()).ToList(), false);

            // An in-sample fitted level at 20 equals the observed level at 19 plus the fitted
            // difference at 20. The comparison is to 8 decimal places.
            Assert.Equal(levels[0][19].Value + difference[20].Value, level[20].Value, 8);
            // Index 40 is the first forecast past the 40 observations (indices 0 to 39), so it
            // chains from the last observed level.
            Assert.Equal(levels[0][39].Value + difference[40].Value, level[40].Value, 8);
            // From the second forecast onwards, each step adds to the previous forecast level and
            // not to an observation.
            Assert.Equal(level[40].Value + difference[41].Value, level[41].Value, 8);
            Assert.Equal(level[41].Value + difference[42].Value, level[42].Value, 8);
        }

        [Fact]
        public void ValidatingAStabilityCheckedContainerKeepsTheStableBestModel()
        {
            // Without keepEverything only the criteria are stored: the best model that Add found stable stays after Validate.
            var calendar = new SeriesCalendar(SeriesCalendarFrequency.Monthly, Weekdays.FullWeek, new DateTime(2000, 1, 1), 0, 40);
            // Pure sine series with no trend, modelled as they are (the flags are false).
            var series = new[] { 1.0, 2.0 }.Select(a => new ObservationValueCollection(Enumerable.Range(0, 40).Select(t => new ObservationValue(Math.Sin(a * t * t))).ToArray(), 0)).ToList();
            var calculator = new VectorAutoregressionCalculator(series, Array.Empty<ObservationValueCollection>(), calendar, null, null, new[] { false, false });
            var model = calculator.BuildVectorAutoregressionModel(new[] { new[] { 1 }, new[] { 1 } }, Array.Empty<int[]>(), true, null, new VectorAutoregressionModelQualification(InformationCriteriaType.Akaike, false));
            // With stability checking on, Add only keeps a model as the best one if it passes the
            // check.
            var container = new VectorAutoregressionModelContainer(checkStability: true);
            container.Add(model);

            // Assert.Same below checks identity, so the container must still hold the very
            // instance that was added, not an equal copy.
            container.Validate(CancellationToken.None);

            Assert.Same(model, container.BestModel);
        }

        [Fact]
        public void ExogenousLagsBeyondTheEndogenousOnesSetTheModelsLagOrder()
        {
            // Endogenous lag 1 and exogenous lags 0 and 3: the model's lag order is 3.
            var endogenous = new[] { 1.0, 2.0 }.Select(a => new Vector(Enumerable.Range(0, 40).Select(t => Math.Sin(a * t * t)))).ToList();
            var exogenous = new Vector(Enumerable.Range(0, 40).Select(t => Math.Cos(3.0 * t * t)));
            // Endogenous lag 1 in both equations, and exogenous lags 0 and 3 on the single
            // exogenous series. MaxLag therefore takes the larger of the two kinds of lag.
            var design = new LaggedMatrix(endogenous, new List<Vector>(), new[] { exogenous }, new[] { new[] { 1 }, new[] { 1 } }, new List<int[]>(), new[] { new[] { 0, 3 } }, true, null, 0, IntegrationOrder.Level);
            // Each dependent series drops its first MaxLag observations so that its rows line up
            // with the design rows, which need that much history. With MaxLag 3, 37 rows remain.
            var estimator = new VectorAutoregressionEstimator(endogenous.Select(x => x.Skip(design.MaxLag)).ToList(), design);
            // Solve runs before ComputeStatistics, and both run before the estimator is wrapped in
            // a model.
            estimator.Solve(CancellationToken.None);
            estimator.ComputeStatistics();

            var model = new VectorAutoregressionSymmetricModel(estimator, new VectorAutoregressionModelQualification(InformationCriteriaType.Akaike, false));

            Assert.Equal(3, model.MaximumLag);
        }

        [Fact]
        public void ARestrictedModelIsFittedOnItsRestriction()
        {
            // x0(t) = 0.5 x0(t-1) + e, x1(t) = 0.4 x0(t-1) + 0.3 x1(t-1) + e; x1's lag is held out of x0's equation.
            var random = new Random(7);
            double x0 = 0, x1 = 0;
            // The deconstructing assignment evaluates its whole right side before assigning, so x1
            // uses the previous x0. The noise is uniform in [-0.5, 0.5), the seed 7 makes the run
            // repeatable, and ToList runs the updates exactly once, in order.
            var rows = Enumerable.Range(0, 400).Select(t => (x0, x1) = (0.5 * x0 + random.NextDouble() - 0.5, 0.4 * x0 + 0.3 * x1 + random.NextDouble() - 0.5)).ToList();
            var series = new[] { rows.Select(r => r.Item1), rows.Select(r => r.Item2) }.Select(s => new ObservationValueCollection(s.Select(v => new ObservationValue(v)).ToArray(), 0)).ToList();
            var calendar = new SeriesCalendar(SeriesCalendarFrequency.Monthly, Weekdays.FullWeek, new DateTime(1990, 1, 1), 0, 400);
            var calculator = new VectorAutoregressionCalculator(series, Array.Empty<ObservationValueCollection>(), calendar, null, null, new[] { false, false });

            // One zero restriction applies to the first equation, the one for x0.
            var model = calculator.BuildVectorAutoregressionModel(new[] { new[] { 1 }, new[] { 1 } }, Array.Empty<int[]>(), true,
                new[] { VectorAutoregressionRestriction.ZeroRestriction(0, 1, 1) }, new VectorAutoregressionModelQualification(InformationCriteriaType.Akaike, false));

            // The columns of the first equation's design matrix, each holding its variable index,
            // lag and fitted coefficient.
            var columns = model.Estimator.DesignMatrices[0].ColumnData;
            // The restricted coefficient comes out as zero to 9 decimal places, because it is
            // fixed and not estimated.
            Assert.Equal(0, columns.Single(c => c.VariableIndex == 1 && c.Lag == 1).Coefficient.Value, 9);
            // At 1 decimal place, xUnit rounds both values, so the estimate must lie roughly
            // within 0.45 to 0.55 of the generating 0.5.
            Assert.Equal(0.5, columns.Single(c => c.VariableIndex == 0 && c.Lag == 1).Coefficient.Value, 1);
        }

        [Fact]
        public void AModelBuiltFromGivenSolutionsCarriesThemToItsColumns()
        {
            var a = new Vector(new[] { 1.0, 3, 2, 5, 4, 6, 5, 8 });
            var b = new Vector(new[] { 2.0, 1, 4, 3, 6, 5, 8, 7 });
            // Two 8-point series, each with lag 1 in both equations.
            var design = new LaggedMatrix(new List<Vector> { a, b }, new List<int[]> { new[] { 1 }, new[] { 1 } }, true);

            // One design per equation (the second is built from the first) and one solution vector
            // per equation. The entries map by position onto the design's columns.
            var estimator = new VectorAutoregressionEstimator(new[] { a.Skip(1), b.Skip(1) }, new[] { design, new LaggedMatrix(design) },
                new[] { new Vector(new[] { 0.5, 0.2, 1.0 }), new Vector(new[] { 0.1, 0.6, 0.3 }) });

            // The second equation's second column gets the second entry of the second vector.
            Assert.Equal(0.6, estimator.DesignMatrices[1].ColumnData[1].Coefficient);
        }

        [Fact]
        public void AModelFromPrecomputedProjectionsSolvesAsTheModelFromItsDesign()
        {
            var a = new Vector(new[] { 1.0, 3, 2, 5, 4, 6, 5, 8 });
            var b = new Vector(new[] { 2.0, 1, 4, 3, 6, 5, 8, 7 });
            var design = new LaggedMatrix(new List<Vector> { a, b }, new List<int[]> { new[] { 1 }, new[] { 1 } }, true);
            var dependents = new[] { a.Skip(1), b.Skip(1) };
            var plain = new VectorAutoregressionEstimator(dependents, design);
            plain.Solve(CancellationToken.None);

            // This estimator is given the design's Selfproject result and, for each dependent,
            // design.LeftMultiply(y), instead of computing them from the design.
            var precomputed = new VectorAutoregressionEstimator(dependents, design, design.Selfproject(), dependents.Select(y => design.LeftMultiply(y)).ToArray());
            precomputed.Solve(CancellationToken.None);

            // Both routes must give the same coefficient to 9 decimal places.
            Assert.Equal(plain.DesignMatrices[1].ColumnData[1].Coefficient.Value, precomputed.DesignMatrices[1].ColumnData[1].Coefficient.Value, 9);
        }
    }
}
