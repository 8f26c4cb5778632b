using ZallaRen.Analytics.Analyses;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// Represents a variable containing a <see cref="MarkerStyle"/>.
    /// </summary>
    public class MarkerStyleVariable : EnumVariable<MarkerStyle>
    {
        /// <summary>
        /// Gets the name of the variable type as written in the project2document XML schema.
        /// </summary>
        public override string TypeName
        {
            get
            {
                return "Marker style";
            }
        }

        /// <summary>
        /// Gets the type of the variable as defined in the <see cref="VariableType"/> enum.
        /// </summary>
        public override VariableType InstanceType
        {
            get { return VariableType.MarkerStyle; }
        }
    }
}
