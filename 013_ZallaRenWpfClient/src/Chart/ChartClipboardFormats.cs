/*
 * Flags for the clipboard formats a chart copy can produce. Each format has its own bit, so
 * formats can be combined and tested with bitwise operations.
 */
using System;
using System.Windows;

namespace ZallaRen.WpfClient.Chart
{
    [Flags]
    public enum ChartClipboardFormats
    {
        Emf = 1,
        Wmf = 2,
        Ole = 4,
        Bitmap = 8,
        Svg = 16,
        Style = 32,
        Ornament = 64,
        ImageAndLink = 128,
        /// <summary>
        /// Emf plus Ole, value 5.
        /// </summary>
        RestrictedOle = Emf | Ole,
        /// <summary>
        /// Emf, Wmf and Ole together, value 7.
        /// </summary>
        FullOle = Emf | Wmf | Ole,
    }
}
