/*
 * Sanitizes SVG markup by loading it into an XmlDocument, checking the prolog and root element,
 * then walking the element tree against a whitelist that maps each element name to the attribute
 * names it may keep. The same table drives CSS filtering. A style attribute is filtered against
 * its own element's set. A rule in a style element is kept only when its selector reduces to a
 * known element name, and that element's set then limits the rule's property names. Both Sanitize
 * overloads go through SanitizeDocument, which edits the document in place, while IsSVG is a
 * separate byte-level sniff of the first element name. The regexes and the table are static and
 * only ever read, so calls share no mutable state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using ZallaRen.Common.Extensions;
using JetBrains.Annotations;

namespace ZallaRen.Common
{
    /// <summary>
    ///     A helper class to sanitize and validate potentially unsafe SVG files. Only basic vector
    ///     based shapes and CSS styling is allowed. The SVG can contain one and only one root node
    ///     element.
    /// </summary>
    public static class SvgSanitizer
    {
        private static readonly Regex CSSCommentImpl = new Regex(@"/\*.*?\*/", RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);

        // Does not support nested at-rules but should cover most relevant use cases
        private static readonly Regex CSSAtRuleImpl = new Regex(@"@.*?(?:;|{.*?})", RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);

        /// <summary>
        /// Removes pseudo-classes with optional arguments, so 'rect:hover' or 'rect:nth-child(2n)'
        /// is looked up as 'rect'.
        /// </summary>
        private static readonly Regex CSSSelectorImpl = new Regex(@":[a-zA-Z0-9\-_]+(?:\(.*?\))?", RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);

        /// <summary>
        /// Each set lists the attribute names its element may keep, and also the CSS property names
        /// allowed in that element's style attribute or in a style rule whose selector reduces to
        /// that element. Lookups are case-sensitive. A name listed twice is harmless because
        /// HashSet.Add ignores duplicates. 'style' is not a key, since style elements and style
        /// attributes are handled separately.
        /// </summary>
        private static readonly Dictionary<string, HashSet<string>> AllowedAttributes = new Dictionary<string, HashSet<string>>
        {
            {
                "svg", new HashSet<string>
                {
                    "viewBox",
                    "preserveAspectRatio",
                    "zoomAndPan",
                    "transform",
                    "xmlns",
                    "opacity",
                    "width",
                    "height",
                    "version",
                    "transform",
                    "transform-origin",
                    "overflow"
                }
            },
            {
                "g", new HashSet<string>
                {
                    "id",
                    "class",
                    "opacity",
                    "font-family",
                    "font-size",
                    "fill",
                    "stroke",
                    "stroke-opacity",
                    "stroke-width",
                    "stroke-linecap",
                    "stroke-linejoin",
                    "stroke-miterlimit",
                    "stroke-dasharray",
                    "stroke-dashoffset",
                    "transform",
                    "transform-origin"
                }
            },
            {
                "defs", new HashSet<string>
                {
                    "id",
                    "class"
                }
            },
            {
                "circle", new HashSet<string>
                {
                    "id",
                    "class",
                    "fill",
                    "cx",
                    "cy",
                    "r",
                    "fill",
                    "fill-rule",
                    "fill-opacity",
                    "stroke",
                    "stroke-opacity",
                    "stroke-width",
                    "stroke-linecap",
                    "stroke-linejoin",
                    "stroke-miterlimit",
                    "stroke-dasharray",
                    "stroke-dashoffset",
                    "opacity"
                }
            },
            {
                "ellipse", new HashSet<string>
                {
                    "id",
                    "class",
                    "fill",
                    "cx",
                    "cy",
                    "rx",
                    "ry",
                    "fill",
                    "fill-rule",
                    "fill-opacity",
                    "stroke",
                    "stroke-opacity",
                    "stroke-width",
                    "stroke-linecap",
                    "stroke-linejoin",
                    "stroke-miterlimit",
                    "stroke-dasharray",
                    "stroke-dashoffset",
                    "opacity"
                }
            },
            {
                "rect", new HashSet<string>
                {
                    "id",
                    "class",
                    "fill",
                    "x",
                    "y",
                    "width",
                    "height",
                    "rx",
                    "ry",
                    "fill",
                    "fill-rule",
                    "fill-opacity",
                    "stroke",
                    "stroke-opacity",
                    "stroke-width",
                    "stroke-linecap",
                    "stroke-linejoin",
                    "stroke-miterlimit",
                    "stroke-dasharray",
                    "stroke-dashoffset",
                    "opacity"
                }
            },
            {
                "path", new HashSet<string>
                {
                    "id",
                    "class",
                    "d",
                    "pathLength",
                    "fill",
                    "fill-rule",
                    "fill-opacity",
                    "stroke",
                    "stroke-opacity",
                    "stroke-width",
                    "stroke-linecap",
                    "stroke-linejoin",
                    "stroke-miterlimit",
                    "stroke-dasharray",
                    "stroke-dashoffset"
                }
            },
            {
                "marker", new HashSet<string>
                {
                    "id",
                    "class",
                    "viewBox",
                    "preserveAspectRatio",
                    "refX",
                    "refY",
                    "markerUnits",
                    "markerWidth",
                    "markerHeight",
                    "orient",
                    "marker-start",
                    "marker-mid",
                    "marker-end",
                    "marker",
                    "opacity",
                    "overflow"
                }
            },
            {
                "line", new HashSet<string>
                {
                    "id",
                    "class",
                    "pathLength",
                    "x1",
                    "y1",
                    "x2",
                    "y2",
                    "stroke",
                    "stroke-opacity",
                    "stroke-width",
                    "stroke-linecap",
                    "stroke-linejoin",
                    "stroke-miterlimit",
                    "stroke-dasharray",
                    "stroke-dashoffset"
                }
            },
            {
                "polyline", new HashSet<string>
                {
                    "id",
                    "class",
                    "pathLength",
                    "points",
                    "stroke",
                    "stroke-opacity",
                    "stroke-width",
                    "stroke-linecap",
                    "stroke-linejoin",
                    "stroke-miterlimit",
                    "stroke-dasharray",
                    "stroke-dashoffset"
                }
            },
            {
                "polygon", new HashSet<string>
                {
                    "id",
                    "class",
                    "pathLength",
                    "points",
                    "stroke",
                    "stroke-opacity",
                    "stroke-width",
                    "stroke-linecap",
                    "stroke-linejoin",
                    "stroke-miterlimit",
                    "stroke-dasharray",
                    "stroke-dashoffset"
                }
            },
            {
                "text", new HashSet<string>
                {
                    "id",
                    "class",
                    "lengthAdjust",
                    "x",
                    "y",
                    "dx",
                    "dy",
                    "rotate",
                    "textLength",
                    "font-family",
                    "font-size",
                    "overflow"
                }
            },
            {
                "tspan", new HashSet<string>
                {
                    "id",
                    "class",
                    "lengthAdjust",
                    "x",
                    "y",
                    "dx",
                    "dy",
                    "rotate",
                    "textLength"
                }
            },
            {
                "textPath", new HashSet<string>
                {
                    "id",
                    "class",
                    "lengthAdjust",
                    "textLength",
                    "path",
                    "href",
                    "startOffset",
                    "method",
                    "spacing",
                    "side"
                }
            },
            {
                "linearGradient", new HashSet<string>
                {
                    "id",
                    "class",
                    "x1",
                    "y1",
                    "x2",
                    "y2",
                    "gradientUnits",
                    "gradientTransform",
                    "spreadMethod"
                }
            },
            {
                "radialGradient", new HashSet<string>
                {
                    "id",
                    "class",
                    "cx",
                    "cy",
                    "r",
                    "fx",
                    "fy",
                    "fr",
                    "gradientUnits",
                    "gradientTransform",
                    "spreadMethod"
                }
            },
            {
                "stop", new HashSet<string>
                {
                    "id",
                    "class",
                    "offset",
                    "stop-color",
                    "stop-opacity"
                }
            },
            {
                "clipPath", new HashSet<string>
                {
                    "id",
                    "class",
                    "clipPathUnits"
                }
            },
            {
                "pattern", new HashSet<string>
                {
                    "id",
                    "class",
                    "viewBox",
                    "preserveAspectRatio",
                    "x",
                    "y",
                    "width",
                    "height",
                    "patternUnits",
                    "patternContentUnits",
                    "patternTransform",
                    "overflow"
                }
            },
            {
                "mask", new HashSet<string>
                {
                    "id",
                    "class",
                    "x",
                    "y",
                    "width",
                    "height",
                    "maskUnits",
                    "maskContentUnits"
                }
            },
            {
                "a", new HashSet<string>
                {
                    "id",
                    "class",
                    "opacity"
                }
            }
        };

        /// <summary>
        /// Filters the declarations of one CSS block starting at index i and returns the whole
        /// rewritten string; i is 0 for a style attribute or just after '{' for a rule. Each pass
        /// cuts the whitespace at i, reads the name up to the next ':' and ends the declaration at
        /// the next ';'. It then either keeps the declaration and moves i past the ';', or cuts it
        /// and retries at the same i. Only names are checked; values are kept as written. Example
        /// with the circle set: 'fill:red; onclick:x; stroke:blue;' becomes
        /// 'fill:red;stroke:blue;'.
        /// </summary>
        private static string FilterStyleSelectors(string style, int i, HashSet<string> allowedAttributes)
        {
            // Comments and at-rules go first so that a ':' or ';' inside them is not taken as a
            // declaration boundary.
            style = CSSComment().Replace(style, string.Empty);
            style = CSSAtRule().Replace(style, string.Empty);

            while (true)
            {
                // The whitespace is cut out rather than stepped over, so i stays on the next name
                // and the kept text is compacted.
                int j = i;
                for (; j < style.Length && char.IsWhiteSpace(style[j]); j++)
                {
                }

                style = style.Substring(0, i) + style.Substring(j);
                // A style attribute ends here, at the end of the string; a rule body ends at its
                // '}' just below.
                if (i >= style.Length)
                {
                    break;  // return the string when we have no more characters to parse.
                }

                if (style[i] == '}')
                {
                    break;  // end of the block
                }

                // Without a further ':' no declaration can be read, so the text from i up to the
                // closing '}' is dropped, or everything from i on when no '}' follows.
                int k = style.IndexOf(':', i);
                if (k == -1)
                {
                    k = style.IndexOf('}', i);
                    if (k == -1)
                    {
                        style = style.Substring(0, i);
                        break;  // block end not found, abort and return the last property
                    }

                    style = style.Substring(0, i) + style.Substring(k);
                    break;  // end of block found!
                }

                // Trimming lets 'fill : red' be checked as 'fill'.
                string attribute = style.Substring(i, k - i).Trim();
                int semicolon = style.IndexOf(';', k);
                if (semicolon == -1)
                {
                    semicolon = style.IndexOf('}', k);
                    if (semicolon == -1)
                    {
                        // This is a last declaration with neither ';' nor '}', such as the style
                        // attribute 'stroke:blue'. It is kept when its name is allowed and
                        // otherwise cut from i to the end.
                        if (!allowedAttributes.Contains(attribute))
                        {
                            style = style.Substring(0, i);
                        }

                        break;  // block end not found, abort and return the last property
                    }

                    style = style.Substring(0, i) + style.Substring(semicolon);
                    break;  // end of block found!
                }

                // The declaration and its ';' are removed, which moves the next declaration to
                // index i, so i is not advanced.
                if (!allowedAttributes.Contains(attribute))
                {
                    // remove the attribute
                    style = style.Substring(0, i) + style.Substring(semicolon + 1);
                    continue;  // do not increment
                }

                i = semicolon + 1;
            }

            return style;
        }

        /// <summary>
        /// Filters the text of a style element rule by rule. Each selector is reduced to one
        /// element name on a copy, and a rule whose name is not a key is removed through its first
        /// '}'. Otherwise the rule body goes to FilterStyleSelectors with that element's set, while
        /// the selector text stays as written. Example: 'g &gt; rect.red:hover { fill: red; cx: 1;
        /// }' reduces to 'rect' and becomes 'g &gt; rect.red:hover {fill: red;}', since cx is not
        /// in the rect set.
        /// </summary>
        private static string FilterStyle(string style, Dictionary<string, HashSet<string>> allowedAttributes)
        {
            style = CSSComment().Replace(style, string.Empty);
            // '@import url(a.css);' is removed whole, while '@media print { rect { fill: red } }'
            // loses everything up to its first '}' and leaves ' }', which the loop below skips as
            // a stray brace.
            style = CSSAtRule().Replace(style, string.Empty);
            // Text before i is already filtered; i is where the next rule starts.
            int i = 0;  // index to where we start to read

            while (true)
            {
                int j = i;  // index to next block
                // Whitespace and stray '}' characters are skipped; if nothing else remains, the
                // result ends at i.
                for (; j < style.Length && (char.IsWhiteSpace(style[j]) || style[j] == '}'); j++)
                {
                }

                if (j >= style.Length)
                {
                    style = style.Substring(0, i);
                    break;  // return the string when we have no more characters to parse.
                }

                style = style.Substring(0, i) + style.Substring(j);
                // Trailing text with no '{' cannot form a rule and is dropped.
                int buckleOpen = style.IndexOf('{', i);
                if (buckleOpen == -1)
                {
                    style = style.Substring(0, i);
                    break;
                }

                string value = style.Substring(i, buckleOpen - i).Trim();
                value = CSSSelector().Replace(value, string.Empty);

                // split css selectors
                j = value.IndexOf(',');
                // A selector list such as 'rect, circle' is not split; the whole rule through its
                // first '}' is removed.
                if (j != -1)
                {
                    buckleOpen = style.IndexOf('}', buckleOpen + 1);
                    if (buckleOpen == -1)
                    {
                        style = style.Substring(0, i);
                        break; // block end not found, abort and return the last selector
                    }

                    // remove the selectors
                    style = style.Substring(0, i) + style.Substring(buckleOpen + 1);
                    continue;  // do not increment
                }

                // Only the part after the last combinator is kept, so 'g > rect' gives 'rect'. '|'
                // is included, so a namespaced 'svg|rect' gives 'rect' too.
                while (true)
                {
                    j = value.IndexOfAny(new[] { '+', '>', '~', '|' });
                    if (j == -1)
                    {
                        break;
                    }

                    value = value.Substring(j + 1).TrimStart();
                }

                // Descendant selectors keep their last compound selector in the same way, so 'g
                // text' gives 'text'.
                while (true)
                {
                    j = value.IndexOfAny(new[] { ' ', '\t', '\n', '\r', '\f' });
                    if (j == -1)
                    {
                        break;
                    }

                    value = value.Substring(j + 1).TrimStart();
                }

                // A class suffix is cut, so 'path.outline' gives 'path'. A selector like '.a'
                // gives '' and '#b' stays '#b'; neither is a key, so the rule is removed.
                j = value.IndexOf('.');
                if (j != -1)
                {
                    value = value.Substring(0, j).TrimEnd();
                }

                if (allowedAttributes.TryGetValue(value, out HashSet<string> attribs))
                {
                    // filter valid attributes SVG block
                    style = FilterStyleSelectors(style, buckleOpen + 1, attribs);

                    // next block
                    i = style.IndexOf('}', buckleOpen + 1);  // find the end of the css block
                    // When no '}' follows the filtered body, the block ran to the end of the
                    // string and the filtered text is returned as is.
                    if (i == -1)
                    {
                        break;  // block end not found, return the filtered block
                    }

                    i++; // ignore the close bucket
                    continue;
                }

                // remove the block
                buckleOpen = style.IndexOf('}', buckleOpen + 1);
                // A rule with an unknown selector, such as '#logo { fill: red }', is removed
                // through its first '}'; with no '}', the result is cut at i.
                if (buckleOpen == -1)
                {
                    style = style.Substring(0, i);
                    break;  // block end not found, abort and return the last block
                }

                style = style.Substring(0, i) + style.Substring(buckleOpen + 1);
            }

            return style;
        }

        /// <summary>
        /// Removes each attribute that fails the ContainsAny check against attribs. A style
        /// attribute's value is filtered with FilterStyleSelectors using the same set, so its CSS
        /// properties must be attribute names allowed for the element. The style attribute itself
        /// is kept even when its value ends up empty.
        /// </summary>
        private static void FilterAttributes(XmlAttributeCollection attributes, HashSet<string> attribs)
        {
            // Attributes is null for nodes that cannot carry attributes, leaving nothing to
            // filter.
            if (attributes == null)
            {
                return;
            }

            for (int i = 0; i < attributes.Count; i++)
            {
                if (attributes[i].Name == "style")
                {
                    attributes[i].InnerText = FilterStyleSelectors(attributes[i].InnerText, 0, attribs);
                    continue;
                }

                if (!attribs.ContainsAny(attributes[i].Name))
                {
                    // RemoveAt shifts the next attribute into slot i, so i is decremented to check
                    // it.
                    attributes.RemoveAt(i);
                    i--;
                }
            }
        }

        /// <summary>
        /// Filters an element's attributes and then its children, recursing depth-first. Text and
        /// comment children are kept, style elements are reduced to filtered CSS, and elements
        /// named in allowedAttributes are recursed into. Any other child whose name is not a key is
        /// removed with all its content. The indexer lookup of node.Name does not miss for the
        /// callers shown, because the root is checked to be 'svg' and children are only recursed
        /// into after TryGetValue succeeds.
        /// </summary>
        private static void FilterChildNodes(XmlNode node, Dictionary<string, HashSet<string>> allowedAttributes)
        {
            FilterAttributes(node.Attributes, allowedAttributes[node.Name]);

            for (int i = 0; i < node.ChildNodes.Count; i++)
            {
                if (node.ChildNodes[i].NodeType != XmlNodeType.Text && node.ChildNodes[i].NodeType != XmlNodeType.Comment)
                {
                    // remove all attributes if it is a style tag
                    if (node.ChildNodes[i].Name == "style")
                    {
                        // Setting InnerText replaces the style element's children with one text
                        // node of filtered CSS, so nested markup is dropped and the element is not
                        // recursed into.
                        node.ChildNodes[i].Attributes.RemoveAll();
                        node.ChildNodes[i].InnerText = FilterStyle(node.ChildNodes[i].InnerText, AllowedAttributes);
                        continue;
                    }

                    if (!allowedAttributes.TryGetValue(node.ChildNodes[i].Name, out HashSet<string> attribs))
                    {
                        // unallowed node
                        node.RemoveChild(node.ChildNodes[i]);
                        i--;
                        continue;
                    }

                    FilterChildNodes(node.ChildNodes[i], allowedAttributes);
                }
            }
        }

        /// <summary>
        ///     Sanitize a <see cref="XmlDocument" />.
        /// </summary>
        /// <param name="document">The SVG document.</param>
        /// <returns>The sanitized XML document.</returns>
        /// <exception cref="InvalidDataException">thrown if the input is not a valid SVG image.</exception>
        [PublicAPI]
        public static XmlDocument SanitizeDocument(XmlDocument document)
        {
            // Walks the top-level nodes before the first element. Comments stay, DOCTYPE and
            // entity nodes are removed, and the XML declaration is kept with its attributes
            // limited to version, encoding and standalone. Other processing instructions, such as
            // xml-stylesheet, are removed. The loop stops at the first node of any other type.
            for (int i = 0; i < document.ChildNodes.Count; i++)
            {
                XmlNode documentNode = document.ChildNodes[i];
                if (documentNode == null || documentNode.NodeType == XmlNodeType.Comment)
                {
                    continue;
                }

                if (documentNode.NodeType == XmlNodeType.DocumentType || documentNode.NodeType == XmlNodeType.Entity)
                {
                    // Remove DOCTYPE as it might contain html code to execute
                    document.RemoveChild(documentNode);
                    i--;
                    continue;
                }

                if (documentNode.NodeType != XmlNodeType.XmlDeclaration && documentNode.NodeType != XmlNodeType.ProcessingInstruction)
                {
                    break;
                }

                // The cast is null for processing instructions, which fall through to the else
                // branch and are removed.
                var declaration = documentNode as XmlDeclaration;
                if (declaration != null && declaration.Name == "xml")
                {
                    FilterAttributes(declaration.Attributes, new HashSet<string>
                    {
                        "version",
                        "encoding",
                        "standalone"
                    });
                }
                else
                {
                    document.RemoveChild(documentNode);
                    i--;
                }
            }

            // The last top-level node is taken as the root, so a comment after the svg element
            // makes the root check fail with 'root element must be svg'.
            XmlNode node = document.LastChild;
            if (node == null)
            {
                throw new InvalidDataException("document is missing root element");
            }

            if (node.Name != "svg")
            {
                throw new InvalidDataException("root element must be svg");
            }

            // The root must declare a default namespace equal to the SVG namespace URI exactly.
            XmlNode xmlns = node.Attributes?.GetNamedItem("xmlns");
            if (xmlns == null)
            {
                throw new InvalidDataException("xmlns is missing from root element");
            }

            if (xmlns.Value != "http://www.w3.org/2000/svg")
            {
                throw new InvalidDataException("wrong namespace for xmlns");
            }

            // Filtering edits the passed document in place, and the same instance is returned.
            FilterChildNodes(node, AllowedAttributes);
            return document;
        }

        /// <summary>
        ///     Prepare the SVG for direct embedding in HTML and remove any content that could snoop
        ///     on a user.
        /// </summary>
        /// <param name="input">The SVG image.</param>
        /// <returns>The sanitized SVG image</returns>
        /// <exception cref="InvalidDataException">thrown if the input is not a valid SVG image.</exception>
        [PublicAPI]
        public static byte[] Sanitize(byte[] input)
        {
            var document = new XmlDocument();
            using (var stream = new MemoryStream(input))
            {
                // Load detects the encoding from a byte order mark or the declaration; malformed
                // XML throws XmlException here, not InvalidDataException.
                document.Load(stream);
            }

            document = SanitizeDocument(document);
            using (var stream = new MemoryStream())
            {
                // Save writes the encoding named in the kept XML declaration, or UTF-8 when there
                // is none.
                document.Save(stream);
                return stream.ToArray();
            }
        }

        /// <summary>
        ///     Prepare the SVG for direct embedding in HTML and remove any content that could snoop
        ///     on a user.
        /// </summary>
        /// <param name="input">The SVG image.</param>
        /// <returns>The sanitized SVG image</returns>
        /// <exception cref="InvalidDataException">thrown if the input is not a valid SVG image.</exception>
        [PublicAPI]
        public static string Sanitize(string input)
        {
            var document = new XmlDocument();
            // Malformed XML throws XmlException here; the result is the serialized markup from
            // OuterXml.
            document.LoadXml(input);
            document = SanitizeDocument(document);
            return document.OuterXml;
        }

        /// <summary>
        ///     Check if a binary object is an SVG object.
        /// </summary>
        /// <param name="data">Binary data.</param>
        /// <returns>True if the first element of the data is an svg element.</returns>
        [PublicAPI]
        public static bool IsSVG(byte[] data)
        {
            // Sniffs raw bytes without parsing. After an optional UTF-8 BOM, it skips whitespace
            // and any number of declarations, processing instructions, comments and DOCTYPEs, then
            // needs '<', optional whitespace and the bytes 'svg'. For example, '<?xml
            // version="1.0"?><!-- logo --><svg xmlns=...>' gives true. Null or empty data, text
            // not starting with '<', or an unclosed '<!--' gives false.
            ReadOnlySpan<byte> arr = data.AsSpan();

            // UTF-8 BOM check
            if (arr.Length > 3 && arr[0] == 0xEF && arr[1] == 0xBB && arr[2] == 0xBF)
            {
                arr = arr.Slice(3);
            }

            while (true)
            {
                // Bytes are cast to char one at a time for the whitespace test.
                while (arr.Length > 0 && char.IsWhiteSpace((char)arr[0]))
                {
                    arr = arr.Slice(1);
                }

                if (arr.Length == 0 || arr[0] != (byte)'<')
                {
                    return false;
                }

                // skip XML declarations, processing instructions, comments and the DOCTYPE, whose
                // internal subset in brackets holds declarations of its own
                if (arr.Length <= 1 || (arr[1] != (byte)'?' && arr[1] != (byte)'!'))
                {
                    break;
                }

                // '<?' ends at '?>', '<!--' ends at '-->', and any other '<!' construct, such as a
                // DOCTYPE, ends at '>'.
                ReadOnlySpan<byte> end = arr[1] == (byte)'?' ? "?>"u8 : arr.Slice(2).StartsWith("--"u8) ? "-->"u8 : ">"u8;
                // depth counts open '[' brackets and is only tracked for the '>' marker, so a '>'
                // inside a DOCTYPE internal subset does not end it. In '<!DOCTYPE svg [<!ENTITY a
                // ">">]>', depth is 1 over the inner '>' characters and drops to 0 at ']' before
                // the final '>'.
                int depth = 0;
                arr = arr.Slice(2);
                for (; arr.Length >= end.Length && (depth > 0 || !arr.StartsWith(end)); arr = arr.Slice(1))
                {
                    if (end.Length == 1)
                    {
                        depth += arr[0] == (byte)'[' ? 1 : arr[0] == (byte)']' ? -1 : 0;
                    }
                }

                // Running out of bytes before the marker means an unterminated construct, and the
                // data is not taken as SVG.
                if (arr.Length < end.Length)
                {
                    return false;
                }

                arr = arr.Slice(end.Length);
            }

            do
            {
                // The '<' is dropped first, then any whitespace, so '< svg' passes as well as
                // '<svg'.
                arr = arr.Slice(1);
            }
            while (arr.Length > 0 && char.IsWhiteSpace((char)arr[0]));

            if (arr.Length < 3)
            {
                return false;
            }

            // The comparison is case-sensitive, so '<SVG' gives false.
            string svg = Encoding.UTF8.GetString(arr.Slice(0, 3).ToArray());
            return svg == "svg";
        }

        /// <summary>
        /// Regex objects are immutable, so the one shared compiled instance can serve concurrent
        /// calls.
        /// </summary>
        private static Regex CSSComment()
        {
            return CSSCommentImpl;
        }

        private static Regex CSSAtRule()
        {
            return CSSAtRuleImpl;
        }

        private static Regex CSSSelector()
        {
            return CSSSelectorImpl;
        }
    }
}
