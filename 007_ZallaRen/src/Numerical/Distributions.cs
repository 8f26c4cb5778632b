using System;

namespace ZallaRen.Numerical
{
    /// <summary>
    /// Distribution functions of the normal, F and Laplace distributions.
    /// </summary>
    public static class Distributions
    {
        private const double Epsilon = 1e-15;

        private const double Tiny = 1e-300;

        /// <summary>
        /// The standard normal distribution function, P(Z &lt;= x).
        /// </summary>
        public static double NormDistribution(double x)
        {
            if (double.IsNaN(x))
            {
                return double.NaN;
            }

            // P(Z <= x) = 1/2 erfc(-x / sqrt 2), and erfc(y) = Q(1/2, y^2) for y >= 0.
            var tail = 0.5 * UpperIncompleteGammaRegularized(0.5, x * x / 2);
            return x >= 0 ? 1 - tail : tail;
        }

        /// <summary>
        /// The quantile of the standard normal distribution: the x with P(Z &lt;= x) = p.
        /// </summary>
        public static double NormDistributionInverse(double p)
        {
            if (double.IsNaN(p) || p < 0 || p > 1)
            {
                return double.NaN;
            }

            if (p == 0)
            {
                return double.NegativeInfinity;
            }

            if (p == 1)
            {
                return double.PositiveInfinity;
            }

            // Acklam's rational approximation (relative error 1.15e-9), refined by one Halley step.
            double[] a = { -3.969683028665376e+01, 2.209460984245205e+02, -2.759285104469687e+02, 1.383577518672690e+02, -3.066479806614716e+01, 2.506628277459239e+00 };
            double[] b = { -5.447609879822406e+01, 1.615858368580409e+02, -1.556989798598866e+02, 6.680131188771972e+01, -1.328068155288572e+01 };
            double[] c = { -7.784894002430293e-03, -3.223964580411365e-01, -2.400758277161838e+00, -2.549732539343734e+00, 4.374664141464968e+00, 2.938163982698783e+00 };
            double[] d = { 7.784695709041462e-03, 3.224671290700398e-01, 2.445134137142996e+00, 3.754408661907416e+00 };
            const double low = 0.02425;
            double x;
            if (p < low)
            {
                var q = Math.Sqrt(-2 * Math.Log(p));
                x = (((((c[0] * q + c[1]) * q + c[2]) * q + c[3]) * q + c[4]) * q + c[5]) / ((((d[0] * q + d[1]) * q + d[2]) * q + d[3]) * q + 1);
            }
            else if (p <= 1 - low)
            {
                var q = p - 0.5;
                var r = q * q;
                x = (((((a[0] * r + a[1]) * r + a[2]) * r + a[3]) * r + a[4]) * r + a[5]) * q / (((((b[0] * r + b[1]) * r + b[2]) * r + b[3]) * r + b[4]) * r + 1);
            }
            else
            {
                var q = Math.Sqrt(-2 * Math.Log(1 - p));
                x = -(((((c[0] * q + c[1]) * q + c[2]) * q + c[3]) * q + c[4]) * q + c[5]) / ((((d[0] * q + d[1]) * q + d[2]) * q + d[3]) * q + 1);
            }

            var e = NormDistribution(x) - p;
            var u = e * Math.Sqrt(2 * Math.PI) * Math.Exp(x * x / 2);
            return x - u / (1 + x * u / 2);
        }

        /// <summary>
        /// The right tail of the F distribution with the given degrees of freedom, P(F &gt; x):
        /// the p-value of an F statistic (and, with one numerator degree of freedom, of a t
        /// statistic squared).
        /// </summary>
        public static double FDistributionRight(double degreesOfFreedom1, double degreesOfFreedom2, double x)
        {
            if (double.IsNaN(x) || degreesOfFreedom1 <= 0 || degreesOfFreedom2 <= 0)
            {
                return double.NaN;
            }

            if (x <= 0)
            {
                return 1;
            }

            if (double.IsPositiveInfinity(x))
            {
                return 0;
            }

            return IncompleteBetaRegularized(degreesOfFreedom2 / 2, degreesOfFreedom1 / 2, degreesOfFreedom2 / (degreesOfFreedom2 + degreesOfFreedom1 * x));
        }

        /// <summary>
        /// The x whose right tail <see cref="FDistributionRight"/> is <paramref name="probability"/>.
        /// </summary>
        public static double FDistributionInverse(double degreesOfFreedom1, double degreesOfFreedom2, double probability)
        {
            if (double.IsNaN(probability) || probability < 0 || probability > 1 || degreesOfFreedom1 <= 0 || degreesOfFreedom2 <= 0)
            {
                return double.NaN;
            }

            if (probability == 0)
            {
                return double.PositiveInfinity;
            }

            if (probability == 1)
            {
                return 0;
            }

            // The tail falls as x grows: widen the bracket, then halve it.
            double low = 0, high = 1;
            while (FDistributionRight(degreesOfFreedom1, degreesOfFreedom2, high) > probability && high < 1e300)
            {
                low = high;
                high *= 2;
            }

            for (var i = 0; i < 200 && high - low > Epsilon * Math.Max(1, high); i++)
            {
                var middle = (low + high) / 2;
                if (FDistributionRight(degreesOfFreedom1, degreesOfFreedom2, middle) > probability)
                {
                    low = middle;
                }
                else
                {
                    high = middle;
                }
            }

            return (low + high) / 2;
        }

        /// <summary>
        /// The density of the Laplace distribution with the given location and scale.
        /// </summary>
        public static double LaplacianDistribution(double x, double location, double scale)
        {
            return Math.Exp(-Math.Abs(x - location) / scale) / (2 * scale);
        }

        /// <summary>
        /// The natural logarithm of the gamma function (Lanczos approximation, g = 7).
        /// </summary>
        internal static double LogGamma(double x)
        {
            double[] coefficients =
            {
                0.99999999999980993, 676.5203681218851, -1259.1392167224028, 771.32342877765313, -176.61502916214059,
                12.507343278686905, -0.13857109526572012, 9.9843695780195716e-6, 1.5056327351493116e-7
            };
            if (x < 0.5)
            {
                return Math.Log(Math.PI / Math.Abs(Math.Sin(Math.PI * x))) - LogGamma(1 - x);
            }

            x -= 1;
            var sum = coefficients[0];
            for (var i = 1; i < coefficients.Length; i++)
            {
                sum += coefficients[i] / (x + i);
            }

            var t = x + 7.5;
            return 0.5 * Math.Log(2 * Math.PI) + (x + 0.5) * Math.Log(t) - t + Math.Log(sum);
        }

        /// <summary>
        /// Q(a, x) = Γ(a, x) / Γ(a): by its series below a + 1, by its continued fraction above.
        /// </summary>
        internal static double UpperIncompleteGammaRegularized(double a, double x)
        {
            if (x <= 0)
            {
                return 1;
            }

            var logPrefix = -x + a * Math.Log(x) - LogGamma(a);
            if (x < a + 1)
            {
                double term = 1 / a, sum = term;
                for (var n = 1; n < 1000 && Math.Abs(term) > Math.Abs(sum) * Epsilon; n++)
                {
                    term *= x / (a + n);
                    sum += term;
                }

                return 1 - sum * Math.Exp(logPrefix);
            }

            // Lentz's method for the continued fraction.
            double b = x + 1 - a, c = 1 / Tiny, d = 1 / b, h = d;
            for (var i = 1; i < 1000; i++)
            {
                var an = -i * (i - a);
                b += 2;
                d = an * d + b;
                d = Math.Abs(d) < Tiny ? Tiny : d;
                c = b + an / c;
                c = Math.Abs(c) < Tiny ? Tiny : c;
                d = 1 / d;
                var delta = d * c;
                h *= delta;
                if (Math.Abs(delta - 1) < Epsilon)
                {
                    break;
                }
            }

            return Math.Exp(logPrefix) * h;
        }

        /// <summary>
        /// The regularized incomplete beta function I_x(a, b), by its continued fraction.
        /// </summary>
        private static double IncompleteBetaRegularized(double a, double b, double x)
        {
            if (x <= 0)
            {
                return 0;
            }

            if (x >= 1)
            {
                return 1;
            }

            var front = Math.Exp(LogGamma(a + b) - LogGamma(a) - LogGamma(b) + a * Math.Log(x) + b * Math.Log(1 - x));
            return x < (a + 1) / (a + b + 2)
                ? front * BetaContinuedFraction(a, b, x) / a
                : 1 - front * BetaContinuedFraction(b, a, 1 - x) / b;
        }

        private static double BetaContinuedFraction(double a, double b, double x)
        {
            double c = 1, d = 1 - (a + b) * x / (a + 1);
            d = Math.Abs(d) < Tiny ? Tiny : d;
            d = 1 / d;
            var h = d;
            for (var m = 1; m < 1000; m++)
            {
                var m2 = 2 * m;
                var aa = m * (b - m) * x / ((a + m2 - 1) * (a + m2));
                d = 1 + aa * d;
                d = Math.Abs(d) < Tiny ? Tiny : d;
                c = 1 + aa / c;
                c = Math.Abs(c) < Tiny ? Tiny : c;
                d = 1 / d;
                h *= d * c;
                aa = -(a + m) * (a + b + m) * x / ((a + m2) * (a + m2 + 1));
                d = 1 + aa * d;
                d = Math.Abs(d) < Tiny ? Tiny : d;
                c = 1 + aa / c;
                c = Math.Abs(c) < Tiny ? Tiny : c;
                d = 1 / d;
                var delta = d * c;
                h *= delta;
                if (Math.Abs(delta - 1) < Epsilon)
                {
                    break;
                }
            }

            return h;
        }
    }
}
