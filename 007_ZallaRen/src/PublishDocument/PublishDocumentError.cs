/*
 * Reads the code and message child elements of an error element into its properties; saving is not
 * supported and throws NotSupportedException.
 */
using System;
using System.Xml.Linq;
using ZallaRen.Communication;
using ZallaRen.Utilities;
using ZallaRen.Common.Extensions;

namespace ZallaRen.PublishDocument;

public sealed class PublishDocumentError : IXmlLoadSave
{
    public string? ErrorCode { get; private set; }

    public string? ServerMessage { get; private set; }

    public void LoadFromXml(XElement document)
    {
        ErrorCode = (string)document.ElementOrThrow("code");
        ServerMessage = (string)document.ElementOrThrow("message");
    }

    /// <summary>
    /// Explicit implementation, so the throwing save is reachable only through the IXmlLoadSave
    /// interface.
    /// </summary>
    void IXmlLoadSave.SaveToXml(XElement document)
    {
        throw new NotSupportedException();
    }
}
