using System;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;

namespace ZallaRen.Communication.Download
{
    /// <summary>
    /// Binds the XPath variable $id to an item's id, so that a compiled expression such as
    /// "//result[@identifier=$id]" finds the item whatever characters its id holds (a quote
    /// written into the expression itself would break it).
    /// </summary>
    public sealed class XsltIdContext : XsltContext
    {
        private readonly IdVariable m_id;

        public XsltIdContext(string id)
        {
            m_id = new IdVariable(id);
        }

        public override IXsltContextVariable ResolveVariable(string prefix, string name)
        {
            if (string.IsNullOrEmpty(prefix) && name == "id")
            {
                return m_id;
            }
            throw new XPathException("Unknown XPath variable $" + name);
        }

        public override IXsltContextFunction ResolveFunction(string prefix, string name, XPathResultType[] argTypes)
        {
            throw new XPathException("Unknown XPath function " + name);
        }

        public override bool Whitespace => true;

        public override bool PreserveWhitespace(XPathNavigator node) => true;

        public override int CompareDocument(string baseUri, string nextbaseUri) => string.CompareOrdinal(baseUri, nextbaseUri);

        private sealed class IdVariable : IXsltContextVariable
        {
            private readonly string m_value;

            public IdVariable(string value)
            {
                m_value = value;
            }

            public bool IsLocal => false;

            public bool IsParam => false;

            public XPathResultType VariableType => XPathResultType.String;

            public object Evaluate(XsltContext xsltContext) => m_value;
        }
    }
}
