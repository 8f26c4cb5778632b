using ZallaRen.Numerical;
using System;

namespace ZallaRen.Analytics.Analyses.Regression;

/// <summary>
/// The least-squares steps of a regression. The vectors hold the dependent at index 0 and the
/// independents after it, all of the same length; with an intercept a column of ones stands
/// first among the regressors, so the coefficients are the intercept followed by one per
/// independent.
/// </summary>
public static class RegressionCalculations
{
    /// <summary>
    /// X'X with the intercept column: entry (0, 0) is the observation count.
    /// </summary>
    public static Matrix CalculateRegressionMatrix(Vector[] vectors) => CrossProducts(vectors, true);

    public static Matrix CalculateRegressionMatrixNoIntercept(Vector[] vectors) => CrossProducts(vectors, false);

    /// <summary>
    /// X'y with the intercept column: entry 0 is the sum of the dependent.
    /// </summary>
    public static Vector CalculateRegressionB(Vector[] vectors) => CrossProductsWithDependent(vectors, true);

    public static Vector CalculateRegressionBNoIntercept(Vector[] vectors) => CrossProductsWithDependent(vectors, false);

    /// <summary>
    /// The fitted values; a missing independent gives a missing estimate.
    /// </summary>
    public static Vector CalculateEstimated(Vector[] vectors, Vector betas) => Estimate(vectors, betas, true);

    public static Vector CalculateEstimatedNoIntercept(Vector[] vectors, Vector betas) => Estimate(vectors, betas, false);

    /// <summary>
    /// The forecasts from the independents over the horizon; slot 0 is not read.
    /// </summary>
    public static Vector CalculateEstimatedForecasts(PartialVector[] vectors, Vector betas) => Estimate(Array.ConvertAll(vectors, v => (Vector)v), betas, true);

    public static Vector CalculateEstimatedForecastsNoIntercept(PartialVector[] vectors, Vector betas) => Estimate(Array.ConvertAll(vectors, v => (Vector)v), betas, false);

    /// <summary>
    /// The coefficients' standard errors: the standard error of the regression times the root of
    /// each diagonal entry of the inverse of X'X.
    /// </summary>
    public static Vector CalculateStandardErrors(Matrix inverse, double standardError) =>
        new Vector(inverse.RowCount, i => standardError * Math.Sqrt(inverse[i, i]));

    /// <summary>
    /// One minus the residual sum of squares over the sum of squares about the mean.
    /// </summary>
    public static double CalculateR2(Vector dependent, Vector estimated, double mean)
    {
        double residual = 0, total = 0;
        for (int i = 0; i < dependent.Count; ++i)
        {
            residual += (dependent[i] - estimated[i]) * (dependent[i] - estimated[i]);
            total += (dependent[i] - mean) * (dependent[i] - mean);
        }
        return 1.0 - residual / total;
    }

    /// <summary>
    /// The uncentred R²: the sums of squares are taken about zero.
    /// </summary>
    public static double CalculateR2NoIntercept(Vector dependent, Vector estimated)
    {
        double residual = 0, total = 0;
        for (int i = 0; i < dependent.Count; ++i)
        {
            residual += (dependent[i] - estimated[i]) * (dependent[i] - estimated[i]);
            total += dependent[i] * dependent[i];
        }
        return 1.0 - residual / total;
    }

    /// <summary>
    /// R² corrected for the number of estimated parameters.
    /// </summary>
    public static double CalculateAdjustedR2(double r2, int observationCount, int parameterCount) =>
        1.0 - (1.0 - r2) * (observationCount - 1) / (observationCount - parameterCount);

    /// <summary>
    /// The sum of squared changes of the residuals over their sum of squares.
    /// </summary>
    public static double CalculateDurbinWatson(Vector residuals, double sumOfSquaredErrors)
    {
        double sum = 0;
        for (int i = 1; i < residuals.Count; ++i)
        {
            sum += (residuals[i] - residuals[i - 1]) * (residuals[i] - residuals[i - 1]);
        }
        return sum / sumOfSquaredErrors;
    }

    /// <summary>
    /// The sum of the squared values.
    /// </summary>
    public static double SumSquare(this Vector vector) => vector.DotProduct(vector);

    private static double Regressor(Vector[] vectors, int column, int row, bool intercept) =>
        intercept ? (column == 0 ? 1.0 : vectors[column][row]) : vectors[column + 1][row];

    private static Matrix CrossProducts(Vector[] vectors, bool intercept)
    {
        int size = intercept ? vectors.Length : vectors.Length - 1;
        int count = vectors[0].Count;
        var matrix = new Matrix(size, size);
        for (int r = 0; r < size; ++r)
        {
            for (int c = r; c < size; ++c)
            {
                double sum = 0;
                for (int i = 0; i < count; ++i)
                {
                    sum += Regressor(vectors, r, i, intercept) * Regressor(vectors, c, i, intercept);
                }
                matrix[r, c] = sum;
                matrix[c, r] = sum;
            }
        }
        return matrix;
    }

    private static Vector CrossProductsWithDependent(Vector[] vectors, bool intercept)
    {
        int size = intercept ? vectors.Length : vectors.Length - 1;
        var dependent = vectors[0];
        return new Vector(size, r =>
        {
            double sum = 0;
            for (int i = 0; i < dependent.Count; ++i)
            {
                sum += Regressor(vectors, r, i, intercept) * dependent[i];
            }
            return sum;
        });
    }

    private static Vector Estimate(Vector[] vectors, Vector betas, bool intercept) =>
        new Vector(vectors[0].Count, i =>
        {
            double sum = 0;
            for (int r = 0; r < betas.Count; ++r)
            {
                sum += betas[r] * Regressor(vectors, r, i, intercept);
            }
            return sum;
        });
}
