/*
 * Holds an int variable. Matches converts the other value with Convert.ToInt32 and reports no
 * match instead of failing when that value lies outside the int range.
 */
using System;
using System.Globalization;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// Variable containing an integer value.
    /// </summary>
    public class IntegerVariable : PrimitiveVariable<int>
    {
        /// <inheritdoc/>
        public override string TypeName
        {
            get
            {
                return "Integer";
            }
        }

        /// <inheritdoc/>
        public override bool Matches(object o)
        {
            try
            {
                return this.Value == Convert.ToInt32(o);
            }
            catch (OverflowException)
            {
                // A long of 3000000000 overflows int, so it simply does not match; other
                // conversion errors are not caught here.
                return false;
            }
        }

        /// <inheritdoc/>
        public override VariableType InstanceType
        {
            get { return VariableType.Integer; }
        }

        public override object ValueFromField(Type type, string field)
        {
            return Convert.ChangeType(Value, type, CultureInfo.InvariantCulture);
        }
    }
}
