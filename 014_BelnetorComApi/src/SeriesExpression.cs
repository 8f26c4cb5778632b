/*
 * Holds the settings for one series in a request: a name, four conversion method choices and an
 * optional vintage, all reachable only through the ISeriesExpression interface.
 */
using System;
using System.Runtime.InteropServices;

namespace Belnetor.ComApi
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(ISeriesExpression))]
    [Guid("9A5BF397-5D9E-4E3E-8F11-0BFFA6755940")]
    public sealed class SeriesExpression : ISeriesExpression
    {
        private string m_name;
        private object m_vintage;

        /// <summary>
        /// Leaves the name null; only the Name setter rejects blank names, so the other constructor
        /// stores whatever it is given.
        /// </summary>
        public SeriesExpression()
        {
        }

        /// <summary>
        /// A series request adds its series by name this way.
        /// </summary>
        public SeriesExpression(string name)
        {
            m_name = name;
        }

        string ISeriesExpression.Name
        {
            get => m_name;
            set
            {
                if (string.IsNullOrWhiteSpace(value))
                {
                    // Empty and whitespace-only names are reported as ArgumentNullException too.
                    throw new ArgumentNullException(nameof(value), "You must specify a name");
                }

                m_name = value;
            }
        }

        SeriesMissingValueMethod ISeriesExpression.MissingValueMethod { get; set; }

        SeriesToLowerFrequencyMethod ISeriesExpression.ToLowerFrequencyMethod { get; set; }

        SeriesToHigherFrequencyMethod ISeriesExpression.ToHigherFrequencyMethod { get; set; }

        SeriesPartialPeriodsMethod ISeriesExpression.PartialPeriodsMethod { get; set; }

        object ISeriesExpression.Vintage
        {
            get => m_vintage;
            set => m_vintage = value;
        }
    }
}
