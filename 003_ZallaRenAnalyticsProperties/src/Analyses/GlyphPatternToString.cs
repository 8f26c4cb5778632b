/*
 * Maps each GlyphPattern value to the display label shown for it and throws for any value it does
 * not list.
 */
using System;

namespace ZallaRen.AnalyticsProperties.Analyses;

public static class GlyphPatternToString
{
    public static string Convert(GlyphPattern pattern)
    {
        // Labels do not follow the member names: PolkaDot gives "Polka", GridStraigth gives "Grid
        // 2" and Chess gives "Checker". An undefined value, such as an integer cast to
        // GlyphPattern, reaches the discard arm and throws InvalidOperationException.
        return pattern switch
        {
            GlyphPattern.None => "None",
            GlyphPattern.PolkaDot => "Polka",
            GlyphPattern.Grid => "Grid",
            GlyphPattern.GridStraigth => "Grid 2",
            GlyphPattern.LinesHorizontal => "Horizontal Stripes",
            GlyphPattern.LinesVertical => "Vertical Stripes",
            GlyphPattern.LinesDiagonal => "Diagonal Stripes",
            GlyphPattern.LinesDiagonalFlipped => "Diagonal Stripes 2",
            GlyphPattern.Chess => "Checker",
            _ => throw new InvalidOperationException(
                $"{nameof(GlyphPattern)} of type {pattern} is not supported!"),
        };
    }
}
