/*
 * Writes its state for auto-save into the given XML element.
 */
using System.Xml.Linq;

namespace ZallaRen.Analytics.Document
{
    public interface IAutoSaveSnapshot
    {
        void WriteAutoSaveXml(XElement element);
    }
}
