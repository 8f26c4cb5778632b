/*
 * A document variable whose value is a gradient color named PatternColor. A plain color matches
 * only a solid pattern with that start color. A gradient argument is compared with the == operator
 * rather than Equals.
 */
using System.Windows.Media;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Document;
using ZallaRen.WpfClient.Analyses;

namespace ZallaRen.WpfClient.Modules.DocumentVariables.ViewModels
{
    public class PatternVariable : DocumentVariable
    {
        private GradientColor m_gradientColor = new GradientColor();

        [ManuscriptNestedProperty(TreatAsValueType = true)]
        public GradientColor PatternColor
        {
            get
            {
                return m_gradientColor;
            }
            set
            {
                UpdateProperty(ref m_gradientColor, value);
            }
        }

        public override string TypeName
        {
            get { return "Pattern"; }
        }

        public override VariableType InstanceType => VariableType.Pattern;

        public override bool Matches(object o)
        {
            bool fResult;
            if (o is Color c)
            {
                // A plain color can only stand for a solid pattern, so non-solid styles never
                // match it.
                fResult = (PatternColor.Style == ColorDrawingStyle.Solid
                           && PatternColor.StartColor == c);
            }
            else
            {

                // Anything that is neither a Color nor a GradientColor, including null, does not
                // match.
                if (o is GradientColor gc)
                    fResult = (PatternColor == gc);
                else
                    fResult = false;
            }
            return fResult;
        }

        public override object ValueFromField(System.Type type, string field)
        {
            // Returns the whole pattern color for every requested type and field.
            return PatternColor;
        }
    }
}
