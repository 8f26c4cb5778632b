/*
 * Text settings for a chart's main title, centred by both constructors; the public one supplies a
 * bold font, while subclasses can pass their own font.
 */
using ZallaRen.Analytics.Document;
using System.Windows;
using System.Windows.Controls;

namespace ZallaRen.Analytics.Analyses.BarChart
{
    public class MainTitleProperties : TextProperties
    {

        public MainTitleProperties() : base(new FontProperties(FontWeights.Bold), TextAlignment.Center)
        {
        }
        
        protected MainTitleProperties(FontProperties font)
            : base(font, TextAlignment.Center)
        {
        }
    }
}
