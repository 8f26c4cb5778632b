/*
 * Draws and later recognises an invisible text mark that carries an index into a MetaList. Draw
 * writes the prefix plus the index in Courier New, with a near-zero font size and an almost fully
 * transparent brush. IsMetaPoint spots such marks among SVG text elements by their font family,
 * zero font size, fill colour and prefix. GetIndex then reads the number back.
 */
using ZallaRen.WpfClient.Svg.Interactive;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;

namespace ZallaRen.WpfClient.Svg.Interactive
{
    public sealed class MetaPoint
    {
        public const string TextPrefix = "---MetaPoint---";
        public const string TypefaceName = "Courier New";
        private int m_Index;
        private Point m_Point;

        public MetaPoint(int index, Point point)
        {
            m_Index = index;
            m_Point = point;
        }

        /// <summary>
        /// Draws the meta point mark
        /// </summary>
        public void Draw(DrawingContext context)
        {
            var text = TextPrefix + m_Index.ToString();
            var typeface = GetTypeface();
            // The em size of 0.000001 and the brush's alpha of 1 out of 255 keep the mark from
            // being seen while it still reaches the output as text.
            var formattedText = new FormattedText(text, CultureInfo.InvariantCulture, System.Windows.FlowDirection.LeftToRight, typeface, 0.000001d, Brush, 1.25d);
            context.DrawText(formattedText, m_Point);
        }

        private static readonly SolidColorBrush Brush = new SolidColorBrush(Color.FromArgb(1, 2, 3, 4));

        private static Typeface Typeface;

        /// <summary>
        /// The typeface is created once and cached; if construction throws, the error is written to
        /// debug output and rethrown, and the cache stays null, so the next call tries again.
        /// </summary>
        public static Typeface GetTypeface()
        {
            if (Typeface == null)
            {
                try
                {
                    Typeface = new Typeface(TypefaceName);
                }
                catch (Exception e)
                {
                    System.Diagnostics.Debug.WriteLine(e.Message);
                    throw;
                }
            }

            return Typeface;
        }

        public static bool IsMetaPoint(XElement element)
        {
            var fontFamilyAttribute = element.Attribute("font-family");
            if (fontFamilyAttribute != null && fontFamilyAttribute.Value == TypefaceName)
            {
                var fontSizeAttribute = element.Attribute("font-size");
                if (fontSizeAttribute != null && fontSizeAttribute.Value == "0")
                {
                    var fillAttribute = element.Attribute("fill");
                    // When ClearType is active: #010203
                    // When ClearType is not active: #020304
                    if (fillAttribute != null && (fillAttribute.Value == "#020304" || fillAttribute.Value == "#010203"))
                    {
                        return element.Value.StartsWith(TextPrefix, StringComparison.InvariantCulture);
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Expects an element IsMetaPoint has accepted: for "---MetaPoint---12" it skips the 15
        /// prefix characters and parses "12" into 12; any other suffix makes int.Parse throw.
        /// </summary>
        public static int GetIndex(XElement element)
        {
            var value = element.Value;
            var prefixLength = TextPrefix.Length;
            return int.Parse(value.Substring(prefixLength, value.Length - prefixLength));
        }
    }
}
