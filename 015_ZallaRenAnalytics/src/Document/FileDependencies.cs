using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZallaRen.Common;

namespace ZallaRen.Analytics.Document;

/// <summary>
/// The files a saved document depends on (the in-house lists it uses), written beside the
/// document in the document's namespace.
/// </summary>
public static class FileDependencies
{
    public static XElement ToXml(IEnumerable<Mri> files)
        => new XElement(ManuscriptDataModel.DocumentXmlNamespace + "FileDependencies",
            files.Distinct().Select(f => new XElement(ManuscriptDataModel.DocumentXmlNamespace + "File", f.ToString())));
}
