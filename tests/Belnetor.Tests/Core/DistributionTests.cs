/*
 * Checks the numerical library against fixed reference numbers: the normal and F distributions and
 * their inverses, a polynomial root finder and its reverse, a binomial coefficient, a bounded sum
 * and a natural cubic spline through three points. Each assertion compares against a constant to a
 * stated number of decimal places, so a loss of accuracy in any routine fails on a specific digit.
 */
using System.Linq;
using ZallaRen.Numerical;
using Xunit;

namespace Belnetor.Tests.Core;

public class DistributionTests
{
    [Fact]
    public void PValuesAndCriticalValuesMatchTheTables()
    {
        Assert.Equal(0.9750021, Distributions.NormDistribution(1.96), 6);
        Assert.Equal(0.0249979, Distributions.NormDistribution(-1.96), 6);
        Assert.Equal(1.959964, Distributions.NormDistributionInverse(0.975), 5);
        Assert.Equal(-3.090232, Distributions.NormDistributionInverse(0.001), 5);

        // A t statistic of 2.228 on 10 degrees of freedom has a two-sided p-value of 5%.
        Assert.Equal(0.05, Distributions.FDistributionRight(1, 10, 2.228 * 2.228), 3);
        Assert.Equal(0.01, Distributions.FDistributionRight(3, 20, 4.938), 3);
        // Squaring a t value gives an F value with one numerator degree of freedom, so the square
        // root of the F inverse at 0.05 recovers the two-sided t critical value 2.228139.
        Assert.Equal(2.228139, System.Math.Sqrt(Distributions.FDistributionInverse(1, 10, 0.05)), 5);
        // At an F statistic of zero the whole distribution lies to the right, so the right tail is
        // exactly 1.
        Assert.Equal(1.0, Distributions.FDistributionRight(2, 5, 0));
    }

    [Fact]
    public void PolynomialRootsAndBack()
    {
        // 2 - 3z + z² = (z - 1)(z - 2)
        var roots = Mathematics.PolynomialRoots(new Vector(new[] { 2.0, -3, 1 }));
        // Coefficients run from the constant term upward. The real parts are rounded to nine
        // places before sorting so that floating error doesn't break the exact sequence
        // comparison.
        Assert.Equal(new[] { 1.0, 2.0 }, roots.Select(r => System.Math.Round(r.Real, 9)).OrderBy(r => r));
        Assert.All(roots, r => Assert.Equal(0, r.Imaginary, 9));

        // 1 + z² has only complex roots, ±i.
        Assert.Empty(Mathematics.RealPolynomialRoots(new Vector(new[] { 1.0, 0, 1 }), false));
        // With the flag true, the roots 1 and 2 give 1 - 1.5z + 0.5z², which is (z - 1)(z - 2)
        // divided by 2 so that the constant term is 1.
        Assert.Equal(new[] { 1.0, -1.5, 0.5 }, Mathematics.RootsToPolynomial(new Vector(new[] { 1.0, 2 }), true));

        // 10 choose 3 is 10·9·8 / 6 = 120.
        Assert.Equal(120, Mathematics.Binomial(10, 3));
        var v = new Vector(new[] { 1.0, 2, 3 });
        // The upper bound is int.MaxValue, yet the test expects the sum to end after the vector's
        // three elements: 1 + 2 + 3 = 6.
        Assert.Equal(6, Mathematics.Sum(0, int.MaxValue, i => v[i]));
    }

    [Fact]
    public void NaturalCubicSplinePassesThroughThePoints()
    {
        // Through (0, 0), (1, 1), (2, 0) the second derivative is -3 at 1 and 0 at both ends.
        var spline = new CubicSpline(new Vector(new[] { 2.0, 0, 1 }), new Vector(new[] { 0.0, 0, 1 }));
        Assert.Equal(1, spline.CalculateY(1), 12);
        // On [0, 1], with M0 = 0 and M1 = -3, the spline is y = 1.5x - 0.5x³. At 0.5 that gives
        // 0.75 - 0.0625 = 0.6875, and the interval [1, 2] mirrors it.
        Assert.Equal(0.6875, spline.CalculateY(0.5), 12);
        Assert.Equal(0.6875, spline.CalculateY(1.5), 12);
    }
}
