/*
 * An XmlReader decorator that passes every member straight through to the wrapped reader and adds
 * a check inside Read. Each time Read lands on an element, its href with no namespace, the SVG
 * namespace or the XLink namespace is examined. A value that starts with '#' or 'data:' after
 * trimming is accepted; any other non-blank value counts as an external resource. That either
 * throws XmlException with the wrapped reader's line and position or, in collecting mode, is added
 * to Errors. Validate drives a collecting reader over a whole string and returns the recorded
 * positions, and disposing the decorator disposes the wrapped reader.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using ZallaRen.Common.Extensions;
using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.SVG
{
    public sealed class ValidatingSvgReader : XmlReader
    {
        private readonly XmlReader m_reader;
        private readonly bool m_throwOnError;
        /// <summary>
        /// Filled only when throwOnError is false; in throwing mode the first external link ends
        /// reading instead.
        /// </summary>
        private readonly List<(int Line, int LinePosition)> m_errors = new List<(int, int)>();

        public ValidatingSvgReader(XmlReader reader, bool throwOnError = true)
        {
            m_reader = reader;
            m_throwOnError = throwOnError;
        }

        public IReadOnlyList<(int Line, int LinePosition)> Errors => m_errors;

        public static IReadOnlyList<(int Line, int LinePosition)> Validate(string svg)
        {
            using (var textReader = new StringReader(svg))
            using (var svgReader = XmlReader.Create(textReader))
            using (var validatingSvgReader = new ValidatingSvgReader(svgReader, false))
            {
                try
                {
                    // The loop body is empty because every check runs inside Read; reading to the
                    // end visits every element once.
                    while (validatingSvgReader.Read())
                    {
                    }
                }
                catch (XmlException)
                {
                }

                // Returns the live list, which stays valid after the readers are disposed at the
                // end of the using blocks.
                return validatingSvgReader.Errors;
            }
        }

        public override XmlNodeType NodeType => m_reader.NodeType;
        public override string LocalName => m_reader.LocalName;
        public override string NamespaceURI => m_reader.NamespaceURI;
        public override string Prefix => m_reader.Prefix;
        public override string Value => m_reader.Value;
        public override int Depth => m_reader.Depth;
        public override string BaseURI => m_reader.BaseURI;
        public override bool IsEmptyElement => m_reader.IsEmptyElement;
        public override int AttributeCount => m_reader.AttributeCount;
        public override bool EOF => m_reader.EOF;
        public override ReadState ReadState => m_reader.ReadState;
        public override XmlNameTable NameTable => m_reader.NameTable;

        public override string GetAttribute(string name) => m_reader.GetAttribute(name);
        public override string GetAttribute(string name, string namespaceURI) => m_reader.GetAttribute(name, namespaceURI);
        public override string GetAttribute(int i) => m_reader.GetAttribute(i);
        public override bool MoveToAttribute(string name) => m_reader.MoveToAttribute(name);
        public override bool MoveToAttribute(string name, string ns) => m_reader.MoveToAttribute(name, ns);
        public override bool MoveToFirstAttribute() => m_reader.MoveToFirstAttribute();
        public override bool MoveToNextAttribute() => m_reader.MoveToNextAttribute();
        public override bool MoveToElement() => m_reader.MoveToElement();
        public override bool ReadAttributeValue() => m_reader.ReadAttributeValue();
        public override bool Read()
        {
            if (m_reader.Read())
            {
                // Only start elements are checked; end elements, text and other nodes pass without
                // inspection.
                if (m_reader.NodeType == XmlNodeType.Element)
                {
                    // GetAttribute does not move the reader, so the caller still sits on the
                    // element after the checks.
                    BlockExternalLink(m_reader.GetAttribute("href"));
                    BlockExternalLink(m_reader.GetAttribute("href", "http://www.w3.org/2000/svg"));
                    BlockExternalLink(m_reader.GetAttribute("href", "http://www.w3.org/1999/xlink"));
                }
                return true;
            }
            return false;
        }
        public override string LookupNamespace(string prefix) => m_reader.LookupNamespace(prefix);
        public override void ResolveEntity() => m_reader.ResolveEntity();

        private void BlockExternalLink(string value)
        {
            // An absent attribute gives null from GetAttribute, and both null and blank values are
            // skipped.
            if (string.IsNullOrWhiteSpace(value))
                return;

            // Trimming first means " #a" and " data:..." are accepted; "images/a.png" is not, and
            // it is reported at the element's line and position.
            value = value.Trim();
            if (StringExtensions.StartsWithOrdinalIgnoreCase(value, "#") ||
                StringExtensions.StartsWithOrdinalIgnoreCase(value, "data:"))
            {
                return;
            }

            // Line information is optional on an XmlReader; without IXmlLineInfo, position 0, 0 is
            // used.
            var info = m_reader as IXmlLineInfo;
            int line = info?.LineNumber ?? 0;
            int position = info?.LinePosition ?? 0;
            if (m_throwOnError)
                throw new XmlException("External resources are not allowed", null, line, position);

            m_errors.Add((line, position));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                m_reader.Dispose();

            base.Dispose(disposing);
        }
    }
}
