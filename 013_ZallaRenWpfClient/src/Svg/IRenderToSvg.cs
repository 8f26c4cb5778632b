/*
 * Saves a XAML object to an SVG file and returns a string.
 */
#nullable enable
namespace ZallaRen.WpfClient.Svg
{
    public interface IRenderToSvg
    {
        string SaveToFile(object xaml);
    }
}
