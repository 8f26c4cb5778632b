/*
 * Declares turning an IPublishableDocument into a single XML element.
 */
using System.Xml.Linq;
namespace ZallaRen.PublishDocument
{
  public interface IPublishDocumentFormatter
  {
    XElement Format(IPublishableDocument document);
  }
}
