/*
 * Holds the fill and forecast fill colors for one pie slice, chosen by the slice index. Until set,
 * both color properties hold default(Color), while GetDefaultValue supplies a palette color picked
 * by index modulo 8, with the forecast variant made more transparent. HasDefaultValue and
 * GetDefaultValue must agree on the same two property names, and two string source properties name
 * variable sources that target each color.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using System;
using System.Windows.Media;

namespace ZallaRen.WpfClient.Analyses.PieChart
{
    [ManuscriptGenerator]
    public class SliceTemplateProperties : PropertyChangedBase, IPropertyDefault, ISliceTemplate
    {
        /// <summary>
        /// Fixed at construction and read only by GetTemplateColor, so a given index always maps to
        /// the same palette entry.
        /// </summary>
        private readonly int m_index;

        /// <summary>
        /// Starting values only; the palette color is not applied here but returned from
        /// GetDefaultValue.
        /// </summary>
        private GradientColor m_gradientColor = new GradientColor(default(Color));
        private GradientColor m_forecastGradientColor = new GradientColor(default(Color));

        private string m_gradientColorSource;
        private string m_forecastGradientColorSource;

        public SliceTemplateProperties(int index)
        {
            m_index = index;
        }

        [ManuscriptNestedProperty(TreatAsValueType = true, Default = "White", IsStyle = true)]
        public GradientColor GradientColor
        {
            set { this.UpdateProperty(ref m_gradientColor, value, nameof(GradientColor)); }
            get { return m_gradientColor; }
        }

        [ManuscriptNestedProperty(TreatAsValueType = true, Default = "White", IsStyle = true)]
        public GradientColor ForecastGradientColor
        {
            set { this.UpdateProperty(ref m_forecastGradientColor, value, nameof(ForecastGradientColor)); }
            get { return m_forecastGradientColor; }
        }

        /// <summary>
        /// Lists exactly the names GetDefaultValue handles; any other name would make that method
        /// throw.
        /// </summary>
        public bool HasDefaultValue(string propertyName)
        {
            return propertyName == nameof(GradientColor) ||
                   propertyName == nameof(ForecastGradientColor);
        }

        public object GetDefaultValue(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(GradientColor):
                    return new GradientColor(this.GetTemplateColor());

                case nameof(ForecastGradientColor):
                    // WPF Color subtraction works per channel, so removing the 128-alpha, zero-RGB
                    // HalfTransparent keeps the RGB values and lowers alpha from 255 to about 127.
                    return new GradientColor(this.GetTemplateColor() - HalfTransparent);

                default:
                    // Callers should check HasDefaultValue first; every unknown name ends here.
                    throw new ArgumentOutOfRangeException("propertyName", propertyName, "No default.");
            }
        }

        private Color GetTemplateColor()
        {
            // Cycles through seven palette entries plus black: index 9 gives 9 % 8 = 1,
            // TemplateColor2, and index 7 reaches the default branch and gets black. A negative
            // index yields a negative remainder in C#, such as -1, which also falls to black.
            switch (m_index % 8)
            {
                case 0:
                    return TemplateColor1;

                case 1:
                    return TemplateColor2;

                case 2:
                    return TemplateColor3;

                case 3:
                    return TemplateColor4;

                case 4:
                    return TemplateColor5;

                case 5:
                    return TemplateColor6;

                case 6:
                    return TemplateColor7;

                default:
                    return Colors.Black;
            }
        }

        /// <summary>
        /// Names a variable source whose target, per VariableTargets, is GradientColor; the literal
        /// name passed by the setter must stay in step with the property name.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(GradientColor) })]
        public string GradientColorSource
        {
            get { return m_gradientColorSource; }
            set { this.UpdateProperty(ref m_gradientColorSource, value, "GradientColorSource"); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ForecastGradientColor) })]
        public string ForecastGradientColorSource
        {
            get { return m_forecastGradientColorSource; }
            set { this.UpdateProperty(ref m_forecastGradientColorSource, value, "ForecastGradientColorSource"); }
        }

        private static readonly Color TemplateColor1 = (Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFBB272E");
        private static readonly Color TemplateColor2 = (Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF2769BB");
        private static readonly Color TemplateColor3 = (Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFAfBB27");
        private static readonly Color TemplateColor4 = (Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFBB7927");
        private static readonly Color TemplateColor5 = (Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF3E27BB");
        private static readonly Color TemplateColor6 = (Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF27BB5B");
        private static readonly Color TemplateColor7 = (Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF9627BB");

        /// <summary>
        /// Alpha 128 with zero RGB, used only as the value subtracted in the forecast default.
        /// </summary>
        private static readonly Color HalfTransparent = System.Windows.Media.Color.FromArgb(128, 0, 0, 0);
    }
}
