/*
 * Contract to configure from an XML element and a context, and to give an XML comment.
 */
using System.Xml.Linq;

namespace ZallaRen.WpfClient.Svg.Interactive {
    interface IMetaPointData {
        void Config(XElement previousOrParent, SvgTransformerContext context);

        XComment GetDebugComment();
    }
}
