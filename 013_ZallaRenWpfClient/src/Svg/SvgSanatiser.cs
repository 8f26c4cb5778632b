/*
 * Two string-to-string SVG filters that parse the markup, look at href attributes with no
 * namespace, the SVG namespace or the XLink namespace, remove some of them, and reserialise the
 * result without formatting. SanitizHrefe works on every element and keeps only fragment
 * references starting with '#' and 'data:' URIs. SanitizImage looks only at feImage, image and img
 * elements in the SVG namespace and removes their '#' references. Markup that is not well formed
 * makes XElement.Parse throw XmlException.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace ZallaRen.WpfClient.SVG
{
    public static class SvgSanatiser
    {
        public static string SanitizHrefe(string svg)
        {
            var xDocument = XElement.Parse(svg);
            var svgNamespace = XNamespace.Get("http://www.w3.org/2000/svg");
            var xlinkNamespace = XNamespace.Get("http://www.w3.org/1999/xlink");

            // Descendants excludes the root element, so href attributes on the outermost element
            // itself are not examined.
            foreach (var descendant in xDocument.Descendants())
            {
                SanitizeHref(descendant.Attribute("href"));
                SanitizeHref(descendant.Attribute(svgNamespace + "href"));
                SanitizeHref(descendant.Attribute(xlinkNamespace + "href"));
            }

            return xDocument.ToString(SaveOptions.DisableFormatting);
        }

        public static string SanitizImage(string svg)
        {
            var xDocument = XElement.Parse(svg);
            var svgNamespace = XNamespace.Get("http://www.w3.org/2000/svg");
            var xlinkNamespace = XNamespace.Get("http://www.w3.org/1999/xlink");

            // Any element that are of the image type
            foreach (var element in xDocument.Descendants()
                .Where(element => element.Name == svgNamespace + "feImage" ||
                element.Name == svgNamespace + "image" ||
                element.Name == svgNamespace + "img"))
            {
                SanitizeSvgImage(element.Attribute("href"));
                SanitizeSvgImage(element.Attribute(svgNamespace + "href"));
                SanitizeSvgImage(element.Attribute(xlinkNamespace + "href"));
            }

            return xDocument.ToString(SaveOptions.DisableFormatting);
        }

        internal static void SanitizeHref(XAttribute attribute)
        {
            // Example: "#grad1" and "data:image/png;base64,..." are kept, while an http URL or
            // "a.png" is removed; no trimming happens, so " #grad1" with a leading space is
            // removed too.
            if (attribute != null &&
                !attribute.Value.StartsWith("#", StringComparison.OrdinalIgnoreCase) &&
                !attribute.Value.StartsWith("data:", StringComparison.OrdinalIgnoreCase))
            {
                attribute.Remove();
            }
        }

        internal static void SanitizeSvgImage(XAttribute attribute)
        {
            // The opposite rule to SanitizeHref: only '#' references are removed, and external or
            // data values stay on image elements.
            if (attribute != null &&
                attribute.Value.StartsWith("#", StringComparison.OrdinalIgnoreCase))
            {
                attribute.Remove();
            }
        }
    }
}
