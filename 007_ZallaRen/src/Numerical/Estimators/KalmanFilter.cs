/*
 * Stores a series as the dependent variable. For each time step, Solve builds a square matrix
 * sized to a five-element state vector, with ones on the superdiagonal and the state in column 0.
 * Nothing from it is written back to the estimator.
 */
using ZallaRen.Numerical.Matrices;
using ZallaRen.Analytics.Econometrics.Estimators;
// ReSharper disable ArrangeMethodOrOperatorBody

namespace ZallaRen.Numerical.Estimators
{
    public class KalmanFilter : LinearEstimatorFunctionality
    {
        public KalmanFilter(Vector vector)
        {
            DependentVariable = vector;
        }

        public KalmanFilter(LinearEstimatorFunctionality estimator) : base(estimator) { }

        public void Solve()
        {
            Vector betaOld = new Vector(5);

            // ReSharper disable once EntityNameCapturedOnly.Local
            Matrix castaMatrix;
            for (int i = 1; i != SampleSize; i++)
            {
                castaMatrix = new Matrix(betaOld.Count, betaOld.Count);
                // For a 5×5 matrix j runs 1..4, setting cells (0,1), (1,2), (2,3) and (3,4).
                for (int j = 1; j != castaMatrix.RowCount; j++)
                {
                    castaMatrix[j - 1, j] = 1;
                }

                castaMatrix.SetColumn(betaOld, 0);
            }
        }
    }
}
