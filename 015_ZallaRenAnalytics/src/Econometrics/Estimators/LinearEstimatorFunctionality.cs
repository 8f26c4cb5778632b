/*
 * Adds a design matrix and coefficients to the estimator base for linear models of the form y =
 * Xb. The constructors check that y and X have the same number of rows, store X in dense form and
 * set degrees of freedom to rows minus columns. The list-of-vectors form can put a column of ones
 * first for an intercept. ComputeEstimate multiplies X, or only its rows before any held-out ones,
 * by Coefficients, which a subclass must fill first.
 */
namespace ZallaRen.Analytics.Econometrics.Estimators
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Numerical;
    using Numerical.Matrices;
    using static Numerical.Vectors.ParallelVectorFunctions;

    public abstract partial class LinearEstimatorFunctionality : EstimatorFunctionality
    {
        protected LinearEstimatorFunctionality()
        {
        }

        /// <summary>
        /// Takes DegreesOfFreedom from the copied design but not SampleSize or OutOfSampleOffset.
        /// The copy's offset stays null, so ComputeEstimate on it uses every row.
        /// </summary>
        protected LinearEstimatorFunctionality(LinearEstimatorFunctionality estimator)
        {
            DependentVariable = estimator.DependentVariable;
            DesignMatrix = estimator.DesignMatrix;
            Coefficients = estimator.Coefficients;
            DegreesOfFreedom = DesignMatrix.RowCount - DesignMatrix.ColumnCount;
        }

        protected LinearEstimatorFunctionality(Vector dependentVariable, IMatrix designMatrix, int? outOfSampleOffset = null)
        {
            OutOfSampleOffset = outOfSampleOffset;
            if (dependentVariable.Count != designMatrix.RowCount)
            {
                throw new ArgumentException("dependent variable must have same length as matrix rows", nameof(dependentVariable));
            }

            DependentVariable = dependentVariable;
            DesignMatrix = designMatrix.ToDense();
            SampleSize = designMatrix.RowCount;
            // For example, 100 rows and 4 columns give 96 degrees of freedom.
            DegreesOfFreedom = SampleSize - designMatrix.ColumnCount;
        }

        /// <summary>
        /// The design matrix of the independent variables as columns, after a column of ones when
        /// there is an intercept.
        /// </summary>
        protected LinearEstimatorFunctionality(Vector dependentVariable, IList<Vector> independentVariables, bool intercept, int? outOfSampleOffset = null)
            : this(dependentVariable, new Matrix(intercept ? independentVariables.Prepend(new Vector(dependentVariable.Count, 1.0)) : independentVariables), outOfSampleOffset)
        {
            Constant = intercept;
        }

        #region Properties

        public bool Constant { get; protected set; }

        public ITallMatrix DesignMatrix { get; protected set; }

        public Vector Coefficients { get; protected set; }

        public void ComputeEstimate()
        {
            // A null offset is not equal to 0, so it takes the sub-matrix branch, where
            // GetValueOrDefault gives 0 and every row is kept. With offset 5 on 100 rows, only the
            // first 95 rows are multiplied.
            Estimate = (OutOfSampleOffset == 0
                            ? DesignMatrix
                            : DesignMatrix.GetSubMatrix(0, 0, DesignMatrix.RowCount - (OutOfSampleOffset.GetValueOrDefault()), DesignMatrix.ColumnCount)).RightMultiply(Coefficients);
        }

        public void ComputeEstimate(ITallMatrix matrix)
        {
            // A null matrix falls back to the stored design; unlike the parameterless overload, no
            // rows are held out.
            Estimate = (matrix ?? DesignMatrix).RightMultiply(Coefficients);
        }

        #endregion Properties

        public int? OutOfSampleOffset { get; protected set; }
    }
}
