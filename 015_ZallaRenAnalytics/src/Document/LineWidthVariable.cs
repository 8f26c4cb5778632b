using System;
using System.Globalization;
using ZallaRen.Analytics.Analyses;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// A variable representing a line width.
    /// </summary>
    public class LineWidthVariable : PrimitiveVariable<double>
    {
        /// <summary>
        /// Gets the name of the variable type as written in the project2document XML schema.
        /// </summary>
        public override string TypeName
        {
            get
            {
                return "Line width";
            }
        }

        /// <inheritdoc/>
        public override bool Matches(object o)
        {
            double other = Convert.ToDouble(o, CultureInfo.InvariantCulture);
            return (this.Value == other) || (double.IsNaN(this.Value) && double.IsNaN(other));
        }

        /// <summary>
        /// Gets the type of the variable as defined in the <see cref="VariableType"/> enum.
        /// </summary>
        public override VariableType InstanceType
        {
            get { return VariableType.LineWidth; }
        }
    }
}
