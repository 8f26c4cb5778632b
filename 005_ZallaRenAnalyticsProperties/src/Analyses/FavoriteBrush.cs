/*
 * Describes a saved brush: its colors as unparsed strings, plus drawing style, gradient angle and
 * stops, center point, glyph pattern, and two bookkeeping values, Popularity and Pinned. It is
 * serializable and converts through FavoriteBrushTypeConverter. Every property has a public
 * setter, so code that needs an independent value calls Copy. FavoriteBrushComparer decides, by
 * DrawingStyle, which of these fields make two instances equal.
 */
using SerializableAttribute = System.SerializableAttribute;

namespace ZallaRen.AnalyticsProperties.Analyses
{
    using System.ComponentModel;

    [Serializable]
    [TypeConverter(typeof(FavoriteBrushTypeConverter))]
    public class FavoriteBrush
    {
        public FavoriteBrush(
            string startColor,
            string endColor,
            ColorDrawingStyle drawingStyle,
            double angle,
            double gradientStopStart,
            double gradientStopEnd,
            int popularity,
            bool pinned,
            double pointX,
            double pointY,
            GlyphPattern pattern)
        {
            StartColor = startColor;
            EndColor = endColor;
            DrawingStyle = drawingStyle;
            Angle = angle;
            GradientStopStart = gradientStopStart;
            GradientStopEnd = gradientStopEnd;
            Popularity = popularity;
            Pinned = pinned;
            PointX = pointX;
            PointY = pointY;
            Pattern = pattern;
        }

        /// <summary>
        /// Builds a plain solid brush: both color strings get the same value, the stops span 0 to
        /// 1, and the center sits at 0.5, 0.5. Pattern is not assigned, so it keeps its type's
        /// default.
        /// </summary>
        public FavoriteBrush(string color)
        {
            StartColor = color;
            EndColor = color;
            DrawingStyle = ColorDrawingStyle.Solid;
            Angle = 0.0;
            GradientStopStart = 0.0;
            GradientStopEnd = 1.0;
            Popularity = 0;
            Pinned = false;
            PointX = 0.5;
            PointY = 0.5;
        }

        public string StartColor { get; set; }
        public string EndColor { get; set; }
        public ColorDrawingStyle DrawingStyle { get; set; }
        public double Angle { get; set; }
        public double GradientStopStart { get; set; }
        public double GradientStopEnd { get; set; }
        public int Popularity { get; set; }
        public bool Pinned { get; set; }
        public double PointX { get; set; }
        public double PointY { get; set; }
        public GlyphPattern Pattern { get; set; }

        /// <summary>
        /// Passes every property, Popularity and Pinned included, through the full constructor. The
        /// copy matches field for field, and later setter calls on one instance leave the other
        /// unchanged.
        /// </summary>
        public FavoriteBrush Copy()
        {
            return new FavoriteBrush(
                StartColor,
                EndColor,
                DrawingStyle,
                Angle,
                GradientStopStart,
                GradientStopEnd,
                Popularity,
                Pinned,
                PointX,
                PointY,
                Pattern);
        }
    }
}
