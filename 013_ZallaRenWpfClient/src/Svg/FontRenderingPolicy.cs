/*
 * Chooses how fonts render in SVG: selectively, always as text, or always vectorized.
 */
#nullable enable
namespace ZallaRen.WpfClient.Svg
{
    public enum FontRenderingPolicy
    {
        Selective,
        AlwaysText,
        AlwaysVectorize
    }
}
