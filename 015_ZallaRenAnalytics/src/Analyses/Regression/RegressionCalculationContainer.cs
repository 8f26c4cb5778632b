/*
 * Computes the fit statistics of one regression from its residuals, observed dependent values and
 * fitted values, and keeps them in read-only properties set once in the constructor. The intercept
 * flag picks one of two formula sets. With an intercept, sums of squares are taken about the
 * dependent mean and the information criteria count one extra parameter. Without one, R2 and F use
 * uncentred sums.
 */
using ZallaRen.Numerical;
using System;
using System.Linq;

namespace ZallaRen.Analytics.Analyses.Regression;

public readonly struct RegressionCalculationContainer
{
    public RegressionCalculationContainer(
    Vector residuals, Vector dependent, Vector estimated, 
    int degreesOfFreedom, int explanatoryCount, int validValueCount,
    bool intercept)
    {
        double mean = dependent.Average();

        // The sum of squared residuals (SSE) feeds every later statistic. For example, residuals
        // [1, -1, 2] give 6.
        SumOfSquaredErrors = residuals.SumSquare();

        if(intercept)
        {
            R2 = RegressionCalculations.CalculateR2(dependent, estimated, mean);
            AdjustedR2 = RegressionCalculations.CalculateAdjustedR2(R2, dependent.Count, dependent.Count - degreesOfFreedom);
            // For example, an SSE of 6 with 3 degrees of freedom gives 2, so StandardError is
            // about 1.414. Zero degrees of freedom yields infinity or NaN.
            StandardErrorSquared = SumOfSquaredErrors / degreesOfFreedom;
            StandardError = Math.Sqrt(StandardErrorSquared);

            double meanOfDependent = dependent.Sum() / dependent.Count;
            double transformedNumerator = dependent.Select(t => t - meanOfDependent).Select(diff => diff * diff).Sum();
            // This is F = (df / k) * ((TSS - SSE) / SSE). For example, TSS 20, SSE 6, df 3 and k 1
            // give 3 * 14 / 6 = 7.
            F = (degreesOfFreedom / (double)explanatoryCount) * ((transformedNumerator - SumOfSquaredErrors) / SumOfSquaredErrors);
            P = Distributions.FDistributionRight(explanatoryCount, degreesOfFreedom, F);
            DurbinWatson = RegressionCalculations.CalculateDurbinWatson(residuals, SumOfSquaredErrors);
            double loglikelihood = 1.0 + Math.Log(2.0 * Math.PI) + Math.Log(SumOfSquaredErrors / validValueCount);
            // The extra 1 counts the intercept as a fitted parameter in the AIC, Schwarz and HQ
            // penalties.
            int k = explanatoryCount + 1;
            Aic = loglikelihood + 2.0 * k / validValueCount;
            Schwarz = loglikelihood + k * Math.Log(validValueCount) / validValueCount;
            HQ = loglikelihood + 2.0 * k * Math.Log(Math.Log(validValueCount)) / validValueCount;
        }
        else
        {
            R2 = RegressionCalculations.CalculateR2NoIntercept(dependent, estimated);
            AdjustedR2 = RegressionCalculations.CalculateAdjustedR2(R2, dependent.Count, dependent.Count - degreesOfFreedom);

            double estimatedMean = estimated.Average();
            // Residuals are shifted by the gap between the observed and fitted means before
            // squaring, so the standard error here does not use SSE.
            double deviationOfResiduals = (residuals - (mean - estimatedMean)).SumSquare();

            StandardErrorSquared = deviationOfResiduals / degreesOfFreedom;
            StandardError = Math.Sqrt(StandardErrorSquared);

            // The uncentred total sum of squares, used because there is no intercept.
            double sumOfSquaredDependents = dependent.SumSquare();
            F = (degreesOfFreedom / (double)explanatoryCount) * ((sumOfSquaredDependents - SumOfSquaredErrors) / SumOfSquaredErrors);
            P = Distributions.FDistributionRight(explanatoryCount, degreesOfFreedom, F);
            DurbinWatson = RegressionCalculations.CalculateDurbinWatson(residuals, SumOfSquaredErrors);
            double loglikelihood = 1.0 + Math.Log(2.0 * Math.PI) + Math.Log(SumOfSquaredErrors / validValueCount);
            Aic = loglikelihood + 2.0 * explanatoryCount / validValueCount;
            Schwarz = loglikelihood + explanatoryCount * Math.Log(validValueCount) / validValueCount;
            HQ = loglikelihood + 2.0 * explanatoryCount * Math.Log(Math.Log(validValueCount)) / validValueCount;
        }
    }

    public double SumOfSquaredErrors { get; }

    public double StandardErrorSquared { get; }

    public double StandardError { get; }

    public double DurbinWatson { get; }

    public double Aic { get; }

    public double Schwarz { get; }

    public double HQ { get; }

    public double R2 { get; }

    public double AdjustedR2 { get; }

    public double F { get; }

    public double P { get; }
}
