using ZallaRen.Analytics.Analyses;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// Represents a variable containing a <see cref="LineDashStyle"/>.
    /// </summary>
    public class LineStyleVariable : EnumVariable<LineDashStyle>
    {
        /// <summary>
        /// Gets the name of the variable type as written in the project2document XML schema.
        /// </summary>
        public override string TypeName
        {
            get
            {
                return "Line style";
            }
        }

        /// <summary>
        /// Gets the type of the variable as defined in the <see cref="VariableType"/> enum.
        /// </summary>
        public override VariableType InstanceType
        {
            get { return VariableType.LineStyle; }
        }
    }
}
