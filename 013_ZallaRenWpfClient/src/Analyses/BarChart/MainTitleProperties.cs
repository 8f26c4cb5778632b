/*
 * Text settings for a main title. The public constructor supplies a bold font, and both
 * constructors fix Center as the alignment default.
 */
using System.Windows;

namespace ZallaRen.WpfClient.Analyses.BarChart
{
    public class MainTitleProperties : TextProperties
    {
        public MainTitleProperties() : base(new FontProperties(FontWeights.Bold), TextAlignment.Center)
        {
        }

        protected MainTitleProperties(FontProperties font) : base(font, TextAlignment.Center)
        {
        }
    }
}
