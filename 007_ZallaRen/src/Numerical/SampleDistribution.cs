using System;

namespace ZallaRen.Numerical
{
    /// <summary>
    /// provides a distribution
    /// </summary>
    public class SampleDistribution
    {
        private readonly int m_interval;

        private readonly Vector m_vector;

        private readonly double m_sum;

        private double[] m_disbribution;

        public SampleDistribution(Vector vector, int interval)
        {
            m_interval = interval;
            m_vector = vector;
            // The vector is sorted in place, so the caller's vector is reordered too.
            m_vector.SortAscending();
            m_sum = vector.Sum();
        }

        /// <summary>
        /// create a dsitribution starting at start and stopping at end bt a given interval
        /// </summary>
        public void DistributeObservations(int interval)
        {
            double start = m_vector.Min();
            double end = m_vector.Max();

            // The bucket count is the range divided by the interval plus one, so values 0 to 100 with an
            // interval of 10 give 11 buckets.
            m_disbribution = new double[(int)Math.Floor((end - start) / interval) + 1];
            foreach (double value in m_vector)
            {
                // A value is bucketed by its distance from the minimum, rounded down.
                int index = (int)Math.Floor((value - start) / interval);
                m_disbribution[index]++;
            }
        }

        public double LeftSideConfidenceLevel(double tail)
        {
            // Zero and one are excluded because they ask for no tail or the whole sample.
            if (tail >= 1.0 || tail <= 0.0)
            {
                throw new ArgumentException("Probability must be strictly between zero and one", "tail");
            }

            // The target is the tail share of the observation count, so 200 observations and a tail
            // of 0.05 give 10.
            double count = 0.0;
            foreach (double observations in m_disbribution)
            {
                count += observations;
            }
            double target = count * tail;
            double buffer = 0.0;
            int index = 0;
            while (buffer < target)
            {
                buffer += m_disbribution[index];
                index++;
            }

            // The returned level is the number of buckets passed times the interval.
            return index * m_interval;
        }
    }
}
