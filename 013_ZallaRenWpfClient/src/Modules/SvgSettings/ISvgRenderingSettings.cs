/*
 * SVG settings listing fonts not to vectorize, with a check for the default list and a reset to
 * it.
 */
using System.Collections.Generic;

namespace ZallaRen.WpfClient.Modules.SvgSettings
{
    public interface ISvgRenderingSettings
    {
        IEnumerable<string> FontsNotToVectorize { get; set; }
        bool IsFontsNotToVectorizeDefault { get; }
        void ResetFontsNotToVectorize();
    }
}
