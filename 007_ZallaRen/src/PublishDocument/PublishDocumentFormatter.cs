/*
 * Builds the element that the publish request posts, with one child per document property in a
 * fixed order and then the optional image data. Width and height are written with the invariant
 * culture, so the decimal separator does not follow the user's locale. A null id or comment
 * becomes an empty element rather than a missing one.
 */
using System;
using System.Globalization;
using System.Xml.Linq;

namespace ZallaRen.PublishDocument;

/// <summary>
/// Writes a document to publish as the publish request sends it: its description, size and
/// options, and for a static publication its images (base64).
/// </summary>
public sealed class PublishDocumentFormatter : IPublishDocumentFormatter
{
    public XElement Format(IPublishableDocument document)
    {
        var element = new XElement("publishdocument",
            new XElement("id", document.PublishId ?? string.Empty),
            new XElement("title", document.Title),
            new XElement("comment", document.Comment ?? string.Empty),
            new XElement("filename", document.FileName),
            new XElement("path", document.SourcePath),
            new XElement("analysisid", document.AnalysisId),
            new XElement("type", document.Type),
            new XElement("imageformat", document.ImageFormat),
            new XElement("fixedsize", document.IsFixedSize),
            new XElement("width", document.DisplayWidth.ToString(CultureInfo.InvariantCulture)),
            new XElement("height", document.DisplayHeight.ToString(CultureInfo.InvariantCulture)),
            new XElement("unit", document.Unit),
            new XElement("animation", document.UseAnimation),
            new XElement("hoverpopup", document.UseHoverPopup));
        // Each image element is left out entirely when its bytes are null, so a request may carry
        // both images, one of them or neither.
        if (document.Image != null)
            element.Add(new XElement("image", Convert.ToBase64String(document.Image)));
        if (document.SvgImage != null)
            element.Add(new XElement("svgimage", Convert.ToBase64String(document.SvgImage)));
        return element;
    }
}
