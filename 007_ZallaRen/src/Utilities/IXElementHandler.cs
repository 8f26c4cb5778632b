/*
 * Handles one XElement and returns nothing, so results come through side effects.
 */
using System.Xml.Linq;

namespace ZallaRen.Utilities
{
    public interface IXElementHandler
    {
        void Handle(XElement element);
    }
}
