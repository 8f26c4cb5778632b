/*
 * Maps each GlyphPattern value to a fixed English display label, such as PolkaDot to "Polka" and
 * Chess to "Checker". Any value outside the nine listed cases throws InvalidOperationException,
 * including an integer cast to the enum.
 */
using System;

namespace ZallaRen.AnalyticsProperties.Analyses;

public static class GlyphPatternToString
{
    public static string Convert(GlyphPattern pattern)
    {
        // The labels are literal strings, so renaming an enum member leaves its label unchanged.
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
            _ => throw new InvalidOperationException(FormattableString.Invariant($"{nameof(GlyphPattern)} of type {pattern} is not supported!")),
        };
    }
}
