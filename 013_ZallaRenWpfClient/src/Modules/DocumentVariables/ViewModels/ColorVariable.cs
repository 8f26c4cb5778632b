/*
 * A document variable holding one color, white by default. It matches either an equal color or a
 * gradient whose start color equals it. It hands its value out as a plain color, or wrapped in a
 * new gradient when the caller asks for a gradient type.
 */
using System.Windows.Media;
using ZallaRen.Analytics.Document;
using ZallaRen.WpfClient.Analyses;

namespace ZallaRen.WpfClient.Modules.DocumentVariables.ViewModels
{
    public class ColorVariable : DocumentVariable
    {
        [ManuscriptProperty("Color")]
        public Color Color
        {
            get => m_color;
            set => UpdateProperty(ref m_color, value);
        }

        public override string TypeName
        {
            get { return "Color"; }
        }

        private Color m_color = Colors.White;

        public override bool Matches(object o)
        {
            bool fResult;
            // A gradient matches on its start color alone, so its other settings are ignored.
            if (o is GradientColor mc)
                fResult = (mc.StartColor == Color);
            else if (o is Color co)
                fResult = (co == m_color);
            else
                fResult = false;
            return fResult;
        }

        public override VariableType InstanceType => VariableType.Color;

        public override object ValueFromField(System.Type type, string field)
        {

            // If the wanted type is a gradient, wrap the color in a gradient
            // color
            if (type == typeof (GradientColor))
                return new GradientColor(Color);
            // For any other requested type, the plain color is returned and the field name is not
            // consulted.
            return Color;
        }
    }
}
