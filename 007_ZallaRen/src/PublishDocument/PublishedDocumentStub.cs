using System;
using System.Collections.Generic;
using System.Xml.Linq;
using ZallaRen.Common.Extensions;

namespace ZallaRen.PublishDocument;

/// <summary>
/// A published document as the publishing server lists it: its id, title, comment, kind, file name
/// and the addresses where it is published and presented.
/// </summary>
public class PublishedDocumentStub
{
    public string PublishId { get; private set; } = string.Empty;

    public string? Title { get; private set; }

    public string? Comment { get; private set; }

    public PublishDocumentType Type { get; private set; }

    public string? FileName { get; protected set; }

    public Uri? PublishingUri { get; private set; }

    public Uri? PresentationUri { get; private set; }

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
