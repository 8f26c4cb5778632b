using System;
using System.Threading.Tasks;
using System.Windows.Media;
using System.Xml.Linq;

namespace ZallaRen.WpfClient.Svg.Interactive
{
    /// <summary>
    /// Makes a rendered chart's SVG interactive as its configuration asks: with <see cref="SvgTransformerConfig.Animate"/>
    /// the chart fades in when shown. The per-point markers of the chart view layer (values on
    /// hover, line animation) are of the chart views left out, so there is nothing for hover to show.
    /// </summary>
    public sealed class SvgTransformer
    {
        private static readonly XNamespace SvgNamespace = "http://www.w3.org/2000/svg";

        public SvgTransformerConfig Config { get; } = new();

        public bool ShowDataPointValuesOnHover => Config.ShowValuesOnHover;

        /// <summary>
        /// Called for each visual that becomes a drawing; the markers would be taken from it.
        /// </summary>
        public static void GetDrawingFromXamlVisualCallback(Visual visual, Drawing drawing)
        {
        }

        /// <summary>
        /// Called for each SVG element that the renderer makes of a drawing.
        /// </summary>
        public void SvgRendererElementCallback(XElement element, Drawing drawing)
        {
        }

        public Task Transform(XElement svg)
        {
            if (Config.Animate)
            {
                svg.Add(new XElement(SvgNamespace + "animate",
                    new XAttribute("attributeName", "opacity"),
                    new XAttribute("from", "0"),
                    new XAttribute("to", "1"),
                    new XAttribute("dur", "1s"),
                    new XAttribute("fill", "freeze")));
            }
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// What <see cref="SvgTransformer"/> adds: animation, values on hover; whether the user may
    /// see the values (access to the data).
    /// </summary>
    public sealed class SvgTransformerConfig
    {
        public bool Animate { get; set; }

        public bool ShowValuesOnHover { get; set; }

        public bool HasAccess { get; set; }

        public bool IsEnabled => Animate || (ShowValuesOnHover && HasAccess);
    }
}
