/*
 * Immutable record of one VAR coefficient: the equation it belongs to, the variable's vector index
 * and lag, its variable type, its integration order and a numeric value. One constructor takes
 * every field, one takes everything but the value, and one copies another coefficient with a new
 * value. Equality and hashing use only the vector index, the lag and the value.
 */
using ZallaRen.Numerical;
namespace ZallaRen.Analytics.Econometrics
{
    public class VectorAutoregressionCoefficient
    {
        public VectorAutoregressionCoefficient(int lag, int vector, double value, int equation, VariableType variableType, ZallaRen.Numerical.IntegrationOrder integrationOrder)
        {
            VectorIndex = vector;
            Lag = lag;
            Value = value;
            Equation = equation;
            this.VariableType = variableType;
            IntegrationOrder = integrationOrder;
        }

        /// <summary>
        /// Value is not assigned here, so it keeps the double default of 0.
        /// </summary>
        public VectorAutoregressionCoefficient(int lag, int vector, int equation, VariableType variableType, ZallaRen.Numerical.IntegrationOrder integrationOrder)
        {
            VectorIndex = vector;
            Lag = lag;
            Equation = equation;
            this.VariableType = variableType;
            IntegrationOrder = integrationOrder;
        }

        /// <summary>
        /// Copies every identifying field from coefficient and replaces only Value, so a slot built
        /// without a value can get one while the original stays unchanged.
        /// </summary>
        public VectorAutoregressionCoefficient(VectorAutoregressionCoefficient coefficient, double value)
        {
            VectorIndex = coefficient.VectorIndex;
            Lag = coefficient.Lag;
            Equation = coefficient.Equation;
            this.VariableType = coefficient.VariableType;
            IntegrationOrder = coefficient.IntegrationOrder;
            Value = value;
        }

        public ZallaRen.Numerical.IntegrationOrder IntegrationOrder { get; }

        public int Equation { get; }

        public VariableType VariableType { get; }

        public int VectorIndex { get; }

        public int Lag { get; }

        public double Value { get; }

        public static bool operator ==(VectorAutoregressionCoefficient left, VectorAutoregressionCoefficient right)
        {
            // Two null references are equal, and a null left with a non-null right is not;
            // otherwise the instance Equals decides.
            return ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right);
        }

        public static bool operator !=(VectorAutoregressionCoefficient left, VectorAutoregressionCoefficient right)
        {
            return !(left == right);
        }

        protected bool Equals(VectorAutoregressionCoefficient other)
        {
            // Equation, VariableType and IntegrationOrder are not compared, so coefficients from
            // different equations with the same vector index, lag and value count as equal; Value
            // goes through double.Equals, under which NaN equals NaN.
            return !ReferenceEquals(other, null) && VectorIndex == other.VectorIndex && Lag == other.Lag && Value.Equals(other.Value);
        }

        public override bool Equals(object obj)
        {
            return obj is VectorAutoregressionCoefficient coefficient && Equals(coefficient);
        }

        public override int GetHashCode()
        {
            // Combines the same three fields that Equals compares, using the multiplier 397, so
            // equal instances get equal hashes.
            return ((VectorIndex.GetHashCode() * 397) ^ Lag.GetHashCode()) * 397 ^ Value.GetHashCode();
        }
    }
}
