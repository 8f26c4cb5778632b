/*
 * Holds a bool variable. Matches converts the other value with Convert.ToBoolean under the
 * invariant culture, so a string such as "True" or any nonzero number matches a true value, and a
 * null argument counts as false.
 */
using System;
using System.Globalization;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// Variable containing a boolean value.
    /// </summary>
    public class BooleanVariable : PrimitiveVariable<bool>
    {
        /// <inheritdoc/>
        public override string TypeName
        {
            get
            {
                return "Boolean";
            }
        }

        /// <inheritdoc/>
        public override bool Matches(object o)
        {
            return this.Value == Convert.ToBoolean(o, CultureInfo.InvariantCulture);
        }

        /// <inheritdoc/>
        public override VariableType InstanceType
        {
            get { return VariableType.Boolean; }
        }
    }
}
