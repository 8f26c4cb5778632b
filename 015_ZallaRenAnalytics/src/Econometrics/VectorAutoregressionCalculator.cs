/*
 * Builds, searches and forecasts vector autoregression models over a set of time series. The
 * constructors align endogenous series (differenced where flagged as integrated), deterministic
 * series and exogenous series on one SeriesIntersection, and cache each series as a Vector read
 * through that intersection. The model builders turn these vectors and caller-supplied lag lists
 * into LaggedMatrix design matrices, then solve them with VectorAutoregressionEstimator or its
 * structural variant. The lag-subset helpers enumerate candidate lag structures, which the GetBest
 * methods fit in parallel, collecting results under a lock. PredictHorizon forecasts through
 * PredictLevelValueHorizon, restores levels for differenced series and can add normal confidence
 * bands. Fields are set only by the constructors, so parallel fits share the cached vectors and
 * the intersection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Analytics.Econometrics.Estimators;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Enums;
using ZallaRen.Common.Utilities;
using ZallaRen.DataSeries;
using ZallaRen.Numerical;
using ZallaRen.Numerical.Matrices;

namespace ZallaRen.Analytics.Econometrics
{
    /// <summary>
    /// Provides methods for estimating, selecting and forecasting vector autoregression models.
    /// </summary>
    public class VectorAutoregressionCalculator
    {
        /// <summary>
        /// Endogenous series as modelled. Each series whose areIntegrated flag is set is replaced
        /// by its Difference(), and the others are kept as given. Entries are in input order and
        /// line up with m_treatSeriesAsDifferenced and m_originalEndogenousValueCollections.
        /// </summary>
        private readonly IList<ObservationValueCollection> m_endogenousValueCollections;

        /// <summary>
        /// Exogenous series. This list is never null: the second constructor leaves it empty, and
        /// the first uses an empty list when the argument is null.
        /// </summary>
        private readonly IList<ObservationValueCollection> m_exogenousValueCollections;

        /// <summary>
        /// Deterministic series, or an empty list when none are supplied. Entries may be null,
        /// which is why m_anyDeterministic is tracked separately.
        /// </summary>
        private readonly IList<ObservationValueCollection> m_deterministicValueCollections;

        /// <summary>
        /// True when at least one deterministic entry is non-null. The model builders require and
        /// scan deterministic lag lists only when this is set.
        /// </summary>
        private readonly bool m_anyDeterministic;

        /// <summary>
        /// The areIntegrated array itself, with one flag per endogenous series. The builders map it
        /// to integration orders, and PredictLevelValueHorizon uses it to add levels back onto
        /// forecasts of differenced series.
        /// </summary>
        private readonly bool[] m_treatSeriesAsDifferenced;

        /// <summary>
        /// Undifferenced endogenous inputs in input order. They are used to rebuild levels after
        /// forecasting, and GenerateLagSubsets takes its equation count from them.
        /// </summary>
        private readonly ObservationValueCollection[] m_originalEndogenousValueCollections;

        /// <summary>
        /// Initializes a new instance of the <see cref="VectorAutoregressionCalculator"/> class.
        /// </summary>
        /// <param name="endogenousObservationValueCollections">The endogenous vaariables.</param>
        /// <param name="deterministicObservationValueCollections">The deterministic variables</param>
        /// <param name="exogenousVariables">The exogenous variables.</param>
        /// <param name="calendar">The calendar.</param>
        /// <param name="rangeStart">The range start.</param>
        /// <param name="rangeStop">The range stop.</param>
        /// <param name="areIntegrated">The areIntegrated.</param>
        public VectorAutoregressionCalculator(IReadOnlyCollection<ObservationValueCollection> endogenousObservationValueCollections,
                                              IReadOnlyCollection<ObservationValueCollection> deterministicObservationValueCollections,
                                              IReadOnlyCollection<ObservationValueCollection> exogenousVariables,
                                              SeriesCalendar calendar, PointInTime rangeStart, PointInTime rangeStop, Boolean[] areIntegrated)
        {
            // At least two endogenous series are required. A null or single-series input is
            // rejected before any field is set.
            if (endogenousObservationValueCollections == null || endogenousObservationValueCollections.Count < 2)
            {
                throw new ArgumentException($"A VAR must model two endogenous variables or more.",
                    "endogenousObservationValueCollections");
            }

            // The undifferenced inputs are kept before differencing so PredictLevelValueHorizon
            // can later add original levels back.
            m_originalEndogenousValueCollections = endogenousObservationValueCollections.ToArray();

            // Zip pairs series and flags by position and stops at the shorter sequence.
            // areIntegrated therefore needs one flag per endogenous series, or the trailing series
            // drop out of the modelled list and of EquationCount.
            m_endogenousValueCollections = endogenousObservationValueCollections
                                            .Zip(areIntegrated, (observationValueCollection, integrated) =>
                                            {
                                                return integrated ? observationValueCollection.Difference() : observationValueCollection;
                                            })
                                            .ToList();
            // A null argument becomes an empty list, so the later Select and Concat calls need no
            // null checks.
            m_exogenousValueCollections = exogenousVariables?.ToList() ?? new List<ObservationValueCollection>();
            m_deterministicValueCollections = deterministicObservationValueCollections?.ToList() ?? new List<ObservationValueCollection>();
            // The intersection here is built from the undifferenced endogenous series plus the
            // deterministic and exogenous ones. Its common range bounds every vector cached below.
            var independentVariables = endogenousObservationValueCollections.Concat(m_deterministicValueCollections).Concat(m_exogenousValueCollections);
            SeriesIntersection = new SeriesIntersection(independentVariables, calendar, rangeStart, rangeStop);
            m_treatSeriesAsDifferenced = areIntegrated;
            // Every cached vector is read through the same intersection, so all of them share its
            // alignment. Only this constructor and the copy constructor set
            // OriginalEndogenousVariables.
            OriginalEndogenousVariables = endogenousObservationValueCollections.Select(series => SeriesIntersection.GetVector(series, 0)).ToArray();
            EndogenousVariables = m_endogenousValueCollections.Select(series => SeriesIntersection.GetVector(series, 0)).ToArray();
            DeterministicVariables = m_deterministicValueCollections.Select(series => SeriesIntersection.GetVector(series, 0)).ToArray();
            ExogenousVariables = m_exogenousValueCollections.Select(series => SeriesIntersection.GetVector(series, 0)).ToArray();
            m_anyDeterministic = m_deterministicValueCollections.Any(series => series != null);

            // The equation count is the number of modelled (possibly differenced) endogenous
            // series.
            EquationCount = m_endogenousValueCollections.Count;
        }

        /// <summary>
        /// Unlike the first constructor, this one takes no exogenous series and accepts a single
        /// endogenous series. It leaves OriginalEndogenousVariables null and builds the
        /// intersection from the differenced series.
        /// </summary>
        public VectorAutoregressionCalculator(IReadOnlyCollection<ObservationValueCollection> endogenousObservationValueCollections,
                                              IReadOnlyCollection<ObservationValueCollection> deterministicVariables,
                                              SeriesCalendar calendar, PointInTime rangeStart, PointInTime rangeStop, Boolean[] areIntegrated)
        {
            // The null check must come before ToArray, which would otherwise throw on a null
            // input.
            if (endogenousObservationValueCollections == null)
            {
                throw new ArgumentException("Endogenous variable list may not be null", nameof(endogenousObservationValueCollections));
            }

            m_originalEndogenousValueCollections = endogenousObservationValueCollections.ToArray();

            m_endogenousValueCollections = endogenousObservationValueCollections
                                            .Zip(areIntegrated, (observationValueCollection, integrated) =>
                                            {
                                                return integrated ? observationValueCollection.Difference() : observationValueCollection;
                                            })
                                            .ToList();
            m_exogenousValueCollections = new List<ObservationValueCollection>();
            // The emptiness check runs after the Zip, so an empty areIntegrated also empties the
            // list and raises this exception.
            if (m_endogenousValueCollections.Count == 0)
            {
                throw new ArgumentException("Endogenous variable list may not be empty", nameof(endogenousObservationValueCollections));
            }

            m_deterministicValueCollections = deterministicVariables?.ToList() ?? new List<ObservationValueCollection>();
            m_anyDeterministic = m_deterministicValueCollections.Any(x => x != null);
            // Deterministic series join the intersection only when at least one entry is non-null.
            // Otherwise the common range comes from the endogenous series alone.
            if (m_anyDeterministic)
            {
                m_deterministicValueCollections = deterministicVariables.ToArray();
                // The intersection uses the differenced endogenous series, so its range may differ
                // from the one the first constructor would give for the same inputs.
                SeriesIntersection = new SeriesIntersection(m_endogenousValueCollections.Concat(deterministicVariables), calendar, rangeStart, rangeStop);
            }
            else
            {
                SeriesIntersection = new SeriesIntersection(m_endogenousValueCollections, calendar, rangeStart, rangeStop);
            }

            if (m_anyDeterministic)
            {
                DeterministicVariables = m_deterministicValueCollections.Select(x => SeriesIntersection.GetVector(x, 0)).ToArray();
            }

            EquationCount = m_endogenousValueCollections.Count;
            m_treatSeriesAsDifferenced = areIntegrated;
            // Each modelled endogenous series is cached as a vector on the chosen intersection,
            // giving one per equation.
            EndogenousVariables = m_endogenousValueCollections.Select(valueCollections => SeriesIntersection.GetVector(valueCollections, 0)).ToArray();
            DeterministicVariables = m_deterministicValueCollections.Select(valueCollection => SeriesIntersection.GetVector(valueCollection, 0)).ToArray();
            ExogenousVariables = m_exogenousValueCollections.Select(valueCollection => SeriesIntersection.GetVector(valueCollection, 0)).ToArray();
        }

        /// <summary>
        /// Copies every reference from the source, including lists, arrays, cached vectors and the
        /// intersection. The two instances therefore share the same objects rather than copies of
        /// them.
        /// </summary>
        internal VectorAutoregressionCalculator(VectorAutoregressionCalculator calculator)
        {
            m_endogenousValueCollections = calculator.m_endogenousValueCollections;
            m_originalEndogenousValueCollections = calculator.m_originalEndogenousValueCollections;
            OriginalEndogenousVariables = calculator.OriginalEndogenousVariables;
            m_exogenousValueCollections = calculator.m_exogenousValueCollections;
            m_deterministicValueCollections = calculator.m_deterministicValueCollections;
            SeriesIntersection = calculator.SeriesIntersection;
            m_anyDeterministic = calculator.m_anyDeterministic;
            m_treatSeriesAsDifferenced = calculator.m_treatSeriesAsDifferenced;
            EndogenousVariables = calculator.EndogenousVariables;
            ExogenousVariables = calculator.ExogenousVariables;
            DeterministicVariables = calculator.DeterministicVariables;
            EquationCount = calculator.EquationCount;
        }

        /// <summary>
        /// Undifferenced endogenous vectors aligned to the intersection. This is null when the
        /// second constructor was used.
        /// </summary>
        public Vector[] OriginalEndogenousVariables { get; }

        /// <summary>
        /// Modelled endogenous vectors, one per equation. They supply both the lagged regressors
        /// and the dependent values of every design matrix.
        /// </summary>
        protected Vector[] EndogenousVariables { get; }

        /// <summary>
        /// Exogenous vectors on the intersection. Only the structural builder places them in the
        /// design matrix, and PredictHorizon passes them to ComputeErrors.
        /// </summary>
        protected Vector[] ExogenousVariables { get; }

        /// <summary>
        /// Deterministic vectors on the intersection. Each deterministic lag list must have exactly
        /// this many entries.
        /// </summary>
        internal Vector[] DeterministicVariables { get; }

        public Int32 EquationCount { get; }

        /// <summary>
        /// The common observation range shared by all cached vectors. PredictLevelValueHorizon
        /// forecasts forward from its EndIndex.
        /// </summary>
        public SeriesIntersection SeriesIntersection { get; }

        /// <summary>
        /// Limits every parallel model search to one worker per logical processor. The instance is
        /// static and shared by all calculators.
        /// </summary>
        private static readonly ParallelOptions ProcessorCountParallelism = new ParallelOptions { MaxDegreeOfParallelism = Environment.ProcessorCount };

        /// <summary>
        /// Intercept settings tried by GetBestSymmetricVar, with the intercept variant first.
        /// </summary>
        private static readonly Boolean[] TrueFalse = { true, false };

        /// <summary>
        /// Returns every strictly increasing array of the given length drawn from list. It builds
        /// them by extending each shorter combination with a larger element. For list {1,2,3} and
        /// length 2 the result is {1,2}, {1,3}, {2,3}.
        /// </summary>
        private static IReadOnlyCollection<int[]> GetFixedLengthAscendingCombinations(IReadOnlyCollection<int> list, int length)
        {
            // Length 0 gives a single empty combination, so GetAllLagSubsets with minLength 0
            // includes the empty lag set.
            if (length == 0)
            {
                return new[] { Array.Empty<int>() };
            }

            ArgumentOutOfRangeExceptionEx.ThrowIfLessThan(length, 1, nameof(length));

            if (length == 1)
            {
                return list.Select(t => new[] { t }).ToArray();
            }

            // Each combination of length minus one is extended only by elements above its current
            // maximum. This keeps every result ascending and free of repeats, even when list holds
            // duplicate values.
            return GetFixedLengthAscendingCombinations(list, length - 1)
                .SelectMany(t => list.Where(e => !t.Contains(e) && e > t.Max()),
                    (t1, t2) => t1.Append(t2).ToArray()).ToArray();
        }

        /// <summary>
        /// Lazily yields every ordered tuple of the given length drawn with repetition from list,
        /// so a list of n entries gives n to the power length tuples. It advances like an odometer
        /// whose fastest digit is indexes[0]. For two entries A, B and length 2 it yields (A,A),
        /// (B,A), (A,B), (B,B).
        /// </summary>
        private static IEnumerable<int[][]> GetFixedLengthCombinations(IReadOnlyList<int[]> list, int length)
        {
            // All digits start at zero, so the first tuple yielded repeats the first list entry in
            // every position.
            var indexes = Enumerable.Repeat(0, length).ToArray();
            var group = new int[length][];

            for (var i = 0; i < length; i++)
            {
                group[i] = list[indexes[i]];
            }

            // The group array is reused and overwritten on each step, so a clone is yielded. Only
            // the outer array is cloned; the inner lag arrays are still the list's own entries.
            yield return (int[][])group.Clone();

            // The loop stops once every digit points at the last entry, after that final tuple has
            // been yielded.
            while (indexes.Any(x => x != (list.Count - 1)))
            {
                indexes[0]++;

                // Carry: a digit that has run past the end resets to zero and increments the next
                // digit. The last digit never overflows, because reaching it would need every
                // digit at the last index, which ends the loop first.
                for (var i = 0; i < (length - 1); i++)
                {
                    if (indexes[i] != list.Count)
                    {
                        break;
                    }

                    indexes[i] = 0;

                    if (indexes[i + 1] != list.Count)
                    {
                        indexes[i + 1]++;
                    }
                }

                for (var i = 0; i < length; i++)
                {
                    group[i] = list[indexes[i]];
                }

                yield return (int[][])group.Clone();
            }
        }

        /// <summary>
        /// Returns all ascending subsets of list with sizes from minLength to maxLength, smaller
        /// sizes first. For {1,2,3} with sizes 1 to 2 the result is {1}, {2}, {3}, {1,2}, {1,3},
        /// {2,3}.
        /// </summary>
        public static IReadOnlyList<int[]> GetAllLagSubsets(int[] list, int minLength, int maxLength)
        {
            if (minLength < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(minLength), minLength, "The minimum number of lags must be >= 0");
            }

            if (maxLength > list.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(maxLength), maxLength,
                    "The maximum number of lags must not be larger than the list of lags");
            }

            if (minLength > maxLength)
            {
                throw new ArgumentException("Minimum number of lags cannot be greater than maximum number of lags");
            }

            var result = new List<int[]>();

            for (var i = minLength; i <= maxLength; i++)
            {
                result.AddRange(GetFixedLengthAscendingCombinations(list, i));
            }

            return result;
        }

        /// <summary>
        /// Counts the candidates for each search type from the size of the lag range. With minLags
        /// 1 and maxLags 4 the range holds 4 lags. RegularLags then gives 4. SymmetricLags with one
        /// to two lags per set gives C(4,1)+C(4,2)=10.
        /// </summary>
        public int CalculateLagSubsetCount(AutomaticVarMethod lagStructureType, int minLags, int maxLags, int minNumberOfLags, int maxNumberOfLags)
        {
            var lagListLength = maxLags - minLags + 1;

            switch (lagStructureType)
            {
                case AutomaticVarMethod.RegularLags:
                    return lagListLength;

                case AutomaticVarMethod.SymmetricLags:
                    return ComputeSymmetricVarModelCombinationsCount(lagListLength, minNumberOfLags, maxNumberOfLags);

                case AutomaticVarMethod.SemiSymmetricLags:
                    // The semi-symmetric count is a binomial of the symmetric count and
                    // EquationCount.
                    return ComputeSemisymmetricVarModelCombinationsCount(lagListLength, minNumberOfLags, maxNumberOfLags, EquationCount);

                default:
                    throw new ArgumentOutOfRangeException(nameof(lagStructureType), lagStructureType, null);
            }
        }

        /// <summary>
        /// Produces candidates in which each int[][] holds one lag array per endogenous variable.
        /// The number of these arrays is taken from the original endogenous count. Unknown search
        /// types return null.
        /// </summary>
        public IEnumerable<int[][]> GenerateLagSubsets(AutomaticVarMethod lagStructureType, int minLags, int maxLags, int minNumberOfLags,
                                                       int maxNumberOfLags)
        {
            var equationCount = m_originalEndogenousValueCollections.Length;
            switch (lagStructureType)
            {
                case AutomaticVarMethod.RegularLags:
                    // RegularLags yields cumulative lag ranges, so minLags 1 and maxLags 3 give
                    // {1}, {1,2}, {1,2,3}. Within one candidate, every variable shares the same
                    // array instance.
                    var listContainer = new List<int[][]>(equationCount);
                    var tmpList = new List<int>(maxLags - minLags);
                    for (var i = minLags; i <= maxLags; i++)
                    {
                        tmpList.Add(i);
                        listContainer.Add(Enumerable.Repeat(tmpList.ToArray(), equationCount).ToArray());
                    }
                    return listContainer;

                case AutomaticVarMethod.SymmetricLags:
                    // Symmetric candidates give every variable the same ascending subset of the
                    // lag range.
                    var result = GetAllLagSubsets(Enumerable.Range(minLags, maxLags - minLags + 1).ToArray(), minNumberOfLags, maxNumberOfLags);
                    return result.Select(x => Enumerable.Repeat(x, equationCount).ToArray());

                case AutomaticVarMethod.SemiSymmetricLags:
                    // Semi-symmetric candidates let each variable pick any symmetric subset
                    // independently. The tuples are generated lazily by
                    // GetFixedLengthCombinations.
                    var pastList = GetAllLagSubsets(Enumerable.Range(minLags, maxLags - minLags + 1).ToArray(), minNumberOfLags, maxNumberOfLags);
                    return GetFixedLengthCombinations(pastList, equationCount);

                default:
                    return null;
            }
        }

        /// <summary>
        /// Fits one model per lag subset in parallel, each with an intercept and with exogenousLags
        /// as the deterministic lag list. Every model is added to the container under a lock, so
        /// concurrent Add calls do not interleave. Exceptions thrown by a fit escape through
        /// Parallel.ForEach.
        /// </summary>
        public VectorAutoregressionModelContainer GetBestModel(int[][] exogenousLags, VectorAutoregressionModelQualification qualification,
                                                               IProgressReportTracker progressTracker, IList<int[][]> lagSubsets,
                                                               CancellationToken cancellationToken)
        {
            if (qualification == null)
            {
                throw new ArgumentException("Qualification may not be null", nameof(qualification));
            }

            var container = new VectorAutoregressionModelContainer(checkStability: false, keepEverything: false);

            var lockObject = new Object();
            Parallel.ForEach(lagSubsets, ProcessorCountParallelism, (lagSubset, loopState) =>
            {
                // A cancellation request stops new iterations from starting. A request that
                // arrives just after this check throws in the next statement instead.
                if (cancellationToken.IsCancellationRequested)
                {
                    loopState.Stop();
                    return;
                }

                cancellationToken.ThrowIfCancellationRequested();
                var model = BuildVectorAutoregressionModel(lagSubset, exogenousLags, true, null, qualification);

                lock (lockObject)
                {
                    container.Add(model);
                }

                // The tracker is optional and is ticked once per fitted subset.
                if (progressTracker != null)
                {
                    progressTracker.Tick(1);
                }
            });
            container.Validate(cancellationToken);

            // The container's BestModel is read after Validate. A null result means no candidate
            // was chosen, and it is reported as an exception rather than returned.
            if (container.BestModel == null)
            {
                throw new InvalidOperationException("No model could be found");
            }

            return container;
        }

        public VectorAutoregressionModelContainer GetBestModel(int[][] exogenousLags, VectorAutoregressionModelQualification qualification,
                                                               IProgressReportTracker progressTracker, IEnumerable<int[][]> lagSubsets,
                                                               VectorAutoregressionSymmetricModel originalEstimation, bool checkStability,
                                                               CancellationToken cancellationToken)
        {
            if (qualification == null)
            {
                throw new ArgumentException("Qualification may not be null", nameof(qualification));
            }

            var container = new VectorAutoregressionModelContainer(checkStability, false);
            // The cast requires the original estimation's estimator to be an
            // EstimatedGeneralizedLeastSquaresEstimator; any other type throws
            // InvalidCastException here.
            var macroEstimator = new OrdinaryLeastSquares((EstimatedGeneralizedLeastSquaresEstimator)originalEstimation.Estimator);
            macroEstimator.Solve(false);

            var lockObject = new Object();
            var lagsListLengths = new int[originalEstimation.EndogenousLagsLists.Count];
            // Builds running start offsets of each variable's lag block from the first equation's
            // lag lists. Lag arrays of lengths 2 and 3 give offsets 0 and 2.
            for (var i = 1; i < lagsListLengths.Length; i++)
            {
                lagsListLengths[i] = originalEstimation.EndogenousLagsLists[0][i - 1].Length + lagsListLengths[i - 1];
            }
            Parallel.ForEach(lagSubsets, ProcessorCountParallelism, (lagSubset, loopState) =>
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    loopState.Stop();
                    return;
                }

                cancellationToken.ThrowIfCancellationRequested();
                var excludedLags = new List<Int32>();
                for (var j = 0; j < lagSubset.Length; j++)
                {
                    var lagListSubset = lagSubset[j];
                    var lagsList = originalEstimation.EndogenousLagsLists[0][j];
                    var extra = lagsListLengths[j];
                    var iterationJ = 0;
                    foreach (var lag in lagListSubset)
                    {
                        for (var k = iterationJ; k < lagsList.Length; k++)
                        {
                            if (lag == lagsList[k])
                            {
                                continue;
                            }
                            excludedLags.Add(extra + k + (originalEstimation.AnyIntercepts ? 1 : 0));
                            iterationJ = k;
                            break;
                        }
                    }
                }
                // The excluded column indexes are removed from the shared estimator, and the
                // reduced estimator is solved in full.
                macroEstimator.RemoveIndependentVariables(excludedLags.ToArray()).Solve(full: true);
                var model = BuildVectorAutoregressionModel(lagSubset, exogenousLags, true, null, qualification);

                lock (lockObject)
                {
                    container.Add(model);
                }

                if (progressTracker != null)
                {
                    progressTracker.Tick(1);
                }
            });

            // This overload checks BestModel directly and throws when no model was selected.
            if (container.BestModel == null)
            {
                throw new InvalidOperationException("No VAR model could be found");
            }

            return container;
        }

        /// <summary>
        /// Searches every subset of lagList whose size lies between the minimum and maximum counts.
        /// Each subset is applied to every endogenous variable and fitted with and without an
        /// intercept. Only qualifying models take part in the comparison, which runs under a lock.
        /// </summary>
        public IVectorAutoregressionModel GetBestSymmetricVar(int[] lagList, int minNumberOfLags, int maxNumberOfLags, int[][] exogenousLags,
                                                              VectorAutoregressionModelQualification qualification,
                                                              IProgressReportTracker progressTracker, CancellationToken cancellationToken)
        {
            if (lagList.Length == 0)
            {
                throw new InvalidOperationException("No lags have been chosen for the model");
            }

            // Every candidate must carry at least one lag. Subsets smaller than one are rejected
            // here rather than fitted.
            if (minNumberOfLags < 1)
            {
                throw new ArgumentException("Minimum number of lags must be greater than zero");
            }

            if (minNumberOfLags > maxNumberOfLags)
            {
                throw new ArgumentException("Minimum number of lags must be less than maximum number of lags");
            }

            if (lagList.Length < maxNumberOfLags - minNumberOfLags)
            {
                throw new ArgumentException("The number of lags may not be greater than the size of the lag list", nameof(minNumberOfLags));
            }

            // GetAllLagSubsets itself rejects a maximum count above the length of lagList.
            var allCombinations = GetAllLagSubsets(lagList, minNumberOfLags, maxNumberOfLags).Select(x => ArrayEx.Repeat(x, EquationCount));

            IVectorAutoregressionModel bestModel = null;

            //// Use a lock object to be super thread safe
            var lockObject = new Object();

            Parallel.ForEach(allCombinations, ProcessorCountParallelism,
                (lagSubset, loopState) =>
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        loopState.Stop();
                        return;
                    }
                    // Both intercept settings are fitted for every subset, so the tracker is
                    // ticked twice per subset.
                    foreach (var trueFalse in TrueFalse)
                    {
                        var model = BuildVectorAutoregressionModel(lagSubset, exogenousLags, trueFalse, null, qualification);

                        if (model.Qualifies())
                        {
                            lock (lockObject)
                            {
                                // The comparison and the assignment of bestModel stay inside the
                                // lock, so concurrent workers cannot overwrite each other's
                                // winner.
                                bestModel = ((VectorAutoregressionAsymmetricModel)model).CompareAndReturnBestModel(bestModel);
                            }
                        }

                        if (progressTracker != null)
                        {
                            progressTracker.Tick(1);
                        }
                    }
                });
            // A stopped loop surfaces here as cancellation, before the null check could report it
            // as a missing model.
            cancellationToken.ThrowIfCancellationRequested();

            if (bestModel == null)
            {
                throw new InvalidOperationException("No model could be found");
            }

            return bestModel;
        }

        /// <summary>
        /// Sums binomial coefficients over the allowed subset sizes. With 4 lags and sizes 1 to 3
        /// the sum is 4+6+4=14.
        /// </summary>
        public static int ComputeSymmetricVarModelCombinationsCount(int lagListLength, int minNumberOfLags, int maxNumberOfLags)
        {
            ArgumentOutOfRangeExceptionEx.ThrowIfGreaterThan(maxNumberOfLags, lagListLength, nameof(maxNumberOfLags));

            var sum = 0;
            for (var i = minNumberOfLags; i <= maxNumberOfLags; i++)
            {
                sum += Mathematics.Binomial(lagListLength, i);
            }

            return sum;
        }

        /// <summary>
        /// Takes the binomial coefficient of the symmetric count and the endogenous variable count.
        /// 10 symmetric subsets and 2 variables give C(10,2)=45.
        /// </summary>
        public static int ComputeSemisymmetricVarModelCombinationsCount(int lagListLength, int minNumberOfLags, int maxNumberOfLags,
                                                                        int endogenousVariableCount)
        {
            ArgumentOutOfRangeExceptionEx.ThrowIfGreaterThan(maxNumberOfLags, lagListLength, nameof(maxNumberOfLags));

            var symmetricVarCount = ComputeSymmetricVarModelCombinationsCount(lagListLength, minNumberOfLags, maxNumberOfLags);
            return Mathematics.Binomial(symmetricVarCount, endogenousVariableCount);
        }

        /// <summary>
        /// Builds the cross-product matrix for modelMatrix's columns by adding row sums over the
        /// column vectors to entries taken from referenceMatrix. It also builds one
        /// dependent-series vector per equation, sized to the column count, and passes both to a
        /// new estimator.
        /// </summary>
        public VectorAutoregressionEstimator GetSymmetric(LaggedMatrix modelMatrix,
                                                          SymmetricMatrix referenceMatrix,
                                                          IList<Vector> referenceVectors, Int32 length, IList<Vector> dependents,
                                                          Int32 referenceMaxLag)
        {
            var result = new SymmetricMatrix(modelMatrix.ColumnCount);
            var dependentSeries = Enumerable.Range(0, this.EquationCount).Select(_ => new Vector(modelMatrix.ColumnCount)).ToArray();
            for (var i = 0; i < modelMatrix.ColumnCount; i++)
            {
                var tmpColumnMetadata = modelMatrix.ColumnData[i];
                var tmpV1 = tmpColumnMetadata.Vector;
                // Reference position of this column: Lag times (VariableIndex plus one). Lag 2 on
                // variable index 1 gives 4.
                var index1 = tmpColumnMetadata.Lag * tmpColumnMetadata.VariableIndex + tmpColumnMetadata.Lag;
                // Start offset of this column's values inside its vector. It is shifted by the
                // matrix's maximum lag less the column's own lag, plus length.
                var gIndex1 = modelMatrix.MaxLag - tmpColumnMetadata.Lag + length;
                var dependentIndex = dependents.First().Count - modelMatrix.RowCount;
                // Zip pairs each reference vector with one dependent series and stops at the
                // shorter, so at most EquationCount series are filled.
                foreach (var tuple in referenceVectors.Zip(dependentSeries, Tuple.Create))
                {
                    var gVector = tuple.Item1;
                    var dependentSerie = tuple.Item2;
                    dependentSerie[i] = gVector[tmpColumnMetadata.Lag * tmpColumnMetadata.VariableIndex];
                    for (var j = 0; j < modelMatrix.ColumnCount; j++)
                    {
                        double sum = 0;
                        for (var k = 0; k < modelMatrix.MaxLag; k++)
                        {
                            sum += modelMatrix[k, j] * gVector[dependentIndex + k];
                        }

                        dependentSerie[j] += sum;
                    }
                }

                // Only entries with j at or above i are computed, so each column pair is visited
                // once.
                for (var j = i; j < modelMatrix.ColumnCount; j++)
                {
                    var tmpColumnMetadataJ = modelMatrix.ColumnData[j];
                    var tmpV2 = tmpColumnMetadataJ.Vector;
                    var index2 = tmpColumnMetadataJ.Lag * tmpColumnMetadataJ.VariableIndex + tmpColumnMetadataJ.Lag;
                    var gIndex2 = modelMatrix.MaxLag - tmpColumnMetadataJ.Lag + length;

                    var a = referenceMatrix[index1, index2];
                    double b = 0;
                    // Rows below referenceMaxLag minus the matrix's MaxLag are skipped and not
                    // added into the sum.
                    for (var k = referenceMaxLag - modelMatrix.MaxLag; k < modelMatrix.RowCount; k++)
                    {
                        b += tmpV1[gIndex1 + k] * tmpV2[gIndex2 + k];
                    }

                    result[i, j] = a + b;
                }
            }

            return new VectorAutoregressionEstimator(dependents, modelMatrix, result, dependentSeries);
        }

        /// <summary>
        /// Builds a model whose equations may each carry their own endogenous and deterministic lag
        /// lists. When every equation shares identical lags and the same intercept setting, it
        /// hands off to the symmetric builder.
        /// </summary>
        public VectorAutoregressionAsymmetricModel BuildVectorAutoregressionModel(IList<int[][]> endogenousLagsLists, IList<int[][]> deterministicLagsLists,
                                                                                  IList<bool> usingIntercepts, VectorAutoregressionModelQualification qualification,
                                                                                  CancellationToken cancellationToken)
        {
            // Rejects the call only when both kinds of list contain a null or empty entry. Either
            // kind alone may be empty.
            if (endogenousLagsLists.Any(x => x == null || x.Length == 0) && deterministicLagsLists.Any(x => x == null || x.Length == 0))
            {
                throw new ArgumentException("Both endogenous and deterministic lists of lags may not be empty.");
            }

            foreach (var lagsList in endogenousLagsLists)
            {
                // Each equation's endogenous list needs one entry per endogenous variable; a null
                // entry inside it drops that variable from the equation.
                if (lagsList.Length != EndogenousVariables.Length)
                {
                    throw new ArgumentException("Number of endogenous variables and the length of the endogenous lagsList for each equation must be same",
                                                (Char.ToLower(nameof(endogenousLagsLists).First()) + nameof(endogenousLagsLists).Substring(1)));
                }
            }

            if (this.m_anyDeterministic)
            {
                foreach (var lagsList in deterministicLagsLists)
                {
                    if (lagsList.Length != DeterministicVariables.Length)
                    {
                        throw new ArgumentException("Number of endogenous variables and the length of the endogenous lagsList for each equation must be same",
                            (Char.ToLower(nameof(endogenousLagsLists).First()) + nameof(endogenousLagsLists).Substring(1)));
                    }
                }
            }

            if (endogenousLagsLists == null || endogenousLagsLists.Count == 0)
            {
                throw new ArgumentException("Endogenous LagsList may not be null or empty", (Char.ToLower(nameof(endogenousLagsLists).First()) + nameof(endogenousLagsLists).Substring(1)));
            }

            // Each equation's endogenous and deterministic lag arrays are joined, so the identity
            // test below compares both kinds at once.
            var lagsLists = deterministicLagsLists != null && deterministicLagsLists.Any()
                ? endogenousLagsLists.Zip(deterministicLagsLists, (endogenousLags, deterministicLags) => endogenousLags.Concat(deterministicLags).ToArray()).ToList()
                : endogenousLagsLists.Select(endogenousLags => endogenousLags).ToList();

            var referenceLagsList = lagsLists.First();
            // Identical lags in every equation, together with one intercept setting, let the first
            // equation's lists stand for all of them.
            if (lagsLists.All(lagsList => AreLagsListsIdentical(referenceLagsList, lagsList)) &&
                usingIntercepts.All(x => x == usingIntercepts.First()))
            {
                return BuildVectorAutoregressionModel(endogenousLagsLists.First(), this.m_anyDeterministic ? deterministicLagsLists.First() : null, usingIntercepts[0], null, qualification);
            }

            // Null lists and null lag arrays count as lag 0 when finding the largest endogenous
            // lag across equations.
            var maxEndogenousLag = endogenousLagsLists.Max(lagsList =>
            {
                if (lagsList == null)
                {
                    return 0;
                }
                return lagsList.Max(lags => lags?.Max() ?? 0);
            });
            int deterministicVaribleCount;
            var maxDeterministicLag = 0;
            var minDeterministicLag = Int32.MaxValue;
            if (this.m_anyDeterministic)
            {
                deterministicVaribleCount = DeterministicVariables.Length;

                foreach (var deterministicLags in deterministicLagsLists.Where(x => x != null))
                {
                    foreach (var lagListSubset in deterministicLags.Where(x => x != null))
                    {
                        foreach (var lag in lagListSubset)
                        {
                            if (lag > maxDeterministicLag)
                            {
                                maxDeterministicLag = lag;
                            }

                            if (lag < minDeterministicLag)
                            {
                                minDeterministicLag = lag;
                            }
                        }
                    }
                }
            }
            else
            {
                maxDeterministicLag = 0;
                deterministicVaribleCount = 0;
            }

            // The same maximum lag is passed to every equation's LaggedMatrix, so all equations
            // use one common lag depth.
            Int32 maxLags = Math.Max(maxEndogenousLag, maxDeterministicLag);


            // When no deterministic series exist, the expected length is 0, so any non-empty
            // deterministic list throws here.
            if (deterministicLagsLists != null && deterministicLagsLists.Any(deterministicLagsList => deterministicLagsList.Length != deterministicVaribleCount))
            {
                throw new ArgumentException("number of deterministic variables and the length of the deterministic lagslist for each equation must be same", nameof(deterministicLagsLists));
            }

            var designMatrices = new LaggedMatrix[this.EquationCount];
            var i = 0;

            // Integration orders are set only when every flag agrees, with true mapped to I0 and
            // false to I1. Mixed flags such as {true,false} give Unset for every series.
            var integrationOrderList = m_treatSeriesAsDifferenced.All(x => x == m_treatSeriesAsDifferenced[0]) ? m_treatSeriesAsDifferenced.Select(x => x ? IntegrationOrder.I0 : IntegrationOrder.I1).ToList() : Enumerable.Repeat(IntegrationOrder.Unset, m_endogenousValueCollections.Count).ToList();

            for (var j = 0; j < this.EquationCount; j++)
            {
                var endogenousLagsList = endogenousLagsLists[j];
                var dependentVariableSubset = new List<Vector>();
                var dependentSubsetLags = new List<Int32[]>();
                // Each endogenous vector is paired with its lag array for this equation. Pairs
                // with a null vector or a null lag array are skipped.
                foreach (var tuple in this.EndogenousVariables.Zip(endogenousLagsList, Tuple.Create).Where(x => x.Item1 != null && x.Item2 != null))
                {
                    dependentVariableSubset.Add(tuple.Item1);
                    dependentSubsetLags.Add(tuple.Item2);
                }

                var deterministicLagList = deterministicLagsLists[j];
                var independentVariableSubset = new List<Vector>();
                var independentSubsetLags = new List<Int32[]>();
                foreach (var tuple in this.DeterministicVariables.Zip(deterministicLagList, Tuple.Create).Where(x => x.Item1 != null && x.Item2 != null))
                {
                    independentVariableSubset.Add(tuple.Item1);
                    independentSubsetLags.Add(tuple.Item2);
                }

                var model = new LaggedMatrix(dependentVariableSubset, independentVariableSubset, dependentSubsetLags, independentSubsetLags, usingIntercepts[j],
                                             maxLags, integrationOrderList);
                designMatrices[i++] = model;
            }

            cancellationToken.ThrowIfCancellationRequested();
            // Each equation's dependent values are the last RowCount values of its endogenous
            // vector, which aligns them with its design rows.
            var estimator = new VectorAutoregressionEstimator(EndogenousVariables.Zip(designMatrices, (dependentVariable, y) => dependentVariable.TakeFromEnd(y.RowCount)).ToList(), designMatrices);

            estimator.Solve(cancellationToken);

            return new VectorAutoregressionAsymmetricModel(estimator, qualification, endogenousLagsLists, deterministicLagsLists,
                                                           endogenousLagsLists);
        }

        /// <summary>
        /// Compares two lag lists position by position, and order matters, so {1,2} differs from
        /// {2,1}. Null entries match only other null entries. A null list compares unequal even to
        /// another null list.
        /// </summary>
        protected static Boolean AreLagsListsIdentical(IList<int[]> first, IList<int[]> second)
        {
            if (first == null || second == null)
            {
                return false;
            }


            if (first.Count != second.Count)
            {
                return false;
            }


            foreach (var tuple in first.Zip(second, Tuple.Create))
            {
                var firstArray = tuple.Item1;
                var secondArray = tuple.Item2;

                if (firstArray == null && secondArray == null)
                {
                    continue;
                }


                if (firstArray == null || secondArray == null)
                {
                    return false;
                }


                if (firstArray.Length != secondArray.Length)
                {
                    return false;
                }


                foreach (var tuple2 in tuple.Item1.Zip(tuple.Item2, Tuple.Create))
                {
                    if (tuple2.Item1 != tuple2.Item2)
                    {
                        return false;
                    }
                }
            }

            return true;
        }


        /// <summary>
        /// Fits a single model that applies the same lag lists to every equation, without
        /// restrictions, and computes its statistics. Unlike BuildVectorAutoregressionModel, it
        /// passes no integration orders to the design matrix.
        /// </summary>
        public VectorAutoregressionSymmetricModel BuildModel(Int32[][] endogenousLagsList, Int32[][] deterministicLagsList, Boolean usingIntercepts, VectorAutoregressionModelQualification qualification, BayesianApproach prior = BayesianApproach.None)
        {
            ArgumentNullExceptionEx.ThrowIfNull(endogenousLagsList, nameof(endogenousLagsList));
            if (this.m_anyDeterministic)
            {
                ArgumentNullExceptionEx.ThrowIfNull(deterministicLagsList, nameof(deterministicLagsList));
            }

            if (endogenousLagsList.Length != this.EndogenousVariables.Length)
            {
                throw new ArgumentException("The number of endogenous variables and the length of the endogenous lagsList for each equation must be same",
                                                   nameof(endogenousLagsList));
            }
            // Null lag arrays count as lag 0.
            var maxEndogenousLag = endogenousLagsList.Max(x => x?.Max() ?? 0);
            var maxDeterministicLag = 0;
            var minDeterministicLag = Int32.MaxValue;
            if (this.m_anyDeterministic)
            {
                foreach (var lagListSubset in deterministicLagsList.Where(x => x != null))
                {
                    foreach (var lag in lagListSubset)
                    {
                        if (lag > maxDeterministicLag)
                        {
                            maxDeterministicLag = lag;
                        }

                        if (lag < minDeterministicLag)
                        {
                            minDeterministicLag = lag;
                        }
                    }
                }
            }
            var maxLag = Math.Max(maxEndogenousLag, maxDeterministicLag);

            // A model whose largest lag is zero has no lagged regressors, so it is rejected.
            if (maxLag == 0)
            {
                throw new InvalidOperationException("There are no lags specified");
            }

            var designMatrix = new LaggedMatrix(this.EndogenousVariables, this.DeterministicVariables, endogenousLagsList, deterministicLagsList, usingIntercepts, maxLag);
            // The first MaxLag values of each endogenous vector are skipped because they only feed
            // lagged regressors. The remainder line up with the design rows.
            var estimator = new VectorAutoregressionEstimator(
                this.EndogenousVariables.Select(x => x.Skip(designMatrix.MaxLag)).ToList(),
                designMatrix);
            estimator.Solve(CancellationToken.None);
            estimator.ComputeStatistics();

            return new VectorAutoregressionSymmetricModel(estimator, qualification);
        }

        /// <summary>
        /// Fits a model that applies the same lag lists to every equation, from endogenous and
        /// deterministic regressors, with optional coefficient restrictions. It then computes
        /// statistics and wraps the estimator together with the lag lists.
        /// </summary>
        public VectorAutoregressionSymmetricModel BuildVectorAutoregressionModel(int[][] endogenousLagsList, int[][] deterministicLagsList, Boolean usingIntercepts,
                                                                                 IList<VectorAutoregressionRestriction> restrictions,
                                                                                 VectorAutoregressionModelQualification qualification)
        {
            ArgumentNullExceptionEx.ThrowIfNull(endogenousLagsList, nameof(endogenousLagsList));
            if (this.m_anyDeterministic)
            {
                ArgumentNullExceptionEx.ThrowIfNull(deterministicLagsList, nameof(deterministicLagsList));
            }

            if (endogenousLagsList.Length != EndogenousVariables.Length)
            {
                throw new ArgumentException("The number of endogenous variables and the length of the endogenous lagsList for each equation must be same",
                                            nameof(endogenousLagsList));
            }

            // A zero start lets null or empty lag arrays contribute nothing to the maximum.
            var maxEndogenousLag = 0;
            foreach (var lagListSubset in endogenousLagsList.Where(x => x != null))
            {
                foreach (var lag in lagListSubset)
                {
                    if (lag > maxEndogenousLag)
                    {
                        maxEndogenousLag = lag;
                    }
                }
            }

            // Starting at Int32.MinValue means that, without deterministic lags, the maximum below
            // is just the endogenous one.
            Int32 maxDeterministicLag = Int32.MinValue;
            Int32 minDeterministicLag = Int32.MaxValue;
            if (this.m_anyDeterministic)
            {
                foreach (var lagListSubset in deterministicLagsList.Where(x => x != null))
                {
                    foreach (var lag in lagListSubset)
                    {
                        if (lag > maxDeterministicLag)
                        {
                            maxDeterministicLag = lag;
                        }
                        if (lag < minDeterministicLag)
                        {
                            minDeterministicLag = lag;
                        }
                    }
                }
            }

            Int32 maxLags = Math.Max(maxEndogenousLag, maxDeterministicLag);

            if (maxLags == 0)
            {
                throw new System.InvalidOperationException("There are no lags specified");
            }

            // Integration orders are mapped as soon as any series is differenced: {false,true}
            // gives I1, I0. When no series is differenced, every order is Unset.
            var integrationOrderList = m_treatSeriesAsDifferenced.Any(x => x) ? m_treatSeriesAsDifferenced.Select(x => x ? IntegrationOrder.I0 : IntegrationOrder.I1).ToList() : Enumerable.Repeat(IntegrationOrder.Unset, m_endogenousValueCollections.Count).ToList();
            var designMatrix = new LaggedMatrix(this.EndogenousVariables, this.DeterministicVariables, endogenousLagsList, deterministicLagsList, usingIntercepts, maxLags, integrationOrderList);
            var estimator = new VectorAutoregressionEstimator(
                                this.EndogenousVariables.Select(x => x.Skip(designMatrix.MaxLag)).ToList(),
                                designMatrix);

            // Restrictions must be added before Solve so that the estimate honours them.
            if (restrictions != null && restrictions.Any())
            {
                foreach (var restriction in restrictions)
                {
                    estimator.AddRestriction(restriction);
                }
            }
            estimator.Solve(CancellationToken.None);
            estimator.ComputeStatistics();

            return new VectorAutoregressionSymmetricModel(estimator, qualification, endogenousLagsList, deterministicLagsList);
        }

        /// <summary>
        /// Fits a model that applies the same lag lists to every equation and places exogenous
        /// series, rather than deterministic ones, beside the endogenous regressors. The estimator
        /// is chosen from the structural approach.
        /// </summary>
        public StructuralVectorAutoregressionSymmetricModel BuildVectorAutoregressionModel(int[][] endogenousLagsList, int[][] exogenousLagsList,  Boolean usingIntercepts, IList<VectorAutoregressionRestriction> restrictions,
                                                                                           VectorAutoregressionModelQualification qualification, StructuralVectorAutoregressionApproach approach)
        {
            ArgumentNullExceptionEx.ThrowIfNull(endogenousLagsList, nameof(endogenousLagsList));
            if (this.m_anyDeterministic)
            {
                ArgumentNullExceptionEx.ThrowIfNull(exogenousLagsList, nameof(exogenousLagsList));
            }

            if (endogenousLagsList.Length != EndogenousVariables.Length)
            {
                throw new ArgumentException("The number of endogenous variables and the length of the endogenous lagsList for each equation must be same",
                                            nameof(endogenousLagsList));
            }

            var maxEndogenousLag = 0;
            foreach (var endogenousLags in endogenousLagsList.Where(x => x != null))
            {
                foreach (var lag in endogenousLags)
                {
                    if (lag > maxEndogenousLag)
                    {
                        maxEndogenousLag = lag;
                    }
                }
            }

            Int32 maxExogenousLag = 0;
            Int32 minExogenousLag = Int32.MaxValue;
            if (this.m_anyDeterministic)
            {
                foreach (var exogenousLags in exogenousLagsList.Where(x => x != null))
                {
                    foreach (var lag in exogenousLags)
                    {
                        if (lag > maxExogenousLag)
                        {
                            maxExogenousLag = lag;
                        }
                        if (lag < minExogenousLag)
                        {
                            minExogenousLag = lag;
                        }
                    }
                }
            }

            Int32 maxLags = Math.Max(maxEndogenousLag, maxExogenousLag);

            if (maxLags == 0)
            {
                throw new System.InvalidOperationException("There are no lags specified");
            }

            // The dependent values are each endogenous vector after its first MaxLag values,
            // matching the design rows.
            var designMatrix = new LaggedMatrix(EndogenousVariables, this.ExogenousVariables, endogenousLagsList, exogenousLagsList, usingIntercepts, maxLags);
            var dependents = this.EndogenousVariables.Select(x => x.Skip(designMatrix.MaxLag)).ToList();

            StructuralVectorAutoregressionEstimator estimator;
            switch (approach)
            {
                // Approaches A and B pass the approach with a null fourth argument. None and any
                // other value use the two-argument constructor.
                case StructuralVectorAutoregressionApproach.A:
                    estimator = new StructuralVectorAutoregressionEstimator(dependents,
                                                                            designMatrix, approach, null);
                    break;

                case StructuralVectorAutoregressionApproach.B:
                    estimator = new StructuralVectorAutoregressionEstimator(dependents, designMatrix, approach, null);
                    break;

                case StructuralVectorAutoregressionApproach.None:
                    estimator = new StructuralVectorAutoregressionEstimator(dependents,
                                                                            designMatrix);

                    break;

                default:
                    estimator = new StructuralVectorAutoregressionEstimator(dependents,
                                                                            designMatrix);
                    break;
            }

            if (restrictions != null && restrictions.Any())
            {
                foreach (var restriction in restrictions)
                {
                    estimator.AddRestriction(restriction);
                }
            }
            // Restrictions are in place before this point, so Solve uses them.
            estimator.Solve();
            estimator.ComputeStatistics();

            return new StructuralVectorAutoregressionSymmetricModel(estimator, qualification);
        }

        /// <summary>
        /// Forecasts every equation localHorizon steps beyond the intersection end and returns
        /// fitted values followed by forecasts, one collection per equation. The ref horizon is
        /// overwritten with the possibly shortened horizon.
        /// </summary>
        private IList<ObservationValueCollection> PredictLevelValueHorizon(IVectorAutoregressionModel model, ref int horizon)
        {
            var maxLag = model.Estimator.MaxLag;
            model.Estimator.ComputeEstimate();
            Int32 localHorizon = horizon;
            // The horizon is cut so that every deterministic regressor with lags still has
            // observed values to feed the forecast rows. The cut is kept in localHorizon and
            // handed back in horizon.
            foreach (var lagsList in model.DeterministicLagsLists)
            {
                if (lagsList == null || lagsList.Length == 0 || (m_deterministicValueCollections == null || m_deterministicValueCollections.Count == 0))
                {
                    continue;
                }
                foreach (var tuple in m_deterministicValueCollections.Zip(lagsList, Tuple.Create))
                {
                    var lagList = tuple.Item2;
                    if (lagList == null || lagList.Length == 0)
                    {
                        continue;
                    }
                    // The smallest lag in this list sets how far past the available data the
                    // forecast can still reach.
                    Int32 maxDeterministicLag = lagList.Min();
                    // Scans forward from the intersection end up to the first missing value or the
                    // series end.
                    Int32 maxAvailableDeterministicLag = SeriesIntersection.EndIndex;
                    for (; maxAvailableDeterministicLag < (tuple.Item1.StartIndex + tuple.Item1.Count); maxAvailableDeterministicLag++)
                    {
                        if (tuple.Item1[maxAvailableDeterministicLag].IsMissing)
                        {
                            break;
                        }
                    }

                    // With EndIndex 100, data present through 104 and missing at 105, the scan
                    // stops at 105. A smallest lag of 1 allows 105+1-100=6 steps, so a requested
                    // horizon of 8 becomes 6.
                    localHorizon = Math.Min((maxAvailableDeterministicLag + maxDeterministicLag) - SeriesIntersection.EndIndex, localHorizon);
                }
            }
            horizon = localHorizon;
            // The window starts maxLag positions before the first forecast period, so it opens
            // with observed history. EndIndex 100 and maxLag 2 give a start of 99: positions 99
            // and 100 are history and 101 onward are forecasts.
            var futureForecastStartIndex = SeriesIntersection.EndIndex + 1 - maxLag;
            //// take the maxLag deterministic observations from the index
            var futureForecastEndogenousVariables = m_endogenousValueCollections.Select(series => series.AsVector(futureForecastStartIndex, localHorizon + maxLag)).ToList();

            var futureForecastExogenousVariables = m_exogenousValueCollections.Select(series => series.AsVector(futureForecastStartIndex, localHorizon + maxLag)).ToList();
            var futureForecastDeterministicVariables = m_deterministicValueCollections.Select(series => series.AsVector(futureForecastStartIndex, localHorizon + maxLag)).ToList();

            // Every forecast matrix is built with the largest lag among the design matrices, so
            // their rows line up across equations.
            var maxDesignMatrixLag = model.Estimator.DesignMatrices.Max(x => x.MaxLag);
            var forecastMatrices = new List<LaggedMatrix>();
            foreach (var matrix in model.Estimator.DesignMatrices)
            {
                int? linearTrendStart = null;
                // A linear trend continues from the last in-sample trend value plus one; a last
                // value of 120 starts the forecast trend at 121.
                if (matrix.HasTrend)
                {
                    var linearTrend = matrix.ColumnData.First(x => x.VariableType == VariableType.LinearTrend);
                    linearTrendStart = (Int32)linearTrend.Vector.LastValue + 1;
                }
                forecastMatrices.Add(new LaggedMatrix(futureForecastEndogenousVariables, futureForecastDeterministicVariables,
                    futureForecastExogenousVariables, matrix.EndogenousLagsList, matrix.DeterministicLagsList, matrix.ExogenousLagsList, matrix.HasConstant,
                    linearTrendStart, maxDesignMatrixLag));
            }

            // Each equation's coefficients are regrouped by column type in the order endogenous,
            // deterministic, exogenous, intercept, linear trend, before the dot products below.
            var horizonPredictedValues =
                model.Estimator.DesignMatrices.Zip(model.Estimator.CoefficientsList, Tuple.Create).Select(tuple => tuple.Item1
                    .GetSpecificElements(tuple.Item2,
                        columns => columns.Where(column => column.VariableType == VariableType.Endogenous)
                            .Concat(columns.Where(column => column.VariableType == VariableType.Deterministic))
                            .Concat(columns.Where(column => column.VariableType == VariableType.Exogenous)
                                .Concat(columns.Where(column => column.VariableType == VariableType.Intercept)
                                    .Concat(columns.Where(column => column.VariableType == VariableType.LinearTrend)))))).ToList();

            for (var i = 0; i < localHorizon; i++)
            {
                // Row i of each forecast matrix is dotted with that equation's regrouped
                // coefficients to give one forecast per equation.
                var forecastedValues = forecastMatrices.Zip(horizonPredictedValues, (matrix, coeffienct) => matrix.GetRow(i).DotProduct(coeffienct)).ToList();

                foreach (var tuple in futureForecastEndogenousVariables.Zip(forecastedValues, Tuple.Create))
                {
                    // Each forecast is written just past the lag history, at position maxLag plus
                    // i.
                    tuple.Item1[maxLag + i] = tuple.Item2;
                }
            }
            model.Estimator.ComputeEstimate();

            var futureForecasts = new Vector[this.EquationCount];
            var values = new Vector[this.EquationCount];

            for (var i = 0; i < this.EquationCount; i++)
            {
                var tempVector = model.Estimator.Estimation[i];
                // The first maxLag positions have no fitted value and are padded with NaN, so
                // fitted values line up with intersection positions.
                futureForecasts[i] = new Vector(maxLag, Double.NaN).Concat(tempVector);
                // Only the forecast part of the window is kept; the maxLag history values are
                // dropped.
                values[i] = futureForecastEndogenousVariables[i].Skip(maxLag);
            }

            for (var i = 0; i < this.EquationCount; ++i)
            {
                // For a differenced series, both the fitted values and the forecasts are changes
                // and are turned back into levels.
                if (m_treatSeriesAsDifferenced[i])
                {
                    var pastDifferencedForecasts = this.SeriesIntersection.GetVector(this.m_originalEndogenousValueCollections[i], 1);
                    var originalValueCollection = this.m_originalEndogenousValueCollections[i];
                    var pastForecasts = new Vector(futureForecasts[i]);
                    var futureForecast = new Vector(values[i]);
                    // Each in-sample position from maxLag on gets the original level of the period
                    // before added.
                    for (var j = maxLag; j < pastForecasts.Count; j++)
                    {
                        pastForecasts[j] += pastDifferencedForecasts[j];
                    }

                    // The first forecast change is added to the original value at the intersection
                    // end. If that value is missing, the intersection vector's last value is used
                    // instead; a change of 3 on a level of 100 gives 103.
                    if (futureForecast.Count > 0)
                    {
                        var observationValue = originalValueCollection[this.SeriesIntersection.EndIndex];
                        futureForecast[0] = futureForecast[0] + (observationValue.IsMissing
                            ? this.SeriesIntersection.GetVector(originalValueCollection).LastValue
                            : observationValue.Value);
                    }
                    var source = this.SeriesIntersection.EndIndex;
                    // Each later step adds its forecast change to the observed original value of
                    // the period before when one exists. Otherwise it adds it to the previous level
                    // forecast; a previous level of 50, a change of 2 and no observation give 52.
                    for (var j = 1; j < futureForecast.Count; j++)
                    {
                        var observationValue = originalValueCollection[++source];
                        futureForecast[j] = (observationValue.IsMissing ? futureForecast[j - 1] : observationValue.Value) + futureForecast[j];
                    }

                    futureForecasts[i] = pastForecasts;
                    values[i] = futureForecast;
                }
            }

            // Fitted values are mapped back to observations through the intersection, and the
            // forecasts follow them flagged as Forecast.
            var @return = futureForecasts.Zip(values, (pastForecast, futureForecast) => this.SeriesIntersection.GetValues(pastForecast).Append(futureForecast.ToObservationValueCollection(0, ObservationProperties.Forecast))).ToList();
            return @return;
        }

        /// <summary>
        /// Forecasts levels and, when requested, symmetric confidence half-widths for each
        /// equation. Half-widths are the square root of each value from ComputeErrors times a
        /// two-sided normal quantile. The horizon may be shortened by PredictLevelValueHorizon, and
        /// the errors use that shorter horizon.
        /// </summary>
        public VectorAutoregressionProjectionResult PredictHorizon(IVectorAutoregressionModel model, Boolean computeErrors, Int32 horizon,
                                                               Double confidenceInterval, Boolean includeParameterUncertainty,
                                                               CancellationToken cancellationToken)
        {
            if (confidenceInterval < 0 || confidenceInterval > 1)
            {
                throw new ArgumentOutOfRangeException(nameof(confidenceInterval), confidenceInterval, "Confidence interval must be between 0 and 1");
            }

            cancellationToken.ThrowIfCancellationRequested();


            // horizon is passed by ref, so from here on it holds the possibly shortened horizon.
            var levelHorizon = this.PredictLevelValueHorizon(model, ref horizon);
            IList<ObservationValueCollection> errors = null;

            if (computeErrors)
            {
                var firstLevelForecast = levelHorizon.First();
                // The forecast section occupies the last horizon positions of the first returned
                // series, and that is where the errors are placed.
                var startForecastIndex = firstLevelForecast.StartIndex + firstLevelForecast.Count - horizon;

                var sqrtHorizon = model.ComputeErrors(horizon, this.EndogenousVariables, this.ExogenousVariables, includeParameterUncertainty, cancellationToken);
                if (sqrtHorizon != null)
                {
                    foreach (var errorsList in sqrtHorizon)
                    {
                        // Math.Sqrt is applied to every value through Transform before scaling.
                        errorsList.Transform(Math.Sqrt);
                    }

                    var significance = 1 - confidenceInterval;
                    // The quantile leaves half the significance in each tail. A 0.95 interval
                    // gives significance 0.05 and about 1.96; an interval of 0 gives the 0.5
                    // quantile, which is 0.
                    var confidenceIntervalFactor = Distributions.NormDistributionInverse(1 - (significance / 2));

                    errors =
                        sqrtHorizon.Select(ci => ci.Select(x => x * confidenceIntervalFactor).ToObservationValueCollection(startForecastIndex, ObservationProperties.None)).ToList();
                }
            }
            // errors stays null when computeErrors is false or ComputeErrors returns null.
            return new VectorAutoregressionProjectionResult(levelHorizon, errors);
        }
        
    }
}
