/*
 * Holds a string variable. Matches converts the other value with the invariant culture, so 1.5
 * compares as "1.5" under any current culture, and a null argument becomes an empty string before
 * the ordinal comparison.
 */
using System;
using System.Globalization;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// Variable containing a string value.
    /// </summary>
    public class TextVariable : PrimitiveVariable<string>
    {
        /// <inheritdoc/>
        public override string TypeName
        {
            get
            {
                return "Text";
            }
        }

        /// <inheritdoc/>
        public override bool Matches(object o)
        {
            return this.Value == Convert.ToString(o, CultureInfo.InvariantCulture);
        }

        /// <inheritdoc/>
        public override VariableType InstanceType
        {
            get { return VariableType.Text; }
        }
    }
}
