/*
 * Describes one regressor in a VAR model: its type, lag, index, integration order, differencing
 * count and data vector, plus an estimated coefficient and test statistics that are filled in
 * later. Equality and hashing cover the index, vector, integration order, coefficient, lag and
 * type, but not Differenced or the statistics. The copy constructor and ChangeVector create new
 * instances that carry over only part of this state.
 */
using ZallaRen.Numerical;

namespace ZallaRen.Analytics.Econometrics
{
    public class VectorAutoregressionVariableMetadata
    {
        public VectorAutoregressionVariableMetadata(VariableType variableType, int lag, ZallaRen.Numerical.Vector vector, int variableIndex = 0, IntegrationOrder order = IntegrationOrder.Level, int differenced = 0)
        {
            VariableType = variableType;
            this.Lag = lag;
            IntegrationOrder = order;
            Vector = vector;
            VariableIndex = variableIndex;
            Differenced = differenced;
        }

        /// <summary>
        /// Copies the descriptive fields and takes the original's Vector; in the copy, Differenced
        /// stays 0, Coefficient stays null and the statistics stay 0.
        /// </summary>
        public VectorAutoregressionVariableMetadata(VectorAutoregressionVariableMetadata original)
        {
            VariableType = original.VariableType;
            Lag = original.Lag;
            IntegrationOrder = original.IntegrationOrder;
            Vector = original.Vector;
            VariableIndex = original.VariableIndex;
        }

        public int VariableIndex { get; }

        public int Differenced { get; }

        public ZallaRen.Numerical.Vector Vector { get; }

        public IntegrationOrder IntegrationOrder { get; }

        /// <summary>
        /// Settable and part of both Equals and GetHashCode, so assigning it changes the hash; a
        /// hashed collection that already holds the instance will not find it under the new hash.
        /// </summary>
        public double? Coefficient { get; set; }

        public int Lag { get; }

        public VariableType VariableType { get; }

        /// <summary>
        /// Only code in the same assembly can set the statistics, and they default to 0.
        /// </summary>
        public double StandardDeviation { get; internal set; }

        public double PValue { get; internal set; }

        public double TValue { get; internal set; }

        /// <summary>
        /// A null Vector contributes 0 and a null Coefficient hashes to 0, so metadata without an
        /// estimate still hashes consistently with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            // ReSharper disable NonReadonlyMemberInGetHashCode
            return ((((VariableIndex.GetHashCode() * 397 ^ (Vector?.GetHashCode() ?? 0)) * 397 ^
                    IntegrationOrder.GetHashCode()) * 397 ^
                    Coefficient.GetHashCode()) * 397 ^
                   Lag) * 397 ^
                   (int)VariableType;

            // ReSharper restore NonReadonlyMemberInGetHashCode
        }

        protected bool Equals(VectorAutoregressionVariableMetadata other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            // object.Equals treats two null Vectors as equal, and Differenced and the statistics
            // are ignored.
            return VariableIndex == other.VariableIndex && 
                   object.Equals(this.Vector, other.Vector) && 
                   object.Equals(this.IntegrationOrder, other.IntegrationOrder) && 
                   this.Coefficient.Equals(other.Coefficient) &&
                   this.Lag == other.Lag &&
                   this.VariableType == other.VariableType;
        }

        public override bool Equals(object obj)
        {
            return obj is VectorAutoregressionVariableMetadata metadata && Equals(metadata);
        }

        public static bool operator ==(VectorAutoregressionVariableMetadata first, object second)
        {
            // Because second is typed object, comparing against any type compiles and goes through
            // Equals(object), which returns false for anything that is not this metadata type.
            return ReferenceEquals(first, null) ? ReferenceEquals(second, null) : first.Equals(second);
        }

        public static bool operator !=(VectorAutoregressionVariableMetadata first, object second)
        {
            return !(first == second);
        }

        public VectorAutoregressionVariableMetadata ChangeVector(ZallaRen.Numerical.Vector vector)
        {
            // Keeps type, lag, index and integration order with the new vector; Differenced resets
            // to 0, and Coefficient and the statistics are not carried over.
            return new VectorAutoregressionVariableMetadata(VariableType, this.Lag, vector, VariableIndex, IntegrationOrder);
        }
    }
}
