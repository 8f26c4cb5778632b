/*
 * Fits a system of regressions, with one dependent vector per equation, either by solving each
 * equation with ordinary least squares or by iterated feasible generalized least squares.
 * Constructors store the dependents and design matrices. For equation-specific designs they also
 * build the stacked matrix of all X_i'X_j blocks, while shared-design constructors leave that work
 * to Solve. Solve picks the path: an unrestricted shared design is solved equation by equation,
 * and every other case repeatedly reweights the stacked normal equations by the inverse residual
 * covariance until the stacked coefficients stop changing, optionally projected onto linear
 * restrictions. After solving, ComputeStatistics derives fits, residuals, standard errors, t and p
 * values and the estimator covariance, and DrawSubsample builds row-subsample problems for
 * bootstrapping.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ZallaRen.Common.Utilities;
using ZallaRen.Numerical;
using ZallaRen.Numerical.Matrices;

#endregion

namespace ZallaRen.Analytics.Econometrics.Estimators
{
    /// <summary>
    /// Class that implements an estimated generalized least squares estimator by Zellner (Zellner, 1962).
    /// </summary>
    public class EstimatedGeneralizedLeastSquaresEstimator : IBootstrapFunctionality
    {
        /// <summary>
        /// Stacked cross-product matrix whose block (i, j) is X_i'X_j, sized by the total column
        /// count of all designs; Iterate scales its blocks by the weight matrix. It is not readonly
        /// because Solve builds it on first use for shared-design constructors.
        /// </summary>
        private SymmetricMatrix m_c;
        /// <summary>
        /// Optional fixed weight matrix; when set, Iterate uses it in place of the inverse residual
        /// covariance on every step.
        /// </summary>
        private readonly SymmetricMatrix m_omega;

        #region Initialize

        #region Constructors

        /// <summary>
        /// Constructor for estimated generalized least squares estimator.
        /// </summary>
        /// <param name="dependentVariables">A list (array) of vectors of dependent variables.</param>
        /// <param name="designMatrices">Design matrix, which may be unrestricted.</param>
        public EstimatedGeneralizedLeastSquaresEstimator(IList<Vector> dependentVariables, IList<ITallMatrix> designMatrices)
        {
            // Each dependent vector is paired by index with its own design matrix, so the two
            // lists must have equal length.
            if (dependentVariables.Count != designMatrices.Count)
            {
                throw new ArgumentException("Number of dependent variables and number of design matrices must be same");
            }
            IsOrdinaryLeastSquares = false;
            DesignMatrices = designMatrices.ToList();

            int i = 0;
            // Rows and columns are laid out equation by equation: with designs of 3 and 2 columns
            // the matrix is 5 by 5, and block (0, 1) occupies rows 0..2 and columns 3..4.
            m_c = new SymmetricMatrix(DesignMatrices.Select(i1 => i1.ColumnCount).Sum());
            foreach (Matrix tempDesignForRows in designMatrices)
            {
                int j = 0;
                var designRowsTransposed = tempDesignForRows.Transpose();
                foreach (Matrix tempDesignForCols in designMatrices)
                {
                    var tempSub = designRowsTransposed * tempDesignForCols;
                    // i is the row offset of equation "rows" and j the column offset of equation
                    // "cols"; both advance by that equation's column count.
                    m_c.SetSubMatrix(i, j, tempSub.RowCount + i, tempSub.ColumnCount + j, tempSub);
                    j += tempSub.ColumnCount;
                }
                i += designRowsTransposed.RowCount;
            }

            DependentVariables = dependentVariables.ToArray();
            EquationCount = dependentVariables.Count;
            int nRegressorsMax = DesignMatrices.Max(x => x.ColumnCount);
            // Degrees of freedom use the widest design, e.g. 100 observations and at most 4
            // regressors give 96.
            DegreesOfFreedom = SampleSize - nRegressorsMax;
            // Identity start makes the first Iterate step an unweighted stacked least squares fit.
            ResidualCovarianceMatrix = SymmetricMatrix.CreateIdentity(EquationCount);
            m_y = new Vector(DependentVariables);
            // m_ycol holds one column per equation, which lets Iterate multiply it by the
            // EquationCount-square weight matrix.
            m_ycol = m_y.StackToColumnMatrix(EquationCount, false);
            m_restrictions = new List<GeneralizedLeastSquaresRegressionRestriction>();
        }

        /// <summary>
        /// Constructor for estimated generalized least squares estimator.
        /// </summary>
        /// <param name="dependentVariables">A list (array) of vectors of dependent variables.</param>
        /// <param name="designMatrices">Design matrix, which may be unrestricted.</param>
        public EstimatedGeneralizedLeastSquaresEstimator(
            IList<Vector> dependentVariables,
            IList<LaggedMatrix> designMatrices,
            int? degreesOfFreedomCompensation = null)
        {
            if (dependentVariables.Count != designMatrices.Count)
            {
                throw new ArgumentException("Number of dependent variables and number of design matrices must be same");
            }

            IsOrdinaryLeastSquares = false;
            DesignMatrices = designMatrices.Select(x => (ITallMatrix)x).ToList();
            int i = 0;
            m_c = new SymmetricMatrix(DesignMatrices.Select(i1 => i1.ColumnCount).Sum());
            foreach (var tempDesignForRows in designMatrices)
            {
                int j = 0;
                var designRowsTransposed = tempDesignForRows.Transpose();
                // The right-hand factor is converted to a dense matrix before each product; the
                // transposed left factor is used as returned.
                foreach (var tempDesignForCols in designMatrices.Select(x => x.ToDense()))
                {
                    var tempSub = designRowsTransposed * tempDesignForCols;
                    m_c.SetSubMatrix(i, j, tempSub.RowCount + i, tempSub.ColumnCount + j, tempSub);
                    j += tempSub.ColumnCount;
                }
                i += designRowsTransposed.RowCount;
            }

            DependentVariables = dependentVariables.ToArray();
            EquationCount = dependentVariables.Count;
            ResidualCovarianceMatrix = SymmetricMatrix.CreateIdentity(EquationCount);
            // A supplied compensation replaces the widest column count in the degrees of freedom,
            // e.g. 100 observations with compensation 7 give 93.
            DegreesOfFreedom = SampleSize - (degreesOfFreedomCompensation ?? DesignMatrices.Max(x => x.ColumnCount));
            m_y = new Vector(DependentVariables);
            m_ycol = m_y.StackToColumnMatrix(EquationCount, true);
            m_restrictions = new List<GeneralizedLeastSquaresRegressionRestriction>();
        }

        public EstimatedGeneralizedLeastSquaresEstimator(IList<Vector> dependentVariables, Matrix designMatrix)
        {
            // The first vector sets the required length, so the list must hold at least one
            // vector.
            int vectorLength = dependentVariables[0].Count;
            for (int i = 1; i < dependentVariables.Count; i++)
            {
                //for each ydata, it makes sure it's equal to all other y data's along 'timeline' otherwise throws an error
                if (dependentVariables[i].Count != vectorLength)
                {
                    throw new ArgumentException("All dependent variable vectors must all be of the same length",
                        "dependentVariables");
                }
            }
            DependentVariables = dependentVariables.ToArray();
            EquationCount = dependentVariables.Count;
            // Every equation shares the same design instance, which is what lets the ordinary
            // least squares path solve equations one at a time.
            DesignMatrices = ArrayEx.Repeat<ITallMatrix>(designMatrix, EquationCount);

            int nRegressorsMax = DesignMatrices.Max(x => x.ColumnCount);
            DegreesOfFreedom = SampleSize - nRegressorsMax;

            // Iterate refuses this flag unless restrictions are added, so the shared-design
            // constructors leave the stacked fields that Iterate reads to Solve.
            IsOrdinaryLeastSquares = true;
            m_restrictions = new List<GeneralizedLeastSquaresRegressionRestriction>();
        }

        /// <summary>
        /// Builds the shared design from the given regressor vectors through the Matrix constructor
        /// and then applies the single-design checks above.
        /// </summary>
        public EstimatedGeneralizedLeastSquaresEstimator(IList<Vector> dependentVariables,
            IEnumerable<Vector> independentVariables)
            : this(dependentVariables, new Matrix(independentVariables))
        {
        }

        /// <summary>
        /// Shared-design constructor with full shape checks; an optional omega fixes the weights
        /// used if restrictions force iteration.
        /// </summary>
        public EstimatedGeneralizedLeastSquaresEstimator(IList<Vector> dependentVariables, ITallMatrix designMatrix,
            SymmetricMatrix omega = null)
        {
            int vectorLength = dependentVariables[0].Count;
            if (dependentVariables.Skip(1).Any(vector => vector.Count != vectorLength))
            {
                throw new ArgumentException("All dependent variable vectors must all be of the same length",
                    "dependentVariables");
            }
            // A design needs strictly more rows than columns; e.g. 10 rows and 12 columns report
            // that 2 more degrees of freedom are needed.
            if (designMatrix.RowCount <= designMatrix.ColumnCount)
            {
                throw new SingularException("The problem is singular. " +
                                            (designMatrix.ColumnCount - designMatrix.RowCount) +
                                            " more degrees of freedom (more observations or fewer lags) are needed.");
            }
            foreach (var vector in dependentVariables)
            {
                // Every dependent vector must have one entry per design row.
                if (vector.Count != designMatrix.RowCount)
                {
                    throw new ArgumentException(
                        "Independent variable vector dependentVariable must match design matrix rowcount (" +
                        (designMatrix.RowCount + "designMatrix"));
                }
            }
            if (designMatrix.RowCount <= designMatrix.ColumnCount)
            {
                throw new ArgumentException("There are only" + designMatrix.RowCount + "observations. At least " +
                                            (designMatrix.ColumnCount + 1) +
                                            "are needed for a nonsingular problem.", "designMatrix");
            }
            m_omega = omega;
            IsOrdinaryLeastSquares = true;
            EquationCount = dependentVariables.Count;
            DesignMatrices = ArrayEx.Repeat(designMatrix, EquationCount);
            DependentVariables = dependentVariables.ToArray();
            int nRegressorsMax = DesignMatrices.Max(x => x.ColumnCount);
            DegreesOfFreedom = SampleSize - nRegressorsMax;
            m_restrictions = new List<GeneralizedLeastSquaresRegressionRestriction>();
        }
        /// <summary>
        /// Constructor with preprocessing of projections that help. Only used for ordinary least squares.
        /// </summary>
        /// <param name="dependentVariables">Vector of dependent variables.</param>
        /// <param name="designMatrix">Design matrix.</param>
        /// <param name="selfProjectedDesignMatrix">Self-projected design matrix.</param>
        public EstimatedGeneralizedLeastSquaresEstimator(
            IList<Vector> dependentVariables,
            LaggedMatrix designMatrix,
            SymmetricMatrix selfProjectedDesignMatrix,
            Vector[] dependentsProjectedUntoDesignMatrix)
            : this(dependentVariables, (ITallMatrix)designMatrix, null)
        {
            // Precomputed X'X and X'y values are stored, so SolveOrdinaryLeastSquares and
            // DrawSubsample reuse them instead of recomputing.
            DesignMatrixSelfprojections = ArrayEx.Repeat(selfProjectedDesignMatrix, EquationCount);
            DependentsProjectedUntoDesignMatrix = dependentsProjectedUntoDesignMatrix;
        }

        /// <summary>
        /// Leaves every field unset for derived types to fill in.
        /// </summary>
        protected EstimatedGeneralizedLeastSquaresEstimator() { }

        /// <summary>
        /// Builds the problem from already known coefficients, so statistics can be computed
        /// without calling Solve.
        /// </summary>
        public EstimatedGeneralizedLeastSquaresEstimator(IList<Vector> dependentVariables, IList<LaggedMatrix> designMatrices, IReadOnlyList<Vector> solutions)
            : this(dependentVariables, designMatrices)
        {
            // Zip pairs designs with solutions only up to the shorter list; each pair must agree
            // on coefficient count.
            foreach (var pair in designMatrices.Zip(solutions, Tuple.Create))
            {
                if (pair.Item1.ColumnCount != pair.Item2.Count)
                {
                    throw new ArgumentException($"Solution length ({pair.Item2.Count}) does not match regressor column count ({pair.Item1.ColumnCount})", nameof(solutions));
                }
            }
            CoefficientsList = solutions;
        }

        #endregion

        #region Properties

        /// <summary>
        /// List of equations.
        /// </summary>
        public IList<Vector> DependentVariables { get; internal set; }
        /// <summary>
        /// Design matrices.
        /// </summary>
        public IList<ITallMatrix> DesignMatrices { get; internal set; }
        /// <summary>
        /// Number of regression equations
        /// </summary>
        public int EquationCount { get; protected set; }
        /// <summary>
        /// Covariance matrix of estimators.
        /// </summary>
        public SymmetricMatrix EstimatorCovarianceMatrix {get; protected set;}
        /// <summary>
        /// Param-wise list of estimated regression coefficients as a vector for each regression
        /// </summary>
        public IReadOnlyList<Vector> CoefficientsList { get; internal set; }

        /// <summary>
        /// Matrix that contains all residuals of all regressions. Each column is one regression. Noted as U.
        /// </summary>
        public Matrix ResidualMatrix { get; internal set; }

        /// <summary>
        /// Final error after GLS is performed
        /// </summary>
        public IEnumerable<Vector> Projections { get; internal set; }

        /// <summary>
        /// Starts as identity in the list constructors, then is replaced by Iterate on each step
        /// and by ComputeStatistics.
        /// </summary>
        public SymmetricMatrix ResidualCovarianceMatrix { get; internal set; }
        public SymmetricMatrix ResidualCorrelationMatrix { get; internal set; }

        /// <summary>
        /// Taken from the first dependent vector; the constructors with shape checks require all
        /// dependents to share this length.
        /// </summary>
        public int SampleSize
        {
            get { return DependentVariables[0].Count; }
        }

        #endregion

        #endregion

        #region Bootstrap implementation

        /// <summary>
        /// selection lists row indices and may repeat them, as bootstrap draws do; rows are taken
        /// from every dependent vector and design.
        /// </summary>
        public IBootstrapFunctionality DrawSubsample(int[] selection)
        {
            IList<Vector> yNew = DependentVariables.Select(vector => vector.GetSelection(selection)).ToList();
            SymmetricMatrix[] subDesignMatrixSelfProjections = new SymmetricMatrix[EquationCount];
            // A shared design is projected once and that one matrix is reused for every equation.
            if (IsOrdinaryLeastSquares)
            {
                var tempSelfSub = DesignMatrices.First().ToDense().GetHorizontalSubMatrix(selection).Selfproject();
                for (int i = 0; i < EquationCount; i++)
                {
                    subDesignMatrixSelfProjections[i] = tempSelfSub;
                }

            }
            else
            {
                for (int i = 0; i < EquationCount; i++)
                {
                    var temp = DesignMatrices[i].ToDense().GetHorizontalSubMatrix(selection).Selfproject();
                    subDesignMatrixSelfProjections[i] = temp;
                }
            }
            SymmetricMatrix[] complementDesignMatrixSelfProjections = new SymmetricMatrix[EquationCount];
            for (int i = 0; i < EquationCount; i++)
            {
                // Subtraction needs DesignMatrixSelfprojections to be set, either by the
                // preprocessing constructor or by an earlier solve or statistics call.
                complementDesignMatrixSelfProjections[i] = DesignMatrixSelfprojections[i] - subDesignMatrixSelfProjections[i];
            }

            // The subproblem gets the subsample self-projections up front so its own solve or
            // standard errors skip recomputing them.
            var subProblem = new EstimatedGeneralizedLeastSquaresEstimator(yNew,
                DesignMatrices.Select(x => x.ToDense().GetHorizontalSubMatrix(selection)).ToList())
            {
                DesignMatrixSelfprojections = subDesignMatrixSelfProjections
            };
            return subProblem;
        }
        #endregion

        #region Regression Implementation

        /// <summary>
        /// Degrees of freedom, sample size minus complexity of inputs.
        /// </summary>
        public int DegreesOfFreedom { get; protected set; }

        /// <summary>
        /// Flags for easier testing of computational path.
        /// </summary>
        /// <remarks>
        /// It can be easier to think of the problem when it's execution path is partitioned into cases.
        /// </remarks>
        public bool IsOrdinaryLeastSquares { get; protected set; }

        /// <summary>
        /// Reports true without iterating for an unrestricted shared design; otherwise it reflects
        /// the flag Iterate sets.
        /// </summary>
        public bool HasConverged
        {
            // Unrestricted shared-design problems count as converged without iterating.
            get { return (IsOrdinaryLeastSquares && !m_restrictions.Any()) || m_hasConverged; }
            // Setting false has no effect on the unrestricted shared-design case, which the getter
            // reports as converged regardless.
            protected set { m_hasConverged = value; }
        }
        /// <summary>
        /// Iterate throws once this many steps have run without the solution settling.
        /// </summary>
        const int MaxIterations = 80;
        /// <summary>
        /// Counts Iterate calls on this instance and is never reset, so repeated Solve calls share
        /// the same budget.
        /// </summary>
        private int m_iterations = 0;

        /// <summary>
        /// List of estimated regression coefficients as a two-dim vector.
        /// </summary>
        public Vector[] Estimation { get; internal set; }

        /// <summary>
        /// One vector per equation, filled by ComputeStandardErrors; TvaluesList is derived from it
        /// element by element.
        /// </summary>
        public Vector[] StandardErrorsList { get; private set; }
        public Vector[] TvaluesList { get; private set; }

        /// <summary>
        /// Dependents arranged with one column per equation, multiplied by the weight matrix in
        /// Iterate.
        /// </summary>
        private Matrix m_ycol;
        /// <summary>
        /// All dependents joined equation by equation, matching the stacked fit from the
        /// block-diagonal design.
        /// </summary>
        private Vector m_y;

        /// <summary>
        /// Some pre-processing artifacts present when solving the ordinary least squares should anybody
        /// need to work with them.
        /// </summary>
        internal SymmetricMatrix[] DesignMatrixSelfprojections;
        /// <summary>
        /// Restrictions added through AddRestriction; any entry makes Solve iterate even for a
        /// shared design.
        /// </summary>
        private readonly IList<GeneralizedLeastSquaresRegressionRestriction> m_restrictions;
        /// <summary>
        /// Each row holds the multipliers of one restriction over the stacked coefficient vector;
        /// it is rebuilt by ComputeRestrictions at each Solve.
        /// </summary>
        private Matrix m_restrictionMatrix;
        private Vector m_restrictionVector;
        /// <summary>
        /// Per-equation X_i'y_i vectors, the right-hand sides of the ordinary least squares normal
        /// equations.
        /// </summary>
        internal Vector[] DependentsProjectedUntoDesignMatrix;
        /// <summary>
        /// Solves the ordinary least squares version of the problem.
        /// </summary>
        public void SolveOrdinaryLeastSquares()
        {
            if (DesignMatrixSelfprojections == null)
            {
                // Only the first design is projected and repeated, so this path relies on a shared
                // design.
                DesignMatrixSelfprojections = ArrayEx.Repeat(
                    DesignMatrices[0].Selfproject(), EquationCount);
            }
            if (DependentsProjectedUntoDesignMatrix == null)
            {
                DependentsProjectedUntoDesignMatrix = DesignMatrices.Zip(
                    DependentVariables,
                    (designMatrix, dependentVariable) => designMatrix.LeftMultiply(dependentVariable)).ToArray();
            }
            var estimations = new List<Vector>();
            for (int i = 0; i < EquationCount; i++)
            {
                var tempSelfprojectionSym = DesignMatrixSelfprojections[i];
                var tempDependentPrj = DependentsProjectedUntoDesignMatrix[i];

                // Solves X'X b = X'y for this equation's coefficients.
                var tempSolVec = tempSelfprojectionSym.Solve(tempDependentPrj);

                estimations.Add(tempSolVec);
            }
            CoefficientsList = estimations;
        }

        public void Solve(CancellationToken cancellationToken)
        {
            // With a shared design and no restrictions, generalized least squares gives the same
            // coefficients as separate least squares fits, so no weighting is done.
            if (IsOrdinaryLeastSquares && !m_restrictions.Any())
            {
                SolveOrdinaryLeastSquares();
                return;
            }

            // Last solution placeholder - used to check convergence criterion
            if (m_lastSolution == null)
            {
                // A zero start means the first step is compared against zeros and so normally does
                // not count as converged.
                m_lastSolution = new Vector(DesignMatrices.Sum(x => x.ColumnCount), 0d);
            }

            // A shared design iterates only once restricted, so its stacked fields are built here:
            // every cross-product block is X'X, and the first step starts from identity.
            if (m_c == null)
            {
                // The all-ones EquationCount-square matrix is given as its
                // EquationCount*(EquationCount+1)/2 packed entries, e.g. 3 ones for 2 equations;
                // its Kronecker product with X'X sets every block to X'X.
                m_c = new SymmetricMatrix(Enumerable.Repeat(1d, EquationCount * (EquationCount + 1) / 2).ToArray(), EquationCount).Kron(DesignMatrices[0].Selfproject());
                m_y = new Vector(DependentVariables);
                m_ycol = m_y.StackToColumnMatrix(EquationCount, true);
                ResidualCovarianceMatrix = SymmetricMatrix.CreateIdentity(EquationCount);
            }

            if (m_restrictions.Any())
            {
                // Restrictions are rebuilt on each Solve so that additions or removals since the
                // last call take effect.
                ComputeRestrictions();
            }

            // Cancellation is checked only after a step finishes.
            while (!HasConverged)
            {
                Iterate();
                cancellationToken.ThrowIfCancellationRequested();
            }

            // The stacked solution is cut back into one vector per equation using each design's
            // column count, e.g. 5 entries split as 3 and 2.
            CoefficientsList = m_lastSolution.Split(DesignMatrices.Select(x => x.ColumnCount)).ToList();
        }

        public void Fit()
        {
            // Runs the solve without any way to cancel it.
            Solve(CancellationToken.None);
        }

        internal void Iterate()
        {
            // Guards the same shortcut Solve takes, so direct callers cannot iterate an
            // unrestricted shared design.
            if (IsOrdinaryLeastSquares && !m_restrictions.Any())
            {
                throw new ArgumentException("FGLS iterations on ordinary least squares system is not allowed. It is redundant since it converges in the first estimation.");
            }

            if (m_iterations >= MaxIterations)
            {
                throw new DoesNotConvergeException($"The solution does not converge after {MaxIterations} iterations");
            }

            // Block-diagonal stack of the designs, so multiplying it by the stacked coefficients
            // yields every equation's fit in one vector.
            var mX = new MatrixBlockDiagonal(DesignMatrices);

            // The first step uses identity weights, and later steps use the inverse of the
            // residual covariance from the previous step.
            var tempomega = m_omega ?? ResidualCovarianceMatrix.GetInverse();
            // Starts as zeros with the same size as m_c, and the block loop below fills in every
            // block.
            var C = new SymmetricMatrix(m_c.ColumnCount);

            int rowIndex = 0;
            for (int i = 0; i < DesignMatrices.Count; i++)
            {
                int n1;
                {
                    n1 = DesignMatrices[i].ColumnCount;
                    for (int j = rowIndex; j < n1; j++)
                    {
                        for (int k = j; k < n1; k++)
                        {
                            C[j, k] *= tempomega[i, i];
                        }
                    }
                }
                // Block (i, j) of C becomes w_ij X_i'X_j, where w is the weight matrix; for 2
                // equations with w = [[2, 1], [1, 3]], the off-diagonal blocks are X_0'X_1 and
                // X_1'X_0 and the diagonal blocks are 2 X_0'X_0 and 3 X_1'X_1.
                int colIndex = 0;
                for (int j = 0; j < DesignMatrices.Count; j++)
                {
                    var C1 = m_c.GetSubMatrix(rowIndex, colIndex, rowIndex + DesignMatrices[i].ColumnCount, colIndex + DesignMatrices[j].ColumnCount);
                    C1.Multiply(tempomega[i, j]);
                    C.SetSubMatrix(rowIndex, colIndex, rowIndex + DesignMatrices[i].ColumnCount, colIndex + DesignMatrices[j].ColumnCount, C1);
                    colIndex += DesignMatrices[j].ColumnCount;
                }
                rowIndex += DesignMatrices[i].ColumnCount;
            }


            // Column i of Y times the weights equals the sum over j of y_j w_ji; Vec stacks those
            // columns into one vector.
            var YedCol = (m_ycol * tempomega).Vec;
            // Applying each design's transpose gives the weighted right-hand side, whose block i
            // is the sum over j of w_ij X_i'y_j.
            var Q = mX.LeftMultiply(YedCol);

            // Solves the weighted normal equations C b = Q for the stacked coefficients.
            var newSolution = C.Solve(Q);
            // Restrictions R b = r move the solution onto them along C⁻¹R' (restricted least
            // squares), so the residuals and the convergence test below are the restricted ones.
            if (m_restrictions.Any())
            {
                var inverseTimesRestrictions = C.GetInverse() * m_restrictionMatrix.Transpose();
                newSolution += inverseTimesRestrictions * (m_restrictionMatrix * inverseTimesRestrictions).Solve(m_restrictionVector - m_restrictionMatrix * newSolution);
            }

            var transformedFit = mX.RightMultiply(newSolution);

            // Stacked residuals y - Xb, which are then reshaped into one column per equation.
            var U1 = m_y - transformedFit;

            ResidualMatrix = U1.StackToColumnMatrix(EquationCount, true);

            // Updated covariance, U'U divided by the degrees of freedom, which sets the weights
            // for the next step.
            ResidualCovarianceMatrix = ResidualMatrix.Selfproject() / DegreesOfFreedom;

            // On convergence the estimator covariance is set to C⁻¹ from the final weights; before
            // that it keeps its previous value.
            if (newSolution.IsApproximatelyEqualTo(m_lastSolution))
            {
                HasConverged = true;
                EstimatorCovarianceMatrix = C.GetInverse();
            }
            // A copy is stored, so later changes to newSolution do not affect the comparison in
            // the next step.
            m_lastSolution = new Vector(newSolution);
            m_iterations++;
        }

        /// <summary>
        /// Builds the restriction matrix and vector from the added restrictions.
        /// </summary>
        private void ComputeRestrictions()
        {
            m_restrictionMatrix = new Matrix(m_restrictions.Count, DesignMatrices.Sum(x => x.ColumnCount));
            m_restrictionVector = new Vector(m_restrictions.Count);
            // Offsets of each equation's block in the stacked vector: column counts [3, 2, 4] give
            // offsets [0, 3, 5].
            int[] restrictionAxis = DesignMatrices.Select(x => x.ColumnCount).ToArray();
            int[] restrictionIndices = new int[restrictionAxis.Length];
            restrictionIndices[0] = 0;
            for (int i = 0; i < restrictionIndices.Length - 1; i++)
            {
                restrictionIndices[i + 1] = restrictionIndices[i] + restrictionAxis[i];
            }
            int row = 0;
            foreach (var restriction in m_restrictions)
            {
                for (int i = 0; i < restriction.VariableCount; i++)
                {
                    int equation = restriction.Equations[i];
                    int variable = restriction.Variables[i];
                    double multiplier = restriction.Multipliers[i];

                    // A term on equation 1, variable 1 with multiplier 2 is written at column 3 +
                    // 1 = 4 when the offsets are [0, 3, 5]; a repeated pair in one restriction
                    // keeps the last multiplier.
                    m_restrictionMatrix[row, restrictionIndices[equation] + variable] = multiplier;
                }
                m_restrictionVector[row] = restriction.Result;
                row++;
            }
        }

        

        /// <summary>
        /// Needs ResidualMatrix, set either by Iterate or by ComputeResiduals, with equations in
        /// the same order as the self-projections.
        /// </summary>
        public void ComputeStandardErrors()
        {
            StandardErrorsList = new Vector[EquationCount];
            int i = 0;
            if (DesignMatrixSelfprojections == null)
            {
                DesignMatrixSelfprojections = DesignMatrices.Select(x => x.Selfproject()).ToArray();
            }
            foreach (var symmetricMatrix in DesignMatrixSelfprojections)
            {
                var inverse = symmetricMatrix.GetInverse();
                var residuals = ResidualMatrix.GetColumn(i);
                // Squared error of coefficient k in equation i is u_i'u_i / DegreesOfFreedom times
                // the k-th diagonal entry of (X_i'X_i)⁻¹, before the square root below.
                var errors = residuals.DotProduct(residuals) / DegreesOfFreedom * inverse.Diagonal;
                errors.Transform(Math.Sqrt);
                StandardErrorsList[i] = errors;
                i++;
            }
        }

        /// <summary>
        /// Requires CoefficientsList and StandardErrorsList, and divides them entry by entry.
        /// </summary>
        public void ComputeTvalues()
        {
            TvaluesList = CoefficientsList.Zip(StandardErrorsList, (coefficients, standardErrors) => coefficients / standardErrors).ToArray();
        }

        public Vector[] PvaluesList { get; private set; }

        /// <summary>
        /// The right tail of F(1, df) at t² gives the two-sided p-value of a t statistic with df
        /// degrees of freedom.
        /// </summary>
        public void ComputePvalues()
        {
            PvaluesList = TvaluesList.Zip(
                DesignMatrices,
                (tVector, matrix) => new Vector(tVector.Select(t => Distributions.FDistributionRight(1, DegreesOfFreedom, t*t)))).ToArray();
        }
        /// <summary>
        /// The order matters, because each step reads what the previous one set: fits, then
        /// residuals, covariance, standard errors, t values and p values.
        /// </summary>
        public void ComputeStatistics()
        {
            ComputeEstimate();
            ComputeResiduals();
            ResidualCovarianceMatrix = ResidualMatrix.Selfproject() / DegreesOfFreedom;
            ComputeStandardErrors();
            ComputeTvalues();
            ComputePvalues();
            // Block (i, j) is σ_ij (X_i'X_i/n)⁻¹ (X_i'X_j/n) (X_j'X_j/n)⁻¹, each equation with its own
            // design; a shared design gives ResidualCovarianceMatrix ⊗ (X'X/n)⁻¹. It replaces any
            // value set by Iterate.
            var inverses = DesignMatrices.Select(x => (x.Selfproject() / SampleSize).GetInverse()).ToArray();
            EstimatorCovarianceMatrix = new SymmetricMatrix(DesignMatrices.Sum(x => x.ColumnCount));
            int rowIndex = 0;
            for (int i = 0; i < EquationCount; i++)
            {
                int colIndex = 0;
                for (int j = 0; j < EquationCount; j++)
                {
                    EstimatorCovarianceMatrix.SetSubMatrix(rowIndex, colIndex, inverses[i] * (DesignMatrices[i].Transpose() * DesignMatrices[j].ToDense() / SampleSize) * inverses[j] * ResidualCovarianceMatrix[i, j]);
                    colIndex += DesignMatrices[j].ColumnCount;
                }
                rowIndex += DesignMatrices[i].ColumnCount;
            }
        }

        /// <summary>
        /// Fitted values X_i b_i for each equation, which need CoefficientsList to be set.
        /// </summary>
        public void ComputeEstimate()
        {
            Estimation = DesignMatrices.Zip(CoefficientsList, (matrix, solutionVector) => matrix.RightMultiply(solutionVector)).ToArray();
        }

        public void ComputeResiduals()
        {
            // Residuals are y_i minus the fitted values, with one column per equation.
            ResidualMatrix = new Matrix(Estimation.Zip(DependentVariables, (x, y) => y - x).ToList(), true);
        }
        #endregion
        #region Restrictions

        /// <summary>
        /// Equation indexes must lie in [0, EquationCount), but variable indexes are not checked
        /// here. A restriction that is already present, by the restriction type's equality, is not
        /// added again.
        /// </summary>
        public void AddRestriction(GeneralizedLeastSquaresRegressionRestriction restriction)
        {
            if (restriction.Equations.Any(x => x < 0 || x >= EquationCount))
            {
                throw new ArgumentOutOfRangeException("restriction", "Equation indexes in restriction must be between 0 and " + EquationCount);
            }
            if (!m_restrictions.Contains(restriction))
            {
                m_restrictions.Add(restriction);
            }
        }


        /// <summary>
        /// Removing a restriction that is not in the list does nothing; the change takes effect at
        /// the next Solve.
        /// </summary>
        public void RemoveRestriction(GeneralizedLeastSquaresRegressionRestriction restriction)
        {
            if (m_restrictions.Contains(restriction))
            {
                m_restrictions.Remove(restriction);
            }
        }
        #endregion

        /// <summary>
        /// Stacked coefficients from the latest Iterate step, used by the convergence test and
        /// split into CoefficientsList by Solve.
        /// </summary>
        private Vector m_lastSolution;
        private bool m_hasConverged;
    }
}
