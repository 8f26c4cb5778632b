/*
 * Describes a normal distribution by mean and variance, which are set directly or taken from a
 * vector's mean and variance.
 */
using ZallaRen.Numerical.Matrices;
using System;

namespace ZallaRen.Numerical;

public class GaussianDistribution
{
    public GaussianDistribution(double mean, double variance)
    {
        Mean = mean;
        Variance = variance;
    }

    public GaussianDistribution(Vector vector)
    {
        Mean = vector.Mean();
        Variance = vector.Variance();
    }

    public double Mean { get; }

    public double Variance { get; }


    /// <summary>
    /// Combines two Gaussian densities into their normalised product: (0, 1) and (2, 1) give mean 1
    /// and variance 0.5.
    /// </summary>
    public static GaussianDistribution Multiply(GaussianDistribution left, GaussianDistribution right)
    {
        double mean = left.Mean + left.Variance * (right.Mean - left.Mean) / (left.Variance + right.Variance);
        double variance = (left.Variance * right.Variance) / (left.Variance + right.Variance);
        return new(mean, variance);
    }

    public static GaussianDistribution operator *(GaussianDistribution left, GaussianDistribution right)
    {
        return Multiply(left, right);
    }

    /// <summary>
    /// Normal density at an integer point; mean 0 and variance 1 evaluated at 0 give 1/√(2π), about
    /// 0.399.
    /// </summary>
    public double Probability(int level)
    {
        return Math.Exp(-(level - Mean) * (level - Mean) / (2 * Variance)) / Math.Sqrt(2 * Math.PI * Variance);
    }

    public double Entropy()
    {
        return Math.Log(2 * Math.PI * Math.E * Variance) / 2;
    }

    public double Mode => Mean;

    /// <summary>
    /// Returns the mean for order 1, the variance for order 2 and 0 for any other order.
    /// </summary>
    public double Moment(int moments)
    {
        return moments switch
        {
            1 => Mean,
            2 => Variance,
            _ => 0,
        };
    }
}
