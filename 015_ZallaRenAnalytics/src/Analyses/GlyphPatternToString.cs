/*
 * Maps each GlyphPattern value to the label shown for it; labels differ from member names, e.g.
 * PolkaDot gives "Polka" and Chess gives "Checker".
 */
namespace ZallaRen.Analytics.Analyses
{
    using System;


    public static class GlyphPatternToString
    {
        public static string Convert(GlyphPattern pattern)
        {
            switch (pattern)
            {
                case GlyphPattern.None:
                    return "None";

                case GlyphPattern.PolkaDot:
                    return "Polka";

                case GlyphPattern.Grid:
                    return "Grid";

                case GlyphPattern.GridStraigth:
                    return "Grid 2";

                case GlyphPattern.LinesHorizontal:
                    return "Horizontal Stripes";

                case GlyphPattern.LinesVertical:
                    return "Vertical Stripes";

                case GlyphPattern.LinesDiagonal:
                    return "Diagonal Stripes";

                case GlyphPattern.LinesDiagonalFlipped:
                    return "Diagonal Stripes 2";

                case GlyphPattern.Chess:
                   return "Checker";

                default:
                    // Any value without a case, such as a new enum member or an integer cast to
                    // GlyphPattern, throws here; the message is formatted with the invariant
                    // culture so it does not vary by locale.
                    throw new InvalidOperationException(
                        FormattableString.Invariant($@"{nameof(GlyphPattern)} of type {pattern} is not supported!"));
            }
        }
    }
}
