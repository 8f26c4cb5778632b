/*
 * Fits least squares on a LaggedMatrix and writes each coefficient, standard error, t-value and
 * p-value back onto that matrix's columns. The base estimator gets a dense copy from ToDense, and
 * the DesignMatrix setter updates both views. These members hide the base ones rather than
 * override them, so the write-back happens only when they are called through this type.
 */
using ZallaRen.Numerical;
using static ZallaRen.Numerical.Distributions;
using System.Linq;

namespace ZallaRen.Analytics.Econometrics.Estimators
{
    public class AutoregressiveEstimator:SingleEquationOrdinaryLeastSquaresEstimator
    {
        /// <summary>
        /// Assigned by the constructor and the DesignMatrix setter, and read by the methods below.
        /// </summary>
        private LaggedMatrix m_designMatrix;


        public AutoregressiveEstimator() : base()
        {
        }

        public AutoregressiveEstimator(Vector vector, LaggedMatrix laggedMatrix) : base(vector, laggedMatrix.ToDense()){
            m_designMatrix = laggedMatrix;
        }


        /// <summary>
        /// Allows the design matrix to be set internally.
        /// </summary>
        public new LaggedMatrix DesignMatrix
        {
            get
            {
                return m_designMatrix;
            }
            internal set
            {
                base.DesignMatrix = value;
                m_designMatrix = value;
            }
        }




        public new void Fit()
        {
            base.Fit();
            // Index i of Coefficients is written to column i, so this relies on the dense copy
            // keeping the LaggedMatrix column order.
            for (int i = 0; i < m_designMatrix.ColumnCount; i++)
            {
                m_designMatrix.ColumnData[i].Coefficient = Coefficients[i];
            }
        }


        public new void ComputeStandardErrors()
        {
            base.ComputeStandardErrors();
            for (int i = 0; i < m_designMatrix.ColumnData.Length; i++)
            {
                m_designMatrix.ColumnData[i].StandardDeviation = StandardErrors[i];
            }
        }


        public new void ComputeTValues()
        {
            base.ComputeTValues();
            for (int i = 0; i < m_designMatrix.ColumnData.Length; i++)
            {
                m_designMatrix.ColumnData[i].TValue = TValues[i];
            }
        }

        public new void ComputePValues()
        {
            // Squares each t-value and takes the right tail of an F(1, DegreesOfFreedom)
            // distribution, which equals the two-sided t-test p-value; t = 2 gives F = 4. It reads
            // TValues, so ComputeTValues must run first, and the base method is not called.
            PValues = new Vector(TValues.Select(t => Distributions.FDistributionRight(1, DegreesOfFreedom, t * t)));
            DesignMatrix.SetPvalues(PValues);
        }
    }
}
