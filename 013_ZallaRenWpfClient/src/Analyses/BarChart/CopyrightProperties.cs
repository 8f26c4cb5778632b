using System.Windows;

namespace ZallaRen.WpfClient.Analyses.BarChart
{
    public class CopyrightProperties : TextProperties
    {
        public CopyrightProperties() : base(TextAlignment.Right) { }

        protected CopyrightProperties(FontProperties font) : base(font, TextAlignment.Right) { }
    }
}
