using System;
using System.Linq;

namespace ZallaRen.Numerical
{
    /// <summary>
    /// The natural cubic spline through a set of points: a cubic between each two neighbouring
    /// points, joined with equal first and second derivatives, and straight (second derivative
    /// zero) at both ends.
    /// </summary>
    public class CubicSpline
    {
        private readonly double[] m_x;
        private readonly double[] m_y;
        private readonly double[] m_secondDerivatives;

        /// <param name="x">The points' x values, each once; they are taken in ascending order.</param>
        /// <param name="y">The points' y values, in the order of <paramref name="x"/>.</param>
        public CubicSpline(Vector x, Vector y)
        {
            if (x.Count != y.Count)
            {
                throw new ArgumentException("A cubic spline needs as many y values as x values", nameof(y));
            }

            if (x.Count < 2)
            {
                throw new ArgumentException("A cubic spline needs at least two points", nameof(x));
            }

            var order = Enumerable.Range(0, x.Count).OrderBy(i => x[i]).ToArray();
            m_x = order.Select(i => x[i]).ToArray();
            m_y = order.Select(i => y[i]).ToArray();
            var n = m_x.Length;

            // The tridiagonal system for the second derivatives, solved by elimination.
            m_secondDerivatives = new double[n];
            var u = new double[n];
            for (var i = 1; i < n - 1; i++)
            {
                var sigma = (m_x[i] - m_x[i - 1]) / (m_x[i + 1] - m_x[i - 1]);
                var p = sigma * m_secondDerivatives[i - 1] + 2;
                m_secondDerivatives[i] = (sigma - 1) / p;
                var slopes = (m_y[i + 1] - m_y[i]) / (m_x[i + 1] - m_x[i]) - (m_y[i] - m_y[i - 1]) / (m_x[i] - m_x[i - 1]);
                u[i] = (6 * slopes / (m_x[i + 1] - m_x[i - 1]) - sigma * u[i - 1]) / p;
            }

            m_secondDerivatives[n - 1] = 0;
            for (var i = n - 2; i >= 0; i--)
            {
                m_secondDerivatives[i] = m_secondDerivatives[i] * m_secondDerivatives[i + 1] + u[i];
            }
        }

        /// <summary>
        /// The spline's value at x; outside the points, the cubic of the nearest interval goes on.
        /// </summary>
        public double CalculateY(double x)
        {
            var high = Array.BinarySearch(m_x, x);
            if (high >= 0)
            {
                return m_y[high];
            }

            high = Math.Min(Math.Max(~high, 1), m_x.Length - 1);
            var low = high - 1;
            var h = m_x[high] - m_x[low];
            var a = (m_x[high] - x) / h;
            var b = (x - m_x[low]) / h;
            return a * m_y[low] + b * m_y[high]
                + ((a * a * a - a) * m_secondDerivatives[low] + (b * b * b - b) * m_secondDerivatives[high]) * h * h / 6;
        }
    }
}
