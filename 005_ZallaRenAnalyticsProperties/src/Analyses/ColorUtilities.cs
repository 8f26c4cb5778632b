/*
 * Holds seven fixed, fully opaque template colors, parsed once when the type initializes. It also
 * has a helper that parses any WPF color string and one that fades a color.
 */
using System.Windows.Media;

namespace ZallaRen.AnalyticsProperties.Analyses
{
    internal static class ColorUtilities
    {
        public static readonly Color TemplateColor1 = Parse("#FFBB272E");
        public static readonly Color TemplateColor2 = Parse("#FF2769BB");
        public static readonly Color TemplateColor3 = Parse("#FFAfBB27");
        public static readonly Color TemplateColor4 = Parse("#FFBB7927");
        public static readonly Color TemplateColor5 = Parse("#FF3E27BB");
        public static readonly Color TemplateColor6 = Parse("#FF27BB5B");
        public static readonly Color TemplateColor7 = Parse("#FF9627BB");

        public static Color Parse(string s)
        {
            // ColorConverter returns object, so the cast unboxes the parsed Color. Text that the
            // converter cannot read throws.
            return (Color)ColorConverter.ConvertFromString(s);
        }

        private static readonly Color HalfTransparent = Color.FromArgb(128, 0, 0, 0);

        /// <summary>
        /// Color subtraction works channel by channel. The subtrahend has zero RGB, so only alpha
        /// drops, for example from an opaque 255 to about 127.
        /// </summary>
        public static Color MakeHalfTransparent(this Color color)
        {
            return color - HalfTransparent;
        }
    }
}
