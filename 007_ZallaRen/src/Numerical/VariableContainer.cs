using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.DataSeries;
using ZallaRen.Numerical.Matrices;
using ZallaRen.Common.Extensions;

namespace ZallaRen.Numerical
{
    /// <summary>
    /// Provides a type to represent an integration variable
    /// </summary>
    public class VariableContainer
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="integrationOrder">integration order</param>
        /// <param name="vector">array of value</param>
        /// <param name="lag">lag</param>
        public VariableContainer(Vector vector, int integrationOrder, int lag)
        {
            // The values are stored as given, together with their integration order and lag.
            IntegrationOrder = integrationOrder;
            Vector = vector;
            Lag = lag;
        }

        /// <summary>
        /// Gets the lag
        /// </summary>
        public int Lag { get; }

        /// <summary>
        /// gets vector
        /// </summary>
        public Vector Vector { get; }

        /// <summary>
        /// integration order
        /// </summary>
        public int IntegrationOrder { get; }
    }
}
