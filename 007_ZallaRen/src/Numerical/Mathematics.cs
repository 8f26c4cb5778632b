using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;

namespace ZallaRen.Numerical
{
    /// <summary>
    /// Sums, series, binomial coefficients and polynomial roots. Polynomials are given by their
    /// coefficients from the constant term up: { c0, c1, c2 } is c0 + c1 z + c2 z².
    /// </summary>
    public static class Mathematics
    {
        /// <summary>
        /// The sum of term(i) for i from <paramref name="from"/> up to, not including,
        /// <paramref name="to"/>. The sum also ends where the terms run out, at the first index
        /// that their vectors do not hold, so int.MaxValue as the end sums all there are.
        /// </summary>
        public static double Sum(int from, int to, Func<int, double> term)
        {
            var sum = 0.0;
            for (var i = from; i < to; i++)
            {
                double value;
                try
                {
                    value = term(i);
                }
                catch (IndexOutOfRangeException)
                {
                    break;
                }
                catch (ArgumentOutOfRangeException)
                {
                    break;
                }

                sum += value;
            }

            return sum;
        }

        /// <summary>
        /// The vector of term(i) for i from <paramref name="from"/> up to, not including,
        /// <paramref name="to"/>.
        /// </summary>
        public static Vector Series(int from, int to, Func<int, double> term)
        {
            return new Vector(Math.Max(0, to - from), i => term(from + i));
        }

        /// <summary>
        /// The number of ways to choose k of n.
        /// </summary>
        public static int Binomial(int n, int k)
        {
            if (k < 0 || k > n)
            {
                return 0;
            }

            k = Math.Min(k, n - k);
            long result = 1;
            for (var i = 1; i <= k; i++)
            {
                result = checked(result * (n - k + i) / i);
            }

            return checked((int)result);
        }

        /// <summary>
        /// All roots of a polynomial (Durand-Kerner iteration).
        /// </summary>
        public static ComplexVector PolynomialRoots(Vector coefficients)
        {
            var c = coefficients.ToList();
            while (c.Count > 0 && c[^1] == 0)
            {
                c.RemoveAt(c.Count - 1);
            }

            var degree = c.Count - 1;
            if (degree < 1)
            {
                return new ComplexVector(0);
            }

            var lead = c[degree];
            var monic = c.Select(x => x / lead).ToArray();
            Complex Evaluate(Complex z)
            {
                Complex value = monic[degree];
                for (var i = degree - 1; i >= 0; i--)
                {
                    value = value * z + monic[i];
                }

                return value;
            }

            // Start on a circle whose radius bounds the roots, at angles that avoid symmetry.
            var radius = 1 + monic.Take(degree).Select(Math.Abs).Max();
            var roots = Enumerable.Range(0, degree).Select(i => Complex.FromPolarCoordinates(radius, 2 * Math.PI * i / degree + 0.4)).ToArray();
            for (var iteration = 0; iteration < 1000; iteration++)
            {
                var change = 0.0;
                for (var i = 0; i < degree; i++)
                {
                    Complex denominator = 1;
                    for (var j = 0; j < degree; j++)
                    {
                        if (j != i)
                        {
                            denominator *= roots[i] - roots[j];
                        }
                    }

                    var step = Evaluate(roots[i]) / denominator;
                    roots[i] -= step;
                    change = Math.Max(change, step.Magnitude);
                }

                if (change < 1e-14 * radius)
                {
                    break;
                }
            }

            return new ComplexVector(roots);
        }

        /// <summary>
        /// The roots of a polynomial that are real (<paramref name="includeComplex"/> false), or
        /// the real parts of all roots.
        /// </summary>
        public static Vector RealPolynomialRoots(Vector coefficients, bool includeComplex)
        {
            var roots = PolynomialRoots(coefficients);
            return new Vector(roots.Where(r => includeComplex || Math.Abs(r.Imaginary) <= 1e-9 * Math.Max(1, r.Magnitude)).Select(r => r.Real));
        }

        /// <summary>
        /// The polynomial with the given real roots, the product of (z - root); with
        /// <paramref name="unitConstant"/> scaled so that its constant term is 1. Null when there
        /// are no roots.
        /// </summary>
        public static Vector? RootsToPolynomial(Vector roots, bool unitConstant)
        {
            if (roots.Count == 0)
            {
                return null;
            }

            var coefficients = new List<double> { 1 };
            foreach (var root in roots)
            {
                // Multiply by (z - root).
                var next = new double[coefficients.Count + 1];
                for (var i = 0; i < coefficients.Count; i++)
                {
                    next[i] -= root * coefficients[i];
                    next[i + 1] += coefficients[i];
                }

                coefficients = next.ToList();
            }

            if (unitConstant && coefficients[0] != 0)
            {
                var constant = coefficients[0];
                coefficients = coefficients.Select(x => x / constant).ToList();
            }

            return new Vector(coefficients);
        }
    }
}
