/*
 * Extends the published-document stub loaded from XML with a path element, and fills a missing
 * file name from the last segment of that path.
 */
using System.IO;
using System.Xml.Linq;
using ZallaRen.FileStorage;
using ZallaRen.Utilities;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;

namespace ZallaRen.PublishDocument;

public sealed class PublishedDocumentDetails : PublishedDocumentStub
{
    public string? Path { get; private set; }

    public Mri? ResolvedPath { get; set; }

    public override void LoadFromXml(XElement document)
    {
        base.LoadFromXml(document);
        Path = (string)document.ElementOrThrow("path");
        if (string.IsNullOrEmpty(FileName))
        {
            // E.g. a path "docs/report.pdf" gives "report.pdf"; this runs after base.LoadFromXml,
            // so a file name the base loaded is kept.
            FileName = System.IO.Path.GetFileName(Path);
        }
    }
}
