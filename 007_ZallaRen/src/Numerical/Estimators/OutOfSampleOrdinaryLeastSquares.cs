/*
 * Splits a sample at CuttingPoint. Rows before it form the estimation set; rows from it onward
 * form the evaluation set, held in DesignMatrix and Dependents. Solve caches cross-products for
 * both halves and builds coefficients from the estimation half through a Cholesky factor. It then
 * sets ResidualCovarianceMatrix, which, with diagnostics on, is evaluated on the out-of-sample
 * rows. DeleteRow copies the caches with one regressor index removed, so a reduced model can be
 * solved without the raw data.
 */
using System;
using System.Linq;
using ZallaRen.Common.Extensions;
using ZallaRen.Numerical.Matrices;
using ZallaRen.Analytics.Econometrics.Estimators;
// ReSharper disable ArrangeMethodOrOperatorBody
// ReSharper disable ConvertIfToOrExpression
// ReSharper disable ImplicitlyCapturedClosure
// ReSharper disable SpecifyACultureInStringConversionExplicitly

namespace ZallaRen.Numerical.Estimators
{
    public class OutOfSampleOrdinaryLeastSquares : OrdinaryLeastSquares
    {
        /// <summary>
        /// The estimation rows before the cutting point; these stay null in copies made by
        /// DeleteRow.
        /// </summary>
        private readonly Matrix m_estimationDesignMatrix;
        private readonly Matrix m_estimationDependent;

        /// <summary>
        /// Filled lazily by Solve and carried over by DeleteRow; null means not yet computed.
        /// </summary>
        private SymmetricMatrix m_futureDependentsSelfProjection;
        private Matrix m_futureDependentProjections;
        private UpperTriangularMatrix m_futureSelfProjectionCholeskyMatrix;

        public OutOfSampleOrdinaryLeastSquares(Matrix dependents, ITallMatrix independents, Int32 cuttingPoint)
        {
            DesignMatrix = independents.GetSubMatrix(cuttingPoint, 0, independents.RowCount, independents.ColumnCount);
            Dependents = dependents.GetSubMatrix(cuttingPoint, 0, dependents.RowCount, dependents.ColumnCount);

            m_estimationDesignMatrix = independents.GetSubMatrix(0, 0, cuttingPoint, independents.ColumnCount);
            m_estimationDependent = dependents.GetSubMatrix(0, 0, cuttingPoint, dependents.ColumnCount);

            CuttingPoint = cuttingPoint;
        }

        /// <summary>
        /// Used by DeleteRow, which fills every cache directly. Solve on such a copy works only
        /// because no cache is null, since the raw estimation matrices are absent.
        /// </summary>
        internal OutOfSampleOrdinaryLeastSquares()
        {
            // Add nothing
        }

        public Matrix OutOfSampleDependents { get; }
        public Int32 CuttingPoint { get; }

        /// <summary>
        /// Holds the out-of-sample rows, not the estimation rows.
        /// </summary>
        public Matrix DesignMatrix { get; }

        public void Solve(Boolean computeDiagnostics = false)
        {
            var estimationSet = m_estimationDesignMatrix;
            var forecastSet = DesignMatrix;
            var estimationDependents = m_estimationDependent;
            var forecastDependents = Dependents;

            //Initial in-sample statistics
            if (DependentsSelfProjection == null)
            {
                DependentsSelfProjection = estimationDependents.Selfproject();
            }

            if (DependentProjections == null)
            {
                DependentProjections = estimationSet.Transpose().Multiply(estimationDependents);
            }

            if (SelfProjectionCholeskyMatrix == null)
            {
                SymmetricMatrix estimationSelfProjection = estimationSet.Selfproject();
                SelfProjectionCholeskyMatrix = estimationSelfProjection.CholeskyDecompose();
            }

            //Then out-of-sample statistics
            if (m_futureDependentsSelfProjection == null)
            {
                m_futureDependentsSelfProjection = forecastDependents.Selfproject();
            }

            if (m_futureDependentProjections == null)
            {
                m_futureDependentProjections = forecastSet.Transpose().Multiply(forecastDependents);
            }

            if (m_futureSelfProjectionCholeskyMatrix == null)
            {
                SymmetricMatrix futureSelfProjectionMatrix = forecastSet.Selfproject();
                m_futureSelfProjectionCholeskyMatrix = futureSelfProjectionMatrix.CholeskyDecompose();
            }

            // beta starts as X'Y of the estimation set. After one triangular solve, its
            // self-projection is subtracted from Y'Y, and the result divided by DegreesOfFreedom
            // becomes the in-sample residual covariance.
            Matrix beta = new Matrix(DependentProjections);
            SelfProjectionCholeskyMatrix.SolveLeft(beta);
            ResidualCovarianceMatrix = (DependentsSelfProjection - beta.Selfproject()) / DegreesOfFreedom;

            // Without diagnostics, CoefficientsList is left as it was and the in-sample covariance
            // is kept.
            if (!computeDiagnostics)
            {
                return;
            }

            // The second triangular solve completes the coefficients, one column per dependent.
            SelfProjectionCholeskyMatrix.SolveRight(beta);
            CoefficientsList = beta.GetColumns().ToList();

            SymmetricMatrix forecastSelfProjection = m_futureDependentsSelfProjection;
            Matrix forecastVsEstimationOneSided = m_futureDependentProjections.Transpose().Multiply(beta);
            Matrix forecastVsEstimationTotal = beta.Transpose().Multiply(m_futureSelfProjectionCholeskyMatrix.Transpose()).Multiply(m_futureSelfProjectionCholeskyMatrix).Multiply(beta);

            // Matches the expansion of (Y - XB)'(Y - XB) on the out-of-sample rows, with the
            // Cholesky product rebuilding X'X. It is not divided by degrees of freedom.
            ResidualCovarianceMatrix = new SymmetricMatrix(forecastSelfProjection - forecastVsEstimationOneSided.AddTranspose() + forecastVsEstimationTotal);
        }

        /// <summary>
        /// Removes one regressor by deleting its row from X'Y and its column from both Cholesky
        /// factors; the dependent cross-products are kept. With SampleSize 100 and 5 regressors, n
        /// is 4 and T is 96.
        /// </summary>
        public OutOfSampleOrdinaryLeastSquares DeleteRow(Int32 index)
        {
            Int32 n = DependentProjections.RowCount - 1;
            Int32 T = SampleSize - n;
            return new OutOfSampleOrdinaryLeastSquares
            {
                SelfProjectionCholeskyMatrix = SelfProjectionCholeskyMatrix.DeleteColumn(index),
                DependentProjections = DependentProjections.DeleteRow(index),
                DependentsSelfProjection = DependentsSelfProjection,
                DegreesOfFreedom = T,
                Dependents = Dependents,
                DependentVariables = DependentVariables,
                m_futureSelfProjectionCholeskyMatrix = m_futureSelfProjectionCholeskyMatrix.DeleteColumn(index),
                m_futureDependentsSelfProjection = m_futureDependentsSelfProjection,
                m_futureDependentProjections = m_futureDependentProjections.DeleteRow(index)
            };
        }
    }
}
