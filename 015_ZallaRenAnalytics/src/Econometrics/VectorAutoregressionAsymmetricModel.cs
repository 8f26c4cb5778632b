/*
 * Holds a fitted vector autoregression whose equations may each use their own regressors, and
 * derives from the estimator's design matrices, residuals and residual covariance the lag orders,
 * coefficient layout, information criteria, diagnostics, impulse responses and forecast error
 * variances. The constructor works in a fixed order: it reads lag ranges and intercept flags from
 * the design matrices, packs intercept and endogenous coefficients into CoefficientMatrix, builds
 * the companion matrix from it, then computes the likelihood based criteria and, when the
 * qualification asks, the eigenvalues. Later calls add optional statistics, each stored in a
 * settable property. Impulse responses and forecast error variances share one cache of companion
 * matrix powers, grown on demand by ComputeMovingAverageMatrices, which the parallel error loops
 * read after extending it first.
 */
using ZallaRen.Analytics.Econometrics.Estimators;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Enums;
using ZallaRen.Numerical;
using ZallaRen.Numerical.Matrices;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Numerics;
using Vector = ZallaRen.Numerical.Vector;
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.Analytics.Econometrics
{
    /// <summary>
    /// Each design matrix in the estimator belongs to one equation, in equation order; coefficient
    /// rows, residual columns, dependent variables and diagnostics are all read with that same
    /// index, so they must stay aligned.
    /// </summary>
    public class VectorAutoregressionAsymmetricModel : IVectorAutoregressionModel
    {
        /// <summary>
        /// Vector of length EquationCount, handed out by Intercepts only when some equation has an
        /// intercept.
        /// </summary>
        readonly Vector m_intercepts;
        /// <summary>
        /// Residuals taken from the estimator at construction; its row count is the n used in the
        /// likelihood, the portmanteau test, the normality test and the Hannan-Quinn helpers.
        /// </summary>
        private readonly Matrix m_residualMatrix;
        /// <summary>
        /// Cache of companion matrix powers filled by ComputeMovingAverageMatrices; entry k is the
        /// seed matrix multiplied k times by ParameterCompanionMatrix. It only grows, and both
        /// error methods read it directly inside their parallel loops.
        /// </summary>
        private DenseCompanionMatrix[] m_companionPowerMatrices;

        /// <summary>
        /// Shared by both error methods so their parallel loops over horizons run at most
        /// Environment.ProcessorCount iterations at once.
        /// </summary>
        private static readonly ParallelOptions ProcessorCountParallelism = new ParallelOptions { MaxDegreeOfParallelism = Environment.ProcessorCount };

        public VectorAutoregressionAsymmetricModel(
            VectorAutoregressionEstimator estimator,
            VectorAutoregressionModelQualification qualification,
            IList<int[][]> endogenousLagsLists,
            IList<int[][]> deterministicLagsLists,
            IList<int[][]> exogenousLagsLists
        )
        {
            EndogenousLagsLists = endogenousLagsLists;
            DeterministicLagsLists = deterministicLagsLists;
            ExogenousLagsLists = exogenousLagsLists;

            Estimator = estimator;

            // One flag per design matrix, in the same order, so UsingIntercepts[i] and
            // UsingTrends[i] describe equation i.
            UsingIntercepts = estimator.DesignMatrices
                .Select(x => x.HasConstant)
                .ToList();

            UsingTrends = estimator.DesignMatrices
                .Select(x => x.HasTrend)
                .ToList();

            // A null or empty exogenous lag list counts as no exogenous variables for that
            // equation.
            AnyExogenous = Estimator
                .DesignMatrices
                .Any(x => x.ExogenousLagsList != null && x.ExogenousLagsList.Count > 0);

            EquationCount = Estimator.EquationCount;

            Estimator = estimator;

            // Largest endogenous lag over all equations: the largest within each design matrix,
            // then across matrices. Unlike the exogenous lags below there is no default, so every
            // design matrix needs at least one endogenous column or Max throws on the empty
            // sequence.
            MaximumLagEndogenous = Estimator
                .DesignMatrices
                .Select(
                    matrix => matrix
                        .ColumnData
                        .Where(v => v.VariableType == VariableType.Endogenous)
                        .Select(x => x.Lag)
                        .Max()
                )
                .Max();

            // Smallest endogenous lag over all equations, found the same way and with the same
            // need for endogenous columns in every design matrix.
            MinimumLagEndogenous = Estimator
                .DesignMatrices
                .Select(
                    matrix => matrix
                        .ColumnData
                        .Where(v => v.VariableType == VariableType.Endogenous)
                        .Select(x => x.Lag)
                        .Min()
                )
                .Min();

            // Exogenous columns are optional, so with none both exogenous lags are 0.
            MaximumLagExogenous = Estimator
                .DesignMatrices
                .SelectMany(matrix => matrix.ColumnData.Where(v => v.VariableType == VariableType.Exogenous))
                .Select(x => x.Lag)
                .DefaultIfEmpty()
                .Max();

            MinimumLagExogenous = Estimator
                .DesignMatrices
                .SelectMany(matrix => matrix.ColumnData.Where(v => v.VariableType == VariableType.Exogenous))
                .Select(x => x.Lag)
                .DefaultIfEmpty()
                .Min();

            // Overall lag order p used by the final prediction error and by the portmanteau test
            // and its degrees of freedom; endogenous lag 2 with exogenous lag 3 gives 3.
            MaximumLag = Math.Max(MaximumLagEndogenous, MaximumLagExogenous);

            Qualification = qualification;

            DeterministicLagsLists = deterministicLagsLists;

            Dimensions = EquationCount;
            SampleSize = Estimator.DesignMatrices[0].RowCount; // The number of usable observations

            // True as soon as one equation has a constant; the coefficient layout, the companion
            // matrices and Intercepts then reserve an intercept slot for every equation.
            AnyIntercepts = UsingIntercepts.Contains(true);

            int varEquationCount = Estimator.EquationCount;
            // Note: It is assumed that the estimations are made with the same data series,
            // so it does not matter which matrix is chosen for counting the number of observations
            m_residualMatrix = estimator.ResidualMatrix;

            m_intercepts = new Vector(varEquationCount);

            // Must run before the companion matrix is built on the next line, because that reads
            // CoefficientMatrix.
            ArrangeVarCoefficients();

            ParameterCompanionMatrix = new DenseCompanionMatrix(CoefficientMatrix, AnyIntercepts);

            int degreesOfFreedom = estimator.DegreesOfFreedom;
            int maxLag = MaximumLag;

            // Determinant of the estimator's residual covariance matrix, stored as is and reused
            // by the final prediction error and HannanQuinnInformationCriterion.
            ResidualCovarianceDeterminantDegreesOfFreedomAdjusted = Estimator.ResidualCovarianceMatrix.Determinant();

            // The error will not be computed directly from an unbiased estimate of the covariance matrix of residuals,
            // so we must adjust for degrees of freedom

            var enhancedDeterminant = ResidualCovarianceDeterminantDegreesOfFreedomAdjusted * Math.Pow((double)degreesOfFreedom, Dimensions) /
                Math.Pow((double)m_residualMatrix.RowCount, Dimensions);

            int n = m_residualMatrix.RowCount;
            // Gaussian log-likelihood -nK/2·ln(2π) - n/2·(ln det + K) with K = Dimensions,
            // evaluated at the rescaled determinant; the rescale factor is (degreesOfFreedom /
            // n)^K, so 90 degrees of freedom, 100 residual rows and 2 equations multiply the
            // determinant by 0.81.
            double logLikelihood = -n * Dimensions / 2.0 * Math.Log(2 * Math.PI) - n / 2.0 * (Math.Log(enhancedDeterminant) + Dimensions);

            // This is Hamilton's formula for the AIC criterion:
            var logLikelihoodTimesMinusTwo = -2 * logLikelihood / degreesOfFreedom;

            // http://en.wikipedia.org/wiki/Akaike_information_criterion
            AicInformationCriterion = logLikelihoodTimesMinusTwo +
                                      2.0 * Estimator.DesignMatrices.Select(x => x.ColumnCount).Sum() /
                                      degreesOfFreedom;


            // http://en.wikipedia.org/wiki/Bayesian_information_criterion
            Schwarz = logLikelihoodTimesMinusTwo +
                      Estimator.DesignMatrices.Select(x => x.ColumnCount).Sum() * Math.Log(degreesOfFreedom) /
                      degreesOfFreedom;

            // http://en.wikipedia.org/wiki/Hannan%E2%80%93Quinn_information_criterion
            HannanQuinn = logLikelihoodTimesMinusTwo + 2.0 * Estimator.DesignMatrices.Select(x => x.ColumnCount).Sum() *
                                (Math.Log(Math.Log(degreesOfFreedom))) / degreesOfFreedom;

            // The three criteria above divide by degreesOfFreedom and penalize the summed column
            // count of all design matrices, that is every estimated coefficient in every equation.
            // The final prediction error here is ((degreesOfFreedom + K·p + 1) / (n - K·p + 1))^K
            // times the unrescaled determinant; with 90 degrees of freedom, n = 100, K = 2 and p =
            // 2 the factor is (95/97)^2, about 0.959.
            FinalPredictionError = Math.Pow((degreesOfFreedom + Dimensions * maxLag + 1.0) / (n - Dimensions * maxLag + 1.0), Dimensions) * ResidualCovarianceDeterminantDegreesOfFreedomAdjusted;

            // Done last because eigenvalues come from CoefficientMatrix; when the qualification
            // checks eigenvalues this fills EigenvalueModuli, so Qualifies can use it without
            // further calls.
            ComputeStatisticsAccordingToQualification();
        }

        /// <summary>
        /// For serialization only.
        /// </summary>
        internal VectorAutoregressionAsymmetricModel()
        {
        }

        /// <summary>
        /// Get the parameter companion matrix for this VAR model.
        /// </summary>
        /// <seealso href="https://encyclopediaofmath.org/wiki/Vector_autoregressive_process"/>
        public DenseCompanionMatrix ParameterCompanionMatrix { get; }

        /// <summary>
        /// Source of design matrices, residuals and covariance for every computation here; values
        /// derived in the constructor are not recomputed if it is replaced later.
        /// </summary>
        public VectorAutoregressionEstimator Estimator { get; internal set; }

        /// <summary>
        /// The information criterion used for comparing different VAR models.
        /// </summary>
        /// <value>The comparison criteria.</value>
        public double ComparisonCriteria
        {
            get
            {
                switch (Qualification.Criteria)
                {
                    case InformationCriteriaType.Akaike: return AicInformationCriterion;
                    case InformationCriteriaType.Schwarz: return Schwarz;
                    case InformationCriteriaType.HannanQuinn: return HannanQuinn;
                    // Any other criterion value picks by sample size: Akaike when the first design
                    // matrix has fewer than 100 rows (80 rows gives Akaike) and Schwarz from 100
                    // rows on.
                    default:
                        if (Estimator.DesignMatrices.First().RowCount < 100)
                            return AicInformationCriterion;
                        else
                            return Schwarz;
                }
            }
        }

        /// <summary>
        /// Same value as EquationCount, set once in the constructor.
        /// </summary>
        public int Dimensions { get; internal set; }

        /// <summary>
        /// Returns the first horizonLength powers of the companion matrix, computing only those not
        /// yet cached. A call for 3 builds the seed, seed·C and seed·C·C; a later call for 5 keeps
        /// those and adds the fourth and fifth. Zero or negative lengths return an empty array.
        /// </summary>
        public DenseCompanionMatrix[] ComputeMovingAverageMatrices(int horizonLength)
        {
            var companionPowerMatricesCount = m_companionPowerMatrices?.Length ?? 0;

            // First call to the method
            if (companionPowerMatricesCount == 0)
            {
                // The seed sits at index 0, so index k holds the seed multiplied by the companion
                // matrix k times.
                m_companionPowerMatrices = new DenseCompanionMatrix[1];
                m_companionPowerMatrices[0] = new DenseCompanionMatrix(ParameterCompanionMatrix.ColumnCount,
                    EquationCount, AnyIntercepts);
                companionPowerMatricesCount = 1;
            }

            // Increase the length of the list of computed powers matrices
            if (horizonLength > companionPowerMatricesCount)
            {
                // Previously computed powers are kept and each new one is the one before it times
                // the companion matrix, so extending costs one multiplication per new power.
                var result = new DenseCompanionMatrix[horizonLength];
                // Copy already computed power matrices
                for (int pow = 0; pow < companionPowerMatricesCount; pow++)
                    result[pow] = m_companionPowerMatrices[pow];

                for (int pow = companionPowerMatricesCount; pow < horizonLength; pow++)
                {
                    result[pow] = result[pow - 1] * ParameterCompanionMatrix;
                }

                m_companionPowerMatrices = result;

                // When the cache grew, the cached array itself is returned rather than a copy, so
                // the caller shares it with the cache.
                return m_companionPowerMatrices;
            }
            else
            {
                // Otherwise a new array of the first horizonLength entries is returned, leaving
                // longer cached powers intact.
                return m_companionPowerMatrices.Take(horizonLength).ToArray();
            }
        }

        public int MaximumLag { get; }

        public int MinimumLagEndogenous { get; }

        public int MaximumLagEndogenous { get; }

        public int MinimumLagExogenous { get; }

        public int MaximumLagExogenous { get; }

        /// <summary>
        /// Null when no equation has an intercept, so callers must check before use.
        /// </summary>
        public Vector Intercepts
        {
            [return: MaybeNull]
            get { return AnyIntercepts ? m_intercepts : null; }
        }

        public int EquationCount { get; }

        public IList<int[][]> DeterministicLagsLists { get; }

        public IList<int[][]> EndogenousLagsLists { get; }

        public IList<int[][]> ExogenousLagsLists { get; }

        /// <summary>
        /// The model qualification, along with the criteria for qualification.
        /// </summary>
        /// <value>The qualification.</value>
        public VectorAutoregressionModelQualification Qualification { get; internal set; }

        /// <summary>
        /// Summary of properties of the VAR model.
        /// </summary>
        public virtual string EstimationReportSummary
        {
            get { return "The VAR model is asymmetric between equations. FGLS estimation is used to retrieve coefficients."; }
        }


        /// <summary>
        /// The coefficients arranged as a matrix of size NumberOfEquations x (NumberOfEquations + 1),
        /// where NumberOfEquations is the number of variables in the system. The first column represents
        /// the intercepts (when they are used) in the VAR model. The next N columns are the VAR coefficients
        /// for order 1, with N + 1 the coefficient for the autoregressive term for equation alpha, for alpha = 1..N,
        /// the next N coefficients are for order 2, and so on.
        /// </summary>
        /// <value>The coefficient matrix.</value>
        public Matrix CoefficientMatrix { get; private set; }

        /// <summary>
        /// Number of observations used to estimate this model.
        /// </summary>
        public int SampleSize { get; }

        /// <summary>
        /// True if any of the equations uses an intercept.
        /// </summary>
        public bool AnyIntercepts { get; }

        /// <summary>
        /// List of values expressing whether each equation contains an intercept term.
        /// </summary>
        public IList<bool> UsingIntercepts { get; }

        /// <summary>
        /// List of values expressing whether each equation contains a linear time trend term.
        /// </summary>
        public IList<bool> UsingTrends { get; }

        /// <summary>
        /// Lazily yields one matrix per endogenous lag from 1 to MaximumLagEndogenous, each the
        /// Dimensions columns for that lag, skipping the intercept column when present. With 2
        /// equations and intercepts, lag 1 passes columns 1 and 3 to GetVerticalSlice and lag 2
        /// passes 3 and 5.
        /// </summary>
        public IEnumerable<Matrix> EndogenousCoefficientMatrices
        {
            get
            {
                int offset = AnyIntercepts ? 1 : 0;
                for (int i = 0; i < MaximumLagEndogenous; i++)
                {
                    yield return CoefficientMatrix.GetVerticalSlice((i * Dimensions) + offset, ((i + 1) * Dimensions) + offset);
                }
            }
        }

        /// <summary>
        /// Whether the VAR model uses any exogenous variables.
        /// </summary>
        public bool AnyExogenous { get; }

        /// <summary>
        /// The Akaike information criterion for this VAR model
        /// </summary>
        public double AicInformationCriterion { get; }

        public double HannanQuinn { get; }

        public IList<TestStatistic> PortmanteauScores { get; private set; }

        public IList<TestStatistic> AdjustedPortmanteauScores { get; private set; }

        /// <summary>
        /// The determinant of the covariance matrix of this VAR model, adjusted for degrees of freedom.
        /// </summary>
        public double ResidualCovarianceDeterminantDegreesOfFreedomAdjusted { get; }

        public Vector EigenvalueModuli { get; private set; }

        public double FinalPredictionError { get; }

        public IList<TestStatistic> ResidualSkewnesses { get; private set; }

        public IList<TestStatistic> ResidualKurtoses { get; private set; }

        public IList<TestStatistic> JarqueBeras { get; private set; }

        public double Schwarz { get; }

        public double Akaike => AicInformationCriterion;

        public ComplexVector Eigenvalues { get; private set; }

        /// <summary>
        /// Throws when no qualification was given. A model fails only when eigenvalue checking is
        /// on and some eigenvalue modulus exceeds 1; a modulus of exactly 1 still passes.
        /// EigenvalueModuli is already set in that case because the constructor computes
        /// eigenvalues whenever CheckEigenvalues is on.
        /// </summary>
        public bool Qualifies()
        {
            if (Qualification == null)
                throw new ArgumentException("There are no predefined qualifications for this VAR model");

            if (Qualification.CheckEigenvalues && EigenvalueModuli.Max() > 1.0)
                return false;

            return true;
        }

        /// <summary>
        /// Packs each equation's intercept and endogenous coefficients into one row of
        /// CoefficientMatrix, in design matrix order; trend and exogenous coefficients are not
        /// placed.
        /// </summary>
        private void ArrangeVarCoefficients()
        {
            // Find AR and MA orders to organize the coefficients
            int ar = Estimator.DesignMatrices.Max(matrix => matrix.ColumnData.Where(x => x.VariableType == VariableType.Endogenous).Max(x => x.Lag));
            // One leading column is reserved for intercepts if any equation has a constant,
            // including rows whose equation has none.
            int ma = Estimator.DesignMatrices.Any(matrix => matrix.HasConstant) ? 1 : 0;

            // Width is that intercept column plus EquationCount columns per lag up to the largest
            // endogenous lag.
            CoefficientMatrix = new Matrix(EquationCount, ma + ar * EquationCount);

            int i = 0;

            foreach (var matrix in Estimator.DesignMatrices)
            {
                if (matrix.HasConstant)
                    CoefficientMatrix[i, 0] = matrix.ColumnData.First(x => x.VariableType == VariableType.Intercept).Coefficient.Value;

                foreach (var metadata in matrix.ColumnData.Where(x => x.VariableType == VariableType.Endogenous).OrderBy(x => x.Lag).ThenBy(x => x.VariableIndex).ToList())
                {
                    // Column is the intercept offset plus (lag - 1) blocks of EquationCount plus
                    // the variable index; with 3 equations and intercepts, lag 2 of variable 1
                    // goes to 1 + 3 + 1 = 5. Lags start at 1 here, and positions for lags an
                    // equation does not use are not written.
                    CoefficientMatrix[i, ma + (metadata.Lag - 1) * EquationCount + metadata.VariableIndex] = metadata.Coefficient.Value;
                }

                i++;
            }
        }

        /// <summary>
        /// Runs the optional statistics in a fixed order: the estimator's standard errors, t values
        /// and p values, then the portmanteau test only when a lag count is given, the normality
        /// test, per-equation diagnostics, and eigenvalues only if not yet computed. Calling again
        /// repeats every step except the eigenvalues, which are kept once set.
        /// </summary>
        public void ComputeStatistics(int? autocorrelationLags)
        {
            Estimator.ComputeStandardErrors();
            Estimator.ComputeTvalues();
            Estimator.ComputePvalues();

            if (autocorrelationLags != null)
                PortmanteauTest(autocorrelationLags.Value);

            ComputeNormalityTest();

            ComputeIndividualSeriesEstimationResults();
            if (Eigenvalues == null)
                ComputeEigenvalues();
        }

        /// <summary>
        /// Computes eigenvalues of the companion matrix built from the coefficients without
        /// intercepts, then stores their moduli; all moduli below 1 is the usual stability
        /// condition for a VAR.
        /// </summary>
        public void ComputeEigenvalues()
        {
            int firstIndex = AnyIntercepts ? 1 : 0;

            // GetSubMatrixFrom(0, firstIndex) starts at column 1 when intercepts exist, and the
            // companion is built without an intercept slot, so the constants do not enter the
            // eigenvalues.
            var companionMatrix =
                new DenseCompanionMatrix(CoefficientMatrix.GetSubMatrixFrom(0, firstIndex), false).ToDense();

            this.Eigenvalues = new ComplexVector(companionMatrix.ComplexEigenvalues());
            EigenvalueModuli = Eigenvalues.Moduli();
        }

        /// <summary>
        /// Lazily yields one diagnostics object per equation, pairing dependent variable i,
        /// residual column i and design matrix i, with the equation count as the last argument.
        /// </summary>
        public IEnumerable<RegressionDiagnostics> ComputeIndividualEquationDiagnostics()
        {
            for (int i = 0; i < EquationCount; i++)
            {
                yield return new RegressionDiagnostics(Estimator.DependentVariables[i],
                                                       Estimator.ResidualMatrix.GetColumn(i),
                                                       Estimator.DesignMatrices[i],
                                                       EquationCount);
            }
        }

        #region Computing statistics
        /// <summary>
        /// This method computes VAR statistics according the VAR qualification, if any.
        /// </summary>
        private void ComputeStatisticsAccordingToQualification()
        {
            // With no qualification nothing extra is computed at construction, and
            // EigenvalueModuli stays unset until ComputeEigenvalues or ComputeStatistics runs.
            if (Qualification == null)
                return;

            if (Qualification.CheckEigenvalues)
                ComputeEigenvalues();
        }

        #endregion Computing statistics

        #region Multivariate autocorrelation test

        /// <summary>
        /// Multivariate portmanteau test on the residuals: entry k - 1 of the scores is n times the
        /// running sum over lags 1 to k of trace(C_h' C_0^-1 C_h C_0^-1), where C_h is the residual
        /// autocovariance at lag h. The order must exceed MaximumLag, otherwise an
        /// ArgumentException is thrown before any work.
        /// </summary>
        public void PortmanteauTest(int order)
        {
            // The number of data points, n, must be greater than the maximum lag, m
            int n = m_residualMatrix.RowCount;

            if (order <= MaximumLag)
                throw new ArgumentException("The order of the Portmanteau autocorrelation test must be greater than the VAR lag order");

            // Compute the list of residual autocorrelation matrices, for each order up to and including
            // the Portmanteau order
            Matrix[] autocorrelationResiduals = new Matrix[order + 1];
            // Covariances for lags 0 through order are built with K·p + 1 as the second argument;
            // the lag 0 matrix is inverted once and reused in every term.
            for (int h = 0; h < order + 1; h++)
            {
                // The autocorrelation matrices of residuals for each time lag h = 0, 1, ... , m
                autocorrelationResiduals[h] = Estimator.ResidualMatrix.AutoCovarianceMatrix(h, EquationCount * MaximumLag + 1);
            }

            var scores = new Vector(order);
            var adjustedScores = new Vector(order);

            // With no lag starting point due to the VAR model, N = 1
            int equationCountCrossProducts = EquationCount * MaximumLag + 1;
            // Adjusted scores divide by n - (K·p + 1); for n = 100, K = 2 and p = 2 that is 95, so
            // after the n squared scaling below the adjusted score is 10000/95, about 105.3, times
            // the running sum versus 100 times for the plain score.
            int reducedSampleSize = n - equationCountCrossProducts; // N = 1
            
            Matrix precedingCovarianceResidualMatrixInverse = autocorrelationResiduals[0].Inverse();

            // The first term uses lag 1; the loop adds lags 2 to order, writing each running total
            // so index h holds the statistic for lag h + 1.
            double tally = (autocorrelationResiduals[1].Transpose() * precedingCovarianceResidualMatrixInverse *
                            autocorrelationResiduals[1] * precedingCovarianceResidualMatrixInverse).Trace();
            scores[0] = tally;
            adjustedScores[0] = tally / (reducedSampleSize);

            // All subsequent iterations are presented in a consistent style (the multiplication
            // orders may appear unusual when compared to other sources)
            for (int h = 1; h < order; h++)
            {
                Matrix noisyMatrix = autocorrelationResiduals[h + 1];
                tally += (noisyMatrix.Transpose() * precedingCovarianceResidualMatrixInverse * noisyMatrix *
                    precedingCovarianceResidualMatrixInverse).Trace();
                scores[h] = tally;
                adjustedScores[h] = tally / reducedSampleSize;
            }

            // Scaling happens after all sums: plain scores by n, adjusted scores by n squared
            // since they were already divided by the reduced sample size.
            scores.Multiply(n);
            adjustedScores.Multiply(n * n);

            PortmanteauScores = new List<TestStatistic>();
            AdjustedPortmanteauScores = new List<TestStatistic>();

            foreach (var statisticList in new[] {PortmanteauScores, AdjustedPortmanteauScores })
            {
                // The list is matched by reference to pick plain or adjusted values, so both lists
                // get the same layout.
                var values = statisticList == PortmanteauScores ? scores : adjustedScores;
                int counter = 1;
                int order1 = 1;
                // The first MaximumLag statistics get no degrees of freedom; later ones get K
                // squared times how far the lag is past p. With p = 2, K = 2 and order 5, lags 1
                // and 2 have none and lags 3, 4 and 5 have 4, 8 and 12.
                foreach (double score in values.Take(MaximumLag))
                {
                    statisticList.Add(new TestStatistic(TestStatisticType.ChiSquared, score, null, order1++));
                }
                foreach (double score in values.Skip(MaximumLag))
                {
                    statisticList.Add(new TestStatistic(TestStatisticType.ChiSquared, score, (counter++) * EquationCount * EquationCount, order1++));
                }
            }
        }

        #endregion Multivariate autocorrelation test

        #region Multivariate normality test
        /// <summary>
        /// Performs Doornik-Hansen multivariate normality test on the residuals of this VAR model,
        /// and sets the corresponding properties of this object with the results.
        /// </summary>
        public void ComputeNormalityTest()
        {
            NormalityTest(false);
        }

        /// <summary>
        /// Per-equation normality tests on residuals transformed by the inverse of a Cholesky
        /// factor, taken from the residual correlation matrix when useCorrelationMatrix is set and
        /// from the estimator's residual covariance matrix otherwise.
        /// </summary>
        public void NormalityTest(bool useCorrelationMatrix)
        {
            var lowerTriangularMatrix = useCorrelationMatrix
                ? m_residualMatrix.Correlation().CholeskyDecompose().Transpose()
                : Estimator.ResidualCovarianceMatrix.CholeskyDecompose().Transpose();

            var normalizeMatrix = lowerTriangularMatrix.Inverse();
            var matrix = new Matrix(m_residualMatrix);
            int n = matrix.RowCount;

            // Columns are centered before the transform; multiplying by the transposed residuals
            // gives one row per transformed component, each of length n.
            matrix.CenterColumns();
            var rotatedMatrix = normalizeMatrix.Multiply(matrix.Transpose());

            List<TestStatistic> skewnessTestStatistics = new List<TestStatistic>();
            List<TestStatistic> kurtosisTestStatistics = new List<TestStatistic>();
            List<TestStatistic> jarqueBeraTestStatistics = new List<TestStatistic>();

            int counter = 0;

            foreach (var vector in rotatedMatrix.GetRows())
            {
                // Standardized third and fourth moments give the skewness statistic n/6·s^2 and
                // the kurtosis statistic n/24·(k - 3)^2, each with 1 degree of freedom; the
                // kurtosis entry stores k itself, not k - 3.
                double standardizedSkewness = vector.Moment(3);
                double standardizedKurtosis = vector.Moment(4);
                double standardizedKurtosisMinusThree = standardizedKurtosis - 3;

                string label = "eq" + (counter + 1);

                // The combined statistic uses n - K + 1 rather than n and has 2 degrees of
                // freedom; with n = 100 and K = 3 the factor is 98/6.
                var jb = (double)(n - EquationCount + 1) / 6.0 *
                            (standardizedSkewness * standardizedSkewness + standardizedKurtosisMinusThree * standardizedKurtosisMinusThree / 4);

                skewnessTestStatistics.Add(new TestStatistic(TestStatisticType.ChiSquared, (double)n / 6.0 * (standardizedSkewness * standardizedSkewness), 1, label, counter, standardizedSkewness));
                kurtosisTestStatistics.Add(new TestStatistic(TestStatisticType.ChiSquared, (double)n / 24.0 * (standardizedKurtosisMinusThree * standardizedKurtosisMinusThree), 1, label, counter, standardizedKurtosis));
                jarqueBeraTestStatistics.Add(new TestStatistic(TestStatisticType.ChiSquared, jb, 2, label, counter));

                counter++;
            }

            // Each list gets one more statistic built from the per-equation entries; it is created
            // before being added, so it sees just the K equation entries and each final list holds
            // K + 1 items.
            skewnessTestStatistics.Add(new TestStatistic(skewnessTestStatistics));
            kurtosisTestStatistics.Add(new TestStatistic(kurtosisTestStatistics));
            jarqueBeraTestStatistics.Add(new TestStatistic(jarqueBeraTestStatistics));

            ResidualSkewnesses = skewnessTestStatistics;
            ResidualKurtoses = kurtosisTestStatistics;
            JarqueBeras = jarqueBeraTestStatistics;
        }

        #endregion Multivariate normality test

        /// <summary>
        /// Builds one response matrix per horizon from the cached companion powers, scaled as the
        /// approach asks, then splits them into EquationCount squared series. The series for
        /// response i to shock j sits at index i·EquationCount + j, each holding horizonLength
        /// values starting at startIndex.
        /// </summary>
        public VectorAutoregressionProjectionResult ComputeImpulseResponses(int horizonLength, ImpulseResponseApproach approach, bool accumulate, int startIndex)
        {
            // Allocate space for EquationCount^2 vectors
            var impulses = new List<ObservationValueCollection>(EquationCount * EquationCount);

            Matrix[] productMatrices = new Matrix[horizonLength];

            switch (approach)
            {
                case ImpulseResponseApproach.ResidualUnitary:
                    {
                        // Unscaled Phi of each power, with no adjustment for residual scale.
                        productMatrices = ComputeMovingAverageMatrices(horizonLength).Select(x => x.Phi).ToArray();
                        break;
                    }
                case ImpulseResponseApproach.StandardDeviation:
                    {
                        // The seed companion matrix is built from the residual variances (the
                        // covariance diagonal, not square roots) and multiplied in front of each
                        // power before Phi is taken.
                        var normalizedSeed = new DenseCompanionMatrix(Estimator.ResidualCovarianceMatrix.Diagonal,
                            EquationCount, AnyIntercepts);
                        productMatrices = ComputeMovingAverageMatrices(horizonLength).Select(x => (normalizedSeed * x).Phi).ToArray();
                        break;
                    }
                case ImpulseResponseApproach.CholeskyDegreesOfFreedomAdjusted:
                    {
                        // Rescales the covariance by DegreesOfFreedom / SampleSize before
                        // factoring, whereas Cholesky below uses it unscaled. Example: 90 / 100
                        // multiplies it by 0.9.
                        var noisyMatrix = Estimator.ResidualCovarianceMatrix / Estimator.SampleSize *
                                          Estimator.DegreesOfFreedom;
                        var choleskyMatrix = noisyMatrix.CholeskyDecompose();

                        // Phi times the transposed Cholesky factor of the scaled covariance gives
                        // responses to orthogonalized shocks.
                        productMatrices = ComputeMovingAverageMatrices(horizonLength).Select(x => x.Phi * choleskyMatrix.Transposed).ToArray();
                        break;
                    }
                case ImpulseResponseApproach.Cholesky:
                    {
                        // Same as the adjusted case but factors the covariance matrix unscaled.
                        var choleskyMatrix = Estimator.ResidualCovarianceMatrix.CholeskyDecompose();

                        productMatrices = ComputeMovingAverageMatrices(horizonLength).Select(x => x.Phi * choleskyMatrix.Transposed).ToArray();
                        break;
                    }
                case ImpulseResponseApproach.ResidualStandardDeviation:
                    {
                        // Scales each shock column by its residual standard deviation, the square
                        // root of the covariance diagonal, with no cross-equation terms.
                        var standardDeviationsMatrix = new DiagonalMatrix(new Vector(Estimator.ResidualCovarianceMatrix.Diagonal.Select(Math.Sqrt)));

                        productMatrices = ComputeMovingAverageMatrices(horizonLength).Select(x => x.Phi * standardDeviationsMatrix).ToArray();
                        break;
                    }
            }

            for (int i = 0; i < EquationCount; i++)
            {
                for (int j = 0; j < EquationCount; j++)
                {
                    var impulseValues = new Vector(horizonLength);

                    // At each projection horizon h
                    for (int hIndex = 0; hIndex < horizonLength; hIndex++)
                    {
                        impulseValues[hIndex] = productMatrices[hIndex][i, j];
                    }

                    // Accumulation is applied in place to each finished series when requested.
                    if (accumulate)
                        impulseValues.Accumulate();

                    impulses.Add(new ObservationValueCollection(impulseValues, startIndex, false));
                }
            }
            return new VectorAutoregressionProjectionResult(impulses, null);
        }
        /// <summary>
        /// Compute a list of <see cref="RegressionDiagnostics"/> objects
        /// giving diagnostics about the systems individual equations.
        /// </summary>
        public void ComputeIndividualSeriesEstimationResults()
        {
            IndividualSeriesEstimationResults = ComputeIndividualEquationDiagnostics().ToList();
        }

        /// <summary>
        /// Hannan-Quinn value from the stored determinant: ln det + 2·ln(ln n)/n, with n the
        /// residual row count. For n = 100, ln ln 100 is about 1.527, so the penalty is about
        /// 0.0305. This differs from the HannanQuinn property, which uses the log-likelihood and
        /// the column count.
        /// </summary>
        public double HannanQuinnInformationCriterion()
        {
            int n = m_residualMatrix.RowCount;

            return (
                Math.Log(
                    ResidualCovarianceDeterminantDegreesOfFreedomAdjusted
                ) + 2.0 * Math.Log(Math.Log(n)) / n
            );
        }

        /// <summary>
        /// Computes the Hannan-Quinn information criterion using a given residual covariance matrix determinant.
        /// </summary>
        public double ComputeHannanQuinnInformationCriterion(double residualCovarianceMatrixDeterminant)
        {
            // Same formula as HannanQuinnInformationCriterion but with the caller's determinant,
            // so other covariance estimates can be scored with this model's n.
            int n = m_residualMatrix.RowCount;

            return (
                Math.Log(
                    residualCovarianceMatrixDeterminant
                ) + 2.0 * Math.Log(Math.Log(n)) / n
            );
        }

        /// <summary>
        /// Compares this <see cref="VectorAutoregressionAsymmetricModel"/> to another <see cref="VectorAutoregressionAsymmetricModel"/>
        /// and returns latter if it is better, based on the <see cref="IVectorAutoregressionModel.ComparisonCriteria"/> of this model.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public IVectorAutoregressionModel CompareAndReturnBestModel(IVectorAutoregressionModel other)
        {
            // A null rival leaves this model as the winner. Both models must use the same
            // criterion type or an ArgumentException is thrown; the lower value wins and a tie
            // returns the other model.
            if (other == null)
                return this;

            if (this.Qualification.Criteria != other.Qualification.Criteria)
                throw new ArgumentException("Model comparison must be between the same type of criteria");

            return (ComparisonCriteria < other.ComparisonCriteria) ? this : other;
        }

        public IList<RegressionDiagnostics> IndividualSeriesEstimationResults { get; private set; }


        /// <summary>
        /// Computes the covariance of errors without taking the uncertainty in the estimation of the coefficients
        /// of the model into account.
        /// </summary>
        [return: MaybeNull]
        private Matrix ComputeErrorsWithoutParameterUncertainty(int horizonLength)
        {
            // Forecast error variance ignoring parameter uncertainty: row t holds, per equation,
            // the diagonal of the sum over i = 0..t of Phi_i Σ Phi_i', with Σ the residual
            // covariance.
            Matrix result = new Matrix(horizonLength, EquationCount);

            // Non-positive lengths return null; ComputeErrors2 passes that on and ComputeErrors
            // turns it into empty vectors.
            if (horizonLength <= 0)
                return null;

            var productMatrices = ComputeMovingAverageMatrices(horizonLength).Select(x => x.Phi).ToArray();
            for (int t = 0; t < horizonLength; t++)
            {
                // The diagonal of Phi_t Σ Phi_t' is each equation's variance contribution from the
                // shock t steps back.
                var sampleVariance = (productMatrices[t] * Estimator.ResidualCovarianceMatrix).DiagonalOfProductWithImplicitTranspose(productMatrices[t]);
                result.SetRow(sampleVariance, t);
            }
            // A running sum over rows turns contributions into forecast error variances: row 0
            // holds the one-step term, row 1 adds the second term, and so on.
            result.AccumulateRows();

            return result;
        }

        /// <summary>
        /// Forecast error variances as one vector per equation of length horizonLength, optionally
        /// adding a parameter estimation term. Returns null for non-positive horizons; null
        /// exogenous data counts as none.
        /// </summary>
        public IList<Vector> ComputeErrors2(int horizonLength, IReadOnlyList<Vector> endogenousVariables, IReadOnlyList<Vector> exogenousVariables, bool includeParameterUncertainty, CancellationToken cancellationToken)
        {
            Matrix residualCovarianceMatrix = ComputeErrorsWithoutParameterUncertainty(horizonLength);
            if (residualCovarianceMatrix == null)
                return null;

            cancellationToken.ThrowIfCancellationRequested();

            if (includeParameterUncertainty)
            {
                Matrix parameterErrors = new Matrix(horizonLength, EquationCount);

                var exoVars = exogenousVariables ?? new List<Vector>();

                LaggedMatrix designMatrixZ = LaggedMatrix.OrderedByLags(endogenousVariables, exoVars, MaximumLagEndogenous, MaximumLagExogenous, AnyIntercepts);

                // Inverse of the design matrix self-product scaled by 1/SampleSize; here the
                // parameter covariance is Σ kron that inverse, the opposite Kronecker order from
                // ComputeErrors.
                var Z1inverse = (designMatrixZ.Selfproject() / SampleSize).GetInverse();

                SymmetricMatrix parameterCovarianceMatrix = Estimator.ResidualCovarianceMatrix.Kron(Z1inverse);

                // Extends the power cache before the parallel loop, which reads
                // m_companionPowerMatrices directly and relies on indices up to horizonLength - 1
                // existing.
                ComputeMovingAverageMatrices(horizonLength);

                // Each horizon h from 1 to horizonLength runs on its own and writes only row h -
                // 1, so no two iterations share an output row. Inside, power pairs (i, h - 1 - i)
                // are summed over every design row; for h = 3 the pairs are (0, 2), (1, 1) and (2,
                // 0).
                Parallel.For(1, horizonLength + 1, ProcessorCountParallelism, horizon =>
                {
                    // A cancelled iteration just returns, leaving its row unfilled; the check
                    // after the loop then throws, so partial results are not returned.
                    if (cancellationToken.IsCancellationRequested)
                        return;

                    var variance = new Vector(EquationCount);

                    for (int possibleLag = 0; possibleLag < horizon; possibleLag++)
                    {
                        var presentTimeInverse = m_companionPowerMatrices[possibleLag].Phi;
                        var presentTimeTranspose = m_companionPowerMatrices[horizon - 1 - possibleLag].FullMatrix;

                        for (int indexL = 0; indexL < designMatrixZ.RowCount; indexL++)
                        {
                            var z1T = designMatrixZ.GetSubMatrix(indexL, 0, indexL + 1, designMatrixZ.ColumnCount);

                            var transformationMatrix = presentTimeInverse.Kron(z1T.MultiplyWithImplicitTranspose(presentTimeTranspose));

                            variance += (transformationMatrix * parameterCovarianceMatrix).DiagonalOfProductWithImplicitTranspose(transformationMatrix);
                        }
                    }

                    parameterErrors.SetRow(variance, horizon - 1);
                }
                    );

                cancellationToken.ThrowIfCancellationRequested();

                // The parameter term is scaled by 1/SampleSize squared before being added to the
                // shock term; with SampleSize 100 that divides by 10000.
                parameterErrors /= (double)(SampleSize * SampleSize);

                residualCovarianceMatrix += parameterErrors;
            }

            return residualCovarianceMatrix.GetColumns().ToList();
        }

        /// <summary>
        /// Same computation as ComputeErrors2 with these differences: a negative horizon returns
        /// null, a zero horizon returns empty vectors, exogenous data is ignored, the parameter
        /// covariance is the inverse kron Σ, the later power's full matrix is transposed, and
        /// cancellation stops the loop through state.Stop and is also checked for each design row.
        /// </summary>
        public IList<Vector> ComputeErrors(int horizonLength, IReadOnlyList<Vector> endogenousVariables, IReadOnlyList<Vector> exogenousVariables, bool includeParameterUncertainty, CancellationToken cancellationToken)
        {
            if (horizonLength < 0)
                return null;

            Matrix residualCovarianceMatrix = ComputeErrorsWithoutParameterUncertainty(horizonLength);

            // Enumerable.Repeat yields the same Vector instance EquationCount times, so the list
            // holds one shared empty vector.
            if (residualCovarianceMatrix == null)
                return new List<Vector>(Enumerable.Repeat(new Vector(0), EquationCount));

            cancellationToken.ThrowIfCancellationRequested();

            if (includeParameterUncertainty)
            {
                Matrix parameterErrors = new Matrix(horizonLength, EquationCount);

                // Only endogenous series enter the design matrix here; an empty exogenous set is
                // passed while MaximumLagExogenous is still given.
                LaggedMatrix designMatrixZ = LaggedMatrix.OrderedByLags(endogenousVariables.ToList(), Array.Empty<Vector>(), MaximumLagEndogenous, MaximumLagExogenous, AnyIntercepts);

                var Z1inverse = (designMatrixZ.Selfproject() / SampleSize).GetInverse();

                SymmetricMatrix parameterCovarianceMatrix = Z1inverse.Kron(Estimator.ResidualCovarianceMatrix);

                ComputeMovingAverageMatrices(horizonLength);

                // As in ComputeErrors2, each horizon writes only its own row; state.Stop lets
                // iterations not yet started be skipped once cancellation is seen.
                Parallel.For(1, horizonLength + 1, ProcessorCountParallelism, (horizon, state) =>
                    {
                        if (cancellationToken.IsCancellationRequested)
                        {
                            state.Stop();
                            return;
                        }

                        var variance = new Vector(EquationCount);

                        for (int possibleLag = 0; possibleLag < horizon; possibleLag++)
                        {
                            var presentTimeInverse = m_companionPowerMatrices[possibleLag].Phi;
                            var presentTimeTranspose = m_companionPowerMatrices[horizon - 1 - possibleLag].FullMatrix.Transpose();

                            for (int indexL = 0; indexL < designMatrixZ.RowCount; indexL++)
                            {
                                if (cancellationToken.IsCancellationRequested)
                                {
                                    state.Stop();
                                    return;
                                }

                                var z1T = designMatrixZ.GetSubMatrix(indexL, 0, indexL + 1, designMatrixZ.ColumnCount).MultiplyWithImplicitTranspose(presentTimeTranspose);

                                var transformationMatrix = presentTimeInverse.Kron(z1T);

                                variance += (transformationMatrix * parameterCovarianceMatrix).DiagonalOfProductWithImplicitTranspose(transformationMatrix);
                            }
                        }

                        parameterErrors.SetRow(variance, horizon - 1);
                    }
                );

                // Throws if cancellation happened during the loop, so partially filled rows are
                // not returned.
                cancellationToken.ThrowIfCancellationRequested();

                parameterErrors /= (double)(SampleSize * SampleSize);

                residualCovarianceMatrix += parameterErrors;
            }

            // Each column becomes one equation's variance series over horizons 1 to horizonLength.
            return residualCovarianceMatrix.GetColumns().ToList();
        }
    }
}
