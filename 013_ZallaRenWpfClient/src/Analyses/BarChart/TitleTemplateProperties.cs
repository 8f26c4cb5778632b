/*
 * Title text settings over a FontTemplateProperties font. Every constructor gives TextAlignment a
 * dynamic default of Center, and one also builds the font from a given weight.
 */
using System.Windows;

namespace ZallaRen.WpfClient.Analyses.BarChart
{
    public class TitleTemplateProperties : TextTemplateProperties<FontTemplateProperties>
    {
        public TitleTemplateProperties() : base(TextAlignment.Center)
        {
        }
        
        public TitleTemplateProperties(FontWeight fontWeight) : base(new FontTemplateProperties(fontWeight), TextAlignment.Center)
        {
        }

        protected TitleTemplateProperties(FontTemplateProperties font) : base(font, TextAlignment.Center)
        {
        }
    }
}
