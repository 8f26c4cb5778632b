using System;
using System.Collections.Generic;
using System.Xml.Linq;
using ZallaRen.Common.Extensions;

namespace ZallaRen.PublishDocument;

/// <summary>
/// A published document as the publishing server lists it: its id, title, comment, kind, file name
/// and the addresses where it is published and presented.
/// </summary>
/// <summary>
/// A published document as the server lists it, in the form that <see cref="PublishDocumentFormatter"/> writes.
/// </summary>
public class PublishedDocumentStub : IPublishableDocument
{
    public string PublishId { get; private set; } = string.Empty;

    public string? Title { get; private set; }

    public string? Comment { get; private set; }

    public PublishDocumentType Type { get; private set; }

    public string? FileName { get; protected set; }

    public Uri? PublishingUri { get; private set; }

    public Uri? PresentationUri { get; private set; }

    public PublishDocumentImageFormat ImageFormat { get; private set; }

    public string? AnalysisId { get; private set; }

    public string? SourcePath { get; private set; }

    public bool IsFixedSize { get; private set; }

    public double DisplayWidth { get; private set; }

    public double DisplayHeight { get; private set; }

    public ZallaRen.Common.Enums.ChartSizeUnit Unit { get; private set; }

    public bool UseAnimation { get; private set; }

    public bool UseHoverPopup { get; private set; }

    /// <summary>
    /// The images stay on the server (<see cref="PresentationUri"/>); a listing holds none.
    /// </summary>
    public byte[]? Image => null;

    public byte[]? SvgImage => null;

    public virtual void LoadFromXml(XElement document)
    {
        PublishId = (string)document.ElementOrThrow("id");
        Title = (string?)document.Element("title");
        Comment = (string?)document.Element("comment");
        FileName = (string?)document.Element("filename");
        if (Enum.TryParse<PublishDocumentType>((string?)document.Element("type"), true, out var type))
        {
            Type = type;
        }
        PublishingUri = ToUri((string?)document.Element("publishinguri"));
        PresentationUri = ToUri((string?)document.Element("presentationuri"));
        ImageFormat = Enum.TryParse<PublishDocumentImageFormat>((string?)document.Element("imageformat"), true, out var format) ? format : PublishDocumentImageFormat.Unknown;
        AnalysisId = (string?)document.Element("analysisid");
        SourcePath = (string?)document.Element("path");
        IsFixedSize = (bool?)document.Element("fixedsize") ?? false;
        DisplayWidth = (double?)document.Element("width") ?? 0;
        DisplayHeight = (double?)document.Element("height") ?? 0;
        Unit = Enum.TryParse<ZallaRen.Common.Enums.ChartSizeUnit>((string?)document.Element("unit"), true, out var unit) ? unit : default;
        UseAnimation = (bool?)document.Element("animation") ?? false;
        UseHoverPopup = (bool?)document.Element("hoverpopup") ?? false;
    }

    private static Uri? ToUri(string? text) =>
        string.IsNullOrEmpty(text) ? null : new Uri(text, UriKind.RelativeOrAbsolute);
}

/// <summary>
/// The documents that the user has published.
/// </summary>
public sealed class PublishedDocumentStubCollection : List<PublishedDocumentStub>
{
}

/// <summary>
/// The server's answer on a published document: its details (as <see cref="PublishedDocumentDetails"/>
/// reads them), or the message of the error that the server gave.
/// </summary>
public sealed class PublishDocumentResponse : PublishedDocumentStub
{
    public string? ErrorMessage { get; private set; }

    public string? Path { get; private set; }

    public ZallaRen.Common.Mri? ResolvedPath { get; set; }

    public override void LoadFromXml(XElement document)
    {
        ErrorMessage = (string?)document.Element("error");
        if (ErrorMessage != null)
        {
            return;
        }

        var details = new PublishedDocumentDetails();
        details.LoadFromXml(document);
        base.LoadFromXml(document);
        Path = details.Path;
        FileName = details.FileName;
    }
}

/// <summary>
/// The server's answer to a delete request: the message of the error that it gave, if any.
/// </summary>
public sealed class DeletePublishDocumentResponse
{
    public string? ErrorMessage { get; set; }
}
