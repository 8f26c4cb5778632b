/*
 * Specialises the multi-equation GLS estimator for vector autoregressions, where each equation has
 * a lagged design matrix that also stores per-column results. The constructors give each equation
 * a LaggedMatrix. Each result step (coefficients, standard errors, t values, p values) runs the
 * base calculation, then writes every equation's vector into the matching design's column
 * metadata. Restrictions stated by equation, variable and lag are turned into column positions in
 * that equation's design and kept in a map, so they can be removed later.
 */
namespace ZallaRen.Analytics.Econometrics.Estimators
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using ZallaRen.Common.Extensions;
    using ZallaRen.Numerical;
    using ZallaRen.Numerical.Matrices;

    public class VectorAutoregressionEstimator : EstimatedGeneralizedLeastSquaresEstimator, IBootstrapFunctionality
    {
        /// <summary>
        /// Maps each VAR restriction to its translated GLS form, so RemoveRestriction can hand the
        /// base the same object it was given. Adding the same restriction twice throws from
        /// Dictionary.Add.
        /// </summary>
        private readonly Dictionary<VectorAutoregressionRestriction, GeneralizedLeastSquaresRegressionRestriction> m_restrictionConverter = new Dictionary<VectorAutoregressionRestriction, GeneralizedLeastSquaresRegressionRestriction>();

        public VectorAutoregressionEstimator(IList<Vector> dependentVariables, LaggedMatrix designMatrix)
            : base(dependentVariables, designMatrix)
        {
            DependentVariables = dependentVariables.ToArray();
            MaxLag = designMatrix.MaxLag;
            EquationCount = dependentVariables.Count;

            DesignMatrices = new LaggedMatrix[EquationCount];
            for (int i = 0; i < EquationCount; i++)
            {
                // Each equation gets a new LaggedMatrix built from the shared design, so
                // per-equation results are written to separate objects.
                DesignMatrices[i] = new LaggedMatrix(designMatrix);
            }

            // All designs here have the same width, so the maximum is simply that column count;
            // for example, 7 columns and a sample of 100 give 93.
            DegreesOfFreedomCompensation = DesignMatrices.Select(x => x.ColumnCount).Max();
            DegreesOfFreedom = SampleSize - DegreesOfFreedomCompensation;
            // Identical regressors in every equation make this an OLS system, which the
            // OrdinaryLeastSquares conversion constructor checks for.
            IsOrdinaryLeastSquares = true;
        }

        public VectorAutoregressionEstimator(IList<Vector> dependentVariables, LaggedMatrix designMatrix, SymmetricMatrix matrix, Vector[] vectors)
            : base(dependentVariables, designMatrix, matrix, vectors)
        {
            // As above, each equation gets its own copy of the design to carry its results.
            MaxLag = designMatrix.MaxLag;
            DesignMatrices = Enumerable.Range(0, EquationCount).Select(_ => new LaggedMatrix(designMatrix)).ToArray();
        }

        public VectorAutoregressionEstimator(IList<Vector> dependentVariables, IList<LaggedMatrix> designMatrices)
            : base(dependentVariables, designMatrices)
        {
            DesignMatrices = designMatrices;
            MaxLag = designMatrices.Max(matrix => matrix.MaxLag);
            // With differing designs the widest one sets the degrees of freedom; for example,
            // widths 5, 7 and 6 over 100 rows give 93.
            DegreesOfFreedom = SampleSize - designMatrices.Select(x => x.ColumnCount).Max();
        }

        public VectorAutoregressionEstimator(IList<Vector> dependentVariables, IList<LaggedMatrix> designMatrices, IReadOnlyList<Vector> solutions)
            : base(dependentVariables, designMatrices)
        {
            DesignMatrices = designMatrices;
            CoefficientsList = solutions;
            MaxLag = designMatrices.Max(matrix => matrix.MaxLag);

            // Zip stops at the shorter list, so surplus solutions or designs are ignored.
            foreach (var (listOfVariables, solution) in designMatrices.Zip(solutions, Tuple.Create))
            {
                listOfVariables.SetCoefficients(solution);
            }
        }

        public int DegreesOfFreedomCompensation { get; internal set; }

        /// <summary>
        /// Hides the base property so that assigning coefficients also writes each value into its
        /// column's metadata, pairing equations with designs in order. An assignment made through a
        /// base-typed reference skips this step.
        /// </summary>
        public new IReadOnlyList<Vector> CoefficientsList
        {
            get => base.CoefficientsList;
            set
            {
                base.CoefficientsList = value;
                foreach (var (vector, matrix) in value.Zip(DesignMatrices, Tuple.Create))
                {
                    foreach (var (coefficient, metadata) in vector.Zip(matrix.ColumnData, Tuple.Create))
                    {
                        metadata.Coefficient = coefficient;
                    }
                }
            }
        }

        public int MaxLag { get; }

        public IList<LaggedMatrix> DesignMatrices { get; }

        public void ComputeStatistics()
        {
            ComputeEstimate();
            ComputeResiduals();
            // The residual covariance is rebuilt from the residual matrix before standard errors,
            // then t values from them, then p values.
            ResidualCovarianceMatrix = ResidualMatrix.Selfproject() / DegreesOfFreedom;
            ComputeStandardErrors();
            ComputeTvalues();
            ComputePvalues();
        }

        /// <summary>
        /// Each of these hiding methods runs the base calculation, then pushes every equation's
        /// vector into its design's metadata.
        /// </summary>
        public new void ComputeStandardErrors()
        {
            base.ComputeStandardErrors();

            foreach (var (listOfVariables, values) in DesignMatrices.Zip(StandardErrorsList, Tuple.Create))
            {
                listOfVariables.SetStandardDeviations(values);
            }
        }

        public new void ComputeTvalues()
        {
            base.ComputeTvalues();

            foreach (var (listOfVariables, vector) in DesignMatrices.Zip(TvaluesList, Tuple.Create))
            {
                listOfVariables.SetTvalues(vector);
            }
        }

        public new void ComputePvalues()
        {
            base.ComputePvalues();

            foreach (var (listOfVariables, vector) in DesignMatrices.Zip(PvaluesList, Tuple.Create))
            {
                listOfVariables.SetPvalues(vector);
            }
        }

        public IBootstrapFunctionality DrawSubsample(int[] selection)
        {
            return null;
        }

        public void AddRestriction(VectorAutoregressionRestriction restriction)
        {
            var generalizedRestriction = GeneralizeRestriction(restriction);
            m_restrictionConverter.Add(restriction, generalizedRestriction);
            base.AddRestriction(generalizedRestriction);
        }

        public void RemoveRestriction(VectorAutoregressionRestriction restriction)
        {
            // Looks up the translated form so the base removes the same object it was given; a
            // restriction that was never added throws KeyNotFoundException.
            base.RemoveRestriction(m_restrictionConverter[restriction]);
        }

        /// <summary>
        /// Hides base Solve so the coefficients reach the design metadata; a call through a
        /// base-typed reference skips this.
        /// </summary>
        public new void Solve(CancellationToken cancellationToken)
        {
            base.Solve(cancellationToken);

            foreach (var (vector, matrix) in CoefficientsList.Zip(DesignMatrices, Tuple.Create))
            {
                matrix.SetCoefficients(vector);
            }
        }

        public void Fit()
        {
            Solve(CancellationToken.None);
        }

        private GeneralizedLeastSquaresRegressionRestriction GeneralizeRestriction(VectorAutoregressionRestriction restriction)
        {
            var newRestriction = new List<int>();

            for (var i = 0; i < restriction.Equations.Count; i++)
            {
                var equationIndex = restriction.Equations[i];
                var variableIndex = restriction.VariableIndexes[i];
                var lagIndex = restriction.LagIndexes[i];
                // The i-th entries of the restriction name an equation, a variable and a lag. They
                // become the position of the matching column in that equation's design, while the
                // equations, multipliers and result pass through unchanged.
                var newIndex = DesignMatrices[equationIndex].ColumnData.IndexOf(meta => meta.VariableIndex == variableIndex && meta.Lag == lagIndex);
                newRestriction.Add(newIndex);
            }

            return new GeneralizedLeastSquaresRegressionRestriction(restriction.Equations, newRestriction, restriction.Multipliers, restriction.Result);
        }

        public VectorAutoregressionEstimator GetSubset(int[] removedVariableIndexes, bool fullChange = false)
        {
            if (fullChange)
            {
                // Each design drops the listed columns; without fullChange the same design objects
                // are reused and removedVariableIndexes is ignored.
                return new VectorAutoregressionEstimator(DependentVariables, DesignMatrices.Select(x => x.GetVerticalSubMatrix(removedVariableIndexes)).ToArray());
            }

            return new VectorAutoregressionEstimator(DependentVariables, DesignMatrices);
        }
    }
}
