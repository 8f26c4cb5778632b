using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;

namespace ZallaRen.Numerical
{
    /// <summary>
    /// A dense vector of complex numbers, such as the eigenvalues of a companion matrix.
    /// </summary>
    public class ComplexVector : IReadOnlyList<Complex>
    {
        private readonly Complex[] m_data;

        public ComplexVector(int count)
        {
            m_data = new Complex[count];
        }

        public ComplexVector(int count, Complex value)
            : this(count)
        {
            System.Array.Fill(m_data, value);
        }

        public ComplexVector(IEnumerable<Complex> values)
        {
            m_data = values.ToArray();
        }

        public int Count => m_data.Length;

        public Complex this[int index]
        {
            get => m_data[index];
            set => m_data[index] = value;
        }

        /// <summary>
        /// The elements from start up to, not including, end.
        /// </summary>
        public Complex[] GetRange(int start, int end) => m_data[start..end];

        public Complex Sum()
        {
            var sum = Complex.Zero;
            foreach (var value in m_data)
            {
                sum += value;
            }

            return sum;
        }

        /// <summary>
        /// The absolute value of each element.
        /// </summary>
        public Vector Moduli() => new Vector(m_data.Select(c => c.Magnitude));

        public IEnumerator<Complex> GetEnumerator() => ((IEnumerable<Complex>)m_data).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
