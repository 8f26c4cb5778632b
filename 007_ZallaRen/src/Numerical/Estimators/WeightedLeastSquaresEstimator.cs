namespace ZallaRen.Numerical.Estimators;

using System;
using ZallaRen.Numerical.Decompositions;
using ZallaRen.Numerical.Matrices;

/// <summary>
/// Iteratively reweighted least squares class.
/// </summary>
public class WeightedLeastSquaresEstimator
{
    /// <summary>
    /// Simple constructors setting the dependent variable and independent variables.
    /// </summary>
    /// <param name="dependentVariable">The regressand.</param>
    /// <param name="designMatrix">The design matrix.</param>
    public WeightedLeastSquaresEstimator(Vector dependentVariable, IMatrix designMatrix)
    {
        DependentVariable   =   dependentVariable;
        DesignMatrix        =   designMatrix;
        // The first pass is plain OLS on the normal equations X'X b = X'y, which seeds the
        // residuals the reweighting needs.
        var squared         =   designMatrix.Selfproject();
        Coefficients        =   squared.Solve(designMatrix.LeftMultiply(dependentVariable));

        Estimate            =   designMatrix.RightMultiply(Coefficients);
        Residuals           =   DependentVariable - Estimate;
    }

    /// <summary>
    /// The Robust estimator residuals are being stored here.
    /// </summary>
    public Vector Residuals { get; private set; }

    /// <summary>
    /// The Robust estimator estimate is being stored here.
    /// </summary>
    public Vector Estimate { get; private set; }

    /// <summary>
    /// The design matrix which controls the normal equation.
    /// </summary>
    public IMatrix DesignMatrix { get; }

    /// <summary>
    /// The dependent variable.
    /// </summary>
    public Vector DependentVariable { get; }

    /// <summary>
    /// The coefficients in equation 
    /// </summary>
    public Vector Coefficients { get; private set; }

    /// <summary>
    /// Has the model converged?
    /// </summary>
    public bool HasConverged { get; private set; } = false;


    /// <summary>
    /// Performa an iteration.
    /// </summary>
    public void Iterate()
    {
        var old         =   new Vector(Coefficients);
        // Each weight is the reciprocal of a residual, so a residual of exactly zero gives an
        // infinite weight; the magnitude is taken before the square root.
        var w           =   1.0 / Residuals;
        w.Transform(x => Math.Sqrt(Math.Abs(x)));

        // The square-rooted weights go on a diagonal so that W^(1/2) X squared gives X'WX.
        var diagonal    =   new DiagonalMatrix(w);
        var product     =   diagonal.Multiply(DesignMatrix.ToDense());
        var squared     =   product.Selfproject();
        // The right-hand side applies the same square-rooted weights to the design matrix and the
        // dependent variable, giving X'Wy to match the weighted cross-product.
        Coefficients    =   squared.Solve(product.LeftMultiply(diagonal.RightMultiply(DependentVariable)));
        Estimate        =   DesignMatrix.RightMultiply(Coefficients);
        Residuals       =   DependentVariable - Estimate;

        // Convergence is judged only on the coefficient change between two consecutive iterations.
        if (old.IsApproximatelyEqualTo(Coefficients))
        {
            HasConverged = true;
        }
    }

    /// <summary>
    /// Perform a fixed number of iterations on WLS.
    /// </summary>
    /// <param name="iterations">The number of iterations.</param>
    public void Iterate(int iterations)
    {
        // Stops early once HasConverged is set; zero or negative iterations perform no work.
        for(int i = 0; i < iterations && !HasConverged; Iterate(), i++);
    }
}
