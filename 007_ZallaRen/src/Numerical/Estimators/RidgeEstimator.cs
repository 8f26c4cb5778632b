namespace ZallaRen.Numerical.Estimators;

using System.Collections.Generic;
using ZallaRen.Numerical.Matrices;
using ZallaRen.Analytics.Econometrics.Estimators;

/// <summary>
/// Tikhonov regularized ordinary least squares estimation class. The term Ridge regression is apparently much more popular in applied econometrics or whenever dimension reduction is sought after in statistics.
/// </summary>
public class RidgeEstimator : SingleEquationOrdinaryLeastSquaresEstimator
{
    /// <summary>
    /// Simple constructor that always assumes an intercept in the regression equation.
    /// </summary>
    /// <param name="dependentVariable">The dependent variable.</param>
    /// <param name="independentVariables">The list of independents.</param>
    public RidgeEstimator(Vector dependentVariable, IList<Vector> independentVariables, double alpha)
        : this(dependentVariable, independentVariables, alpha, true)
    { }

    /// <summary>
    /// Ridge regression with choice of intercept.
    /// </summary>
    /// <param name="dependentVariable">The dependent variable.</param>
    /// <param name="independentVariables">The list of independents.</param>
    /// <param name="alpha">The regularization amount, i.e., the amount added to the diagonal of the spd design matric.</param>
    /// <param name="intercept">True, iff there is an intercept in the estimation equation.</param>
    public RidgeEstimator(Vector dependentVariable, IList<Vector> independentVariables, double alpha, bool intercept)
        : base(dependentVariable, independentVariables, intercept)
    {
        // Alpha is stored before the diagonal shift so the property always matches the amount that
        // was added.
        Alpha                            =   alpha;
        // Adding alpha to the diagonal of X'X is the Tikhonov step; with a positive alpha a
        // singular cross-product becomes solvable, and zero alpha gives plain OLS.
        SquaredDesignMatrix.Diagonal   +=   alpha;
    }

    /// <summary>
    /// The automatic conversion of an OLS estimator as a "shadow" constructor. A copy of the passed estimator is being made.
    /// </summary>
    /// <param name="estimator">The existing OLS estimator.</param>
    /// <param name="alpha">The regularization amount, i.e., the amount added to the diagonal of the spd design matric.</param>
    public RidgeEstimator(SingleEquationOrdinaryLeastSquaresEstimator estimator, double alpha)
        : base(estimator)
    {
        Alpha                          =   alpha;
        // The same diagonal shift as in the other constructor; it changes the squared design
        // matrix this object holds after the base copy of the passed estimator.
        SquaredDesignMatrix.Diagonal  +=   alpha;
    }

    /// <summary>
    /// The regularization parameter.
    /// </summary>
    public double Alpha { get; }
}
