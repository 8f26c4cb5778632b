using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZallaRen.Communication;

namespace ZallaRen.Browse.TreeModel
{
    /// <summary>
    /// A navigation tree read from XML: each element under the root becomes a top-level node,
    /// made by CreateChildNode from the element's name. The identity follows the XML, so a
    /// changed tree has another identity.
    /// </summary>
    public abstract class NavigationTreeBase : INavigationTree, IXmlLoadSave
    {
        public int Identity { get; private set; }

        public IReadOnlyCollection<INavigationTreeNode> Children { get; private set; } = Array.Empty<INavigationTreeNode>();

        public abstract string ProviderPrefix { get; }

        protected abstract NavigationTreeNodeBase CreateChildNode(string name);

        void IXmlLoadSave.LoadFromXml(XElement document)
        {
            Identity = StringComparer.Ordinal.GetHashCode(document.ToString(SaveOptions.DisableFormatting));
            Children = document.Elements()
                .Select(element =>
                {
                    var node = CreateChildNode(element.Name.LocalName);
                    ((IXmlLoadSave)node).LoadFromXml(element);
                    return (INavigationTreeNode)node;
                })
                .ToList();
        }

        void IXmlLoadSave.SaveToXml(XElement document) => throw new NotSupportedException("A navigation tree is only read.");
    }
}
