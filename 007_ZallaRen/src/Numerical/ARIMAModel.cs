/*
 * Wraps a fitted ARIMAEstimator and turns its coefficients into lag-polynomial roots on request.
 * The first P coefficients, led by -1, give Fi, and the next Q, led by 1, give Theta.
 * CalculateRoots must be called before Fi or Theta are read, and when P or Q is zero the matching
 * property is not set.
 */
using ZallaRen.Numerical.Estimators;
using ZallaRen.Numerical.Matrices;
using System.Numerics;

namespace ZallaRen.Numerical;

public class ARIMAModel
{
    private static readonly Vector MinusOneVector = new Vector( [ -1 ]);
    private static readonly Vector OneVector = new Vector([ 1 ]);

    public ARIMAModel(ARIMAEstimator estimator)
    {
        Estimator = estimator;
    }

    public ARIMAEstimator Estimator { get; }


    public void CalculateRoots()
    {
        if (Estimator.P > 0)
        {
            var autoregressive = MinusOneVector.Concat(Estimator.Coefficients.Take(Estimator.P));
            Fi = Mathematics.PolynomialRoots(autoregressive);
        }

        if (Estimator.Q > 0)
        {
            var movingAverage = OneVector.Concat(Estimator.Coefficients.Skip(Estimator.P).Take(Estimator.Q));
            Theta = Mathematics.PolynomialRoots(movingAverage);
        }
    }


    public ComplexVector Theta { get; private set; }
    public ComplexVector Fi { get; private set; }
}
