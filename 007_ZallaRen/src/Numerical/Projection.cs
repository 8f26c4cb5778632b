using System;
using ZallaRen.Common.Entities;
using System.Linq;
using ZallaRen.Common.Extensions;

namespace ZallaRen.Numerical
{
    /// <summary>
    /// Provides a projection with a confidence interval.
    /// </summary>
    public class Projection
    {
        /// <summary>
        /// start of projection
        /// </summary>
        private readonly int m_startIndex;

        /// <summary>
        /// series of values
        /// </summary>
        private readonly Vector m_values;

        /// <summary>
        /// confidence bands represented as standard error
        /// </summary>
        private readonly Vector m_errorBand;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="values">array of values</param>
        /// <param name="errorBand">array of error bands</param>
        /// <param name="startIndex">start of projection</param>
        public Projection(Vector values, Vector errorBand, int startIndex)
        {
            m_values = values;
            m_errorBand = errorBand;
            m_startIndex = startIndex;
        }

        /// <summary>
        /// Gets only the projected values
        /// </summary>
        public ObservationValueCollection Values => GetSeries(m_values);

        /// <summary>
        /// gets the error band
        /// </summary>
        public ObservationValueCollection ErrorBand => GetSeries(m_errorBand);

        /// <summary>
        /// gets a value for every point in range stipulating the lower error-band
        /// </summary>
        public ObservationValueCollection LowerConfidenceInterval
        {
            get
            {
                // The error band may be shorter than the values; it lines up with the last values
                // of the series.
                var start = m_values.Count - m_errorBand.Count;
                // The lower band is value minus error, so a value of 10 with an error of 2 gives
                // 8.
                return ((m_values.GetRange(start, start + m_errorBand.Count) - m_errorBand)).ToObservationValueCollection(m_startIndex);
            }
        }

        /// <summary>
        /// gets a value for every point in range stipulating the upper error-band
        /// </summary>
        public ObservationValueCollection HigherConfidenceInterval
        {
            get
            {
                var start = m_values.Count - m_errorBand.Count;
                // The upper band is value plus error, so a value of 10 with an error of 2 gives
                // 12.
                return ((m_values.GetRange(start, start + m_errorBand.Count) + m_errorBand)).ToObservationValueCollection(m_startIndex);
            }
        }

        /// <summary>
        /// gets the series for the given vector
        /// </summary>
        /// <param name="vector">vector making up the series</param>
        private ObservationValueCollection GetSeries(Vector vector)
        {
            // Every series produced here is indexed from the same projection start.
            return vector.ToObservationValueCollection(m_startIndex);
        }
    }
}
