/*
 * A document variable whose value is a single gradient color, exposed as a nested property that is
 * treated as a value type. It matches a plain color only when the gradient is drawn solid with
 * that start color. It compares a gradient argument with Equals.
 */
using System.Windows.Media;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Document;
using ZallaRen.WpfClient.Analyses;

namespace ZallaRen.WpfClient.Modules.DocumentVariables.ViewModels
{
    public class GradientVariable : DocumentVariable
    {
        private GradientColor m_gradientColor = new GradientColor();
        [ManuscriptNestedProperty(TreatAsValueType = true)]
        public GradientColor GradientColor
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
            get { return "Gradient"; }
        }

        public override VariableType InstanceType => VariableType.Gradient;

        public override bool Matches(object o)
        {
            bool result;

            if (o is Color cCol)
            {
                // A plain color can only stand for a solid gradient, so any other style never
                // matches it, even with the same start color.
                result = (GradientColor.Style == ColorDrawingStyle.Solid
                          && GradientColor.StartColor == cCol);
            }
             else if (o is GradientColor gc)
            { 
                result = GradientColor.Equals(gc);
            }
            else
                result = false;
            return result;
        }

        public override object ValueFromField(System.Type type, string field)
        {
            // Always returns the whole gradient, whatever type or field is asked for.
            return GradientColor;
        }
    }
}
