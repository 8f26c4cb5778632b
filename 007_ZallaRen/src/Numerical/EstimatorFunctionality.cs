using ZallaRen.Numerical.Matrices;
using System;

namespace ZallaRen.Numerical
{
    /// <summary>
    /// An abstract class encapsulating Methodologies common to all estimators.
    /// The derived class must implement the Fit() method.
    /// </summary>
    public abstract class EstimatorFunctionality
    {
        protected EstimatorFunctionality()
        {
        }


        /// <summary>
        /// DegreesOfFreedom is recomputed as rows minus columns, 50 by 3 giving 47; SampleSize and
        /// OutOfSampleOffset are not carried over.
        /// </summary>
        protected EstimatorFunctionality(EstimatorFunctionality estimator)
        {
            DependentVariable = estimator.DependentVariable;
            DesignMatrix = estimator.DesignMatrix;
            Coefficients = estimator.Coefficients;
            DegreesOfFreedom = DesignMatrix.RowCount - DesignMatrix.ColumnCount;
        }


        /// <summary>
        /// Creates an Estimator Object
        /// </summary>
        /// <param name="dependentVariable"></param>
        /// <param name="designMatrix"></param>
        /// <param name="outOfSampleOffset">The row magnitude of data to  be used to compute the Estimate.  Defaults to minimum value (0), which will use every row of <see cref="DesignMatrix"/></param>
        protected EstimatorFunctionality(Vector dependentVariable, IMatrix designMatrix, int? outOfSampleOffset = null)
        {
            OutOfSampleOffset = outOfSampleOffset;
            // One dependent value is required per design-matrix row.
            if (dependentVariable.Count != designMatrix.RowCount)
                throw new ArgumentException("dependent variable must have same length as matrix rows", nameof(dependentVariable));

            DependentVariable = dependentVariable;
            DesignMatrix = designMatrix.ToDense();
            SampleSize = designMatrix.RowCount;
            // 100 rows and 4 columns give 96.
            DegreesOfFreedom = SampleSize - designMatrix.ColumnCount;
        }

        public bool Constant { get; protected set; }
        public double DegreesOfFreedom { get; internal set; }
        public Vector DependentVariable { get; protected set; }
        public ITallMatrix DesignMatrix { get; protected set; }

        public Vector Residuals { get; protected set; }


        /// <summary>
        /// the estimate is computed using just the <see cref="ComputeEstimate"/> method
        /// and uses the <see cref="DesignMatrix"/> to compute the estimate of the underlying data.
        /// </summary>
        public Vector Estimate { get; protected set; }

        // ************************************
        // Fields and Properties
        // ************************************
        /// <summary>
        /// Keeps a record of the current estimation
        /// </summary>
        public Vector Coefficients { get; protected set; }

        public int SampleSize { get; internal set; }

        public void ComputeEstimate()
        {
            // Needs Coefficients set by Fit. Only an offset of exactly 0 uses the whole matrix;
            // null still goes through GetSubMatrix with all rows, and offset 10 on 100 rows
            // estimates only the first 90.
            Estimate = (OutOfSampleOffset == 0 ? DesignMatrix : DesignMatrix.GetSubMatrix(0, 0, DesignMatrix.RowCount - OutOfSampleOffset.GetValueOrDefault(), DesignMatrix.ColumnCount)).RightMultiply(Coefficients);
        }

        public void ComputeEstimate(ITallMatrix matrix)
        {
            // A null matrix falls back to DesignMatrix.
            Estimate = (matrix ?? DesignMatrix).RightMultiply(Coefficients);
        }


        public int? OutOfSampleOffset { get; protected set; }

        public void ComputeResiduals()
        {
            // Needs Estimate from ComputeEstimate first.
            Residuals = DependentVariable - Estimate;
        }
    }
}
