/*
 * Holds a double variable. Matches converts the other value with the invariant culture and treats
 * two NaN values as equal, which == alone never does.
 */
using System;
using System.Globalization;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// Variable containing a decimal value.
    /// </summary>
    public class DecimalVariable : PrimitiveVariable<double>
    {
        /// <inheritdoc/>
        public override string TypeName
        {
            get
            {
                return "Decimal";
            }
        }

        /// <inheritdoc/>
        public override bool Matches(object o)
        {
            double other = Convert.ToDouble(o, CultureInfo.InvariantCulture);
            return (this.Value == other) || (double.IsNaN(this.Value) && double.IsNaN(other));
        }

        /// <inheritdoc/>
        public override VariableType InstanceType
        {
            get { return VariableType.Decimal; }
        }

        public override object ValueFromField(Type type, string field)
        {
            // Convert.ChangeType rounds to even when the target is integral, so a value of 2.5
            // requested as int yields 2 and 3.5 yields 4.
            return Convert.ChangeType(Value, type, CultureInfo.InvariantCulture);
        }
    }
}
