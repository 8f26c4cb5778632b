/*
 * A text template whose TextAlignment has a dynamic default of Center in every constructor,
 * optionally with a font built for a given weight.
 */
using System.Windows;

namespace ZallaRen.Analytics.Analyses.BarChart
{
    public class TitleTemplateProperties : TextTemplateProperties<FontTemplateProperties>
    {
        public TitleTemplateProperties() : base(TextAlignment.Center) { }
        public TitleTemplateProperties(FontWeight fontWeight) : base(new FontTemplateProperties(fontWeight), TextAlignment.Center) { }
        protected TitleTemplateProperties(FontTemplateProperties font) : base(font, TextAlignment.Center) { }
    }
}
