/*
 * Writes scalar values into XML elements tagged with an xsi:type attribute and reads them back,
 * and provides helpers to require an attribute, drop namespace declarations a parent already
 * binds, and compare element trees. SetTypedValue writes the text, declares the XML Schema or WSDL
 * types namespace when no prefix for it is in scope, and sets xsi:type to that prefix plus a type
 * name. GetTypedValue splits xsi:type into prefix and type name, resolves the prefix and maps the
 * name back to a CLR value. Both switches must stay in step so that every written value can be
 * read back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace ZallaRen.Common.Extensions
{
	public static class XElementExtensions
	{
		public static readonly XNamespace SchemaInstanceXmlNamespace = "http://www.w3.org/2001/XMLSchema-instance";
		/// <summary>
		/// Must stay after SchemaInstanceXmlNamespace because static fields initialize in textual
		/// order; declared earlier, the namespace would still be null here.
		/// </summary>
		private static readonly XName TypeName = SchemaInstanceXmlNamespace + "type";
		public static readonly XNamespace SchemaXmlNamespace = "http://www.w3.org/2001/XMLSchema";
		public static readonly XNamespace WsdlTypeXmlNamespace = "http://microsoft.com/wsdl/types/";

		/// <summary>
		/// A missing attribute raises ElementNotFoundException, whose message names both the
		/// attribute and the element.
		/// </summary>
		public static XAttribute AttributeOrThrow(this XElement element, XName name)
		{
			ArgumentNullExceptionEx.ThrowIfNull(element, nameof(element));

			return element.Attribute(name) ?? throw new ElementNotFoundException(string.Format(CultureInfo.InvariantCulture,
				"The attribute {0} could not be found on {1}. ", name, element.Name));
		}

		// http://www.w3.org/TR/xmlschema-2/#built-in-datatypes
		public static object GetTypedValue(this XElement element)
		{
			ArgumentNullExceptionEx.ThrowIfNull(element, nameof(element));

			// Mirrors SetTypedValue

			var typeNameString = (string)element.AttributeOrThrow(TypeName);
			// Splits into at most two parts, prefix and type name; a value without the separator
			// fails the length check below.
			var typeNameParts = typeNameString.Split(StringConstants.ColonSeparator, 2);

			if (typeNameParts.Length != 2)
				throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
					"XML element contains type attribute with bad format '{0}'", typeNameString), nameof(element));

			// An unbound prefix resolves to null and fails the namespace check, so the value's
			// prefix must be declared on this element or an ancestor.
			XNamespace @namespace = element.GetNamespaceOfPrefix(typeNameParts[0]);
			if (@namespace != SchemaXmlNamespace &&
				@namespace != WsdlTypeXmlNamespace)
				throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
					"XML element contains type attribute with with unknown namespace '{0}'", typeNameString), nameof(element));

			// As in XML Schema, "byte" is signed and maps to sbyte, while "unsignedByte" maps to
			// byte.
			switch (typeNameParts[1])
			{
				case "boolean":
					return XmlConvert.ToBoolean((string)element);
				case "byte":
					return XmlConvert.ToSByte((string)element);
				case "unsignedByte":
					return XmlConvert.ToByte((string)element);
				case "short":
					return XmlConvert.ToInt16((string)element);
				case "unsignedShort":
					return XmlConvert.ToUInt16((string)element);
				case "int":
					return XmlConvert.ToInt32((string)element);
				case "unsignedInt":
					return XmlConvert.ToUInt32((string)element);
				case "long":
					return XmlConvert.ToInt64((string)element);
				case "unsignedLong":
					return XmlConvert.ToUInt64((string)element);
				case "float":
					return XmlConvert.ToSingle((string)element);
				case "double":
					return XmlConvert.ToDouble((string)element);
				case "decimal":
					return XmlConvert.ToDecimal((string)element);
				case "dateTime":
					// RoundtripKind on both sides keeps the DateTimeKind, so a UTC value written
					// with a trailing Z reads back as UTC.
					return XmlConvert.ToDateTime((string)element, XmlDateTimeSerializationMode.RoundtripKind);
				case "string":
					return (string)element;
				case "guid":
					return new Guid((string)element);
				default:
					throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
						"XML element contains unknown type attribute '{0}'", typeNameString), nameof(element));
			}
		}

		public static void SetTypedValue(this XElement element, object value, IConverter converter)
		{
			ArgumentNullExceptionEx.ThrowIfNull(element, nameof(element));

			// Null values are rejected instead of being written.
			if (value == null)
				throw new ArgumentNullException(nameof(value), "Value must not be null for element " + element.Name);

			// Mirrors GetTypedValue

			string str;
			string typeSuffix;
			// The schema namespace with prefix "a" is the default; only Guid switches to the WSDL
			// types namespace with prefix "w".
			var ns = SchemaXmlNamespace.ToString();
			var prefix = "a";

			var type = value.GetType();

			// Enums report their underlying TypeCode, and unboxing to that type is allowed, so an
			// int-based enum is written as its integer with type "int".
			switch (Type.GetTypeCode(type))
			{
				case TypeCode.Boolean:
					str = XmlConvert.ToString((bool)value);
					typeSuffix = ":boolean";
					break;
				case TypeCode.SByte:
					str = XmlConvert.ToString((sbyte)value);
					typeSuffix = ":byte";
					break;
				case TypeCode.Byte:
					str = XmlConvert.ToString((byte)value);
					typeSuffix = ":unsignedByte";
					break;
				case TypeCode.Int16:
					str = XmlConvert.ToString((short)value);
					typeSuffix = ":short";
					break;
				case TypeCode.UInt16:
					str = XmlConvert.ToString((ushort)value);
					typeSuffix = ":unsignedShort";
					break;
				case TypeCode.Int32:
					str = XmlConvert.ToString((int)value);
					typeSuffix = ":int";
					break;
				case TypeCode.UInt32:
					str = XmlConvert.ToString((uint)value);
					typeSuffix = ":unsignedInt";
					break;
				case TypeCode.Int64:
					str = XmlConvert.ToString((long)value);
					typeSuffix = ":long";
					break;
				case TypeCode.UInt64:
					str = XmlConvert.ToString((ulong)value);
					typeSuffix = ":unsignedLong";
					break;
				case TypeCode.Single:
					str = XmlConvert.ToString((float)value);
					typeSuffix = ":float";
					break;
				case TypeCode.Double:
					str = XmlConvert.ToString((double)value);
					typeSuffix = ":double";
					break;
				case TypeCode.Decimal:
					str = XmlConvert.ToString((decimal)value);
					typeSuffix = ":decimal";
					break;
				case TypeCode.DateTime:
					str = XmlConvert.ToString((DateTime)value, XmlDateTimeSerializationMode.RoundtripKind);
					typeSuffix = ":dateTime";
					break;
				case TypeCode.String:
					str = (string)value;
					typeSuffix = ":string";
					break;
				default:
					// Guid has TypeCode.Object, so it is caught here.
					if (type == typeof(Guid))
					{
						str = XmlConvert.ToString((Guid)value);
						ns = WsdlTypeXmlNamespace.ToString();
						typeSuffix = ":guid";
						prefix = "w";
					}
					else
					{
						// Any other type is stored as converter text tagged as string, so it reads
						// back as a string and not as its original type.
						str = (string)converter.ChangeType(typeof(string), value);
						typeSuffix = ":string";
					}
					break;
			}

			// Only the converter branch can yield null, since value is non-null; the element then
			// gets xsi:nil instead of text and a type.
			if (str == null)
			{
				element.Add(new XAttribute(SchemaInstanceXmlNamespace + "nil", "true"));
			}
			else
			{
				// The lookup also searches ancestors, so an existing binding is reused and a
				// declaration is added only when the namespace is not in scope.
				var prefixOfNamespace = element.GetPrefixOfNamespace(ns);
				if (prefixOfNamespace == null)
				{
					element.Add(new XAttribute(XNamespace.Xmlns + prefix, ns));
					prefixOfNamespace = prefix;
				}

				// Setting Value replaces any existing child content, and adding a second xsi:type
				// throws, so call this once per element.
				element.Value = str;
				element.Add(new XAttribute(SchemaInstanceXmlNamespace + "type", prefixOfNamespace + typeSuffix));
			}
		}

		/// <summary>
		/// Recursion runs even without a parent, so the root keeps its own declarations while every
		/// descendant is cleaned.
		/// </summary>
		public static void RemoveRedundantNamespaces(this XElement element)
		{
			var parent = element.Parent;
			if (parent != null)
			{
				// Find and remove the redundant namespace declarations
				var attributes = null as List<XAttribute>;
				var namespaceAttributes = element.Attributes()
					.Where(x => x.IsNamespaceDeclaration);
				foreach (var attribute in namespaceAttributes)
				{
					// Is the prefix is the same in the parent
					if (!string.IsNullOrEmpty(parent.GetPrefixOfNamespace(attribute.Value)))
					{
						// Removals are collected first because removing attributes while
						// enumerating them would break the enumeration.
						attributes ??= new List<XAttribute>();
						attributes.Add(attribute);
					}
				}

				// Remove the redundant declarations
				if (attributes != null)
					foreach (var attribute in attributes)
						attribute.Remove();
			}

			// Cleanup child declarations
			foreach (var child in element.Elements())
				child.RemoveRedundantNamespaces();
		}

		/// <summary>
		/// Names are compared by local and namespace name, so prefixes and namespace declarations
		/// are ignored; the remaining attributes and child nodes must match in order.
		/// </summary>
		public static bool DeepSemanticEquals(this XElement element, XElement other)
		{
			if (ReferenceEquals(element, other))
				return true;
			if (element == null || other == null)
				return false;
			if (!Equals(element.Name, other.Name))
				return false;
			if (!element.Attributes().Where(a => !a.IsNamespaceDeclaration).SequenceEqual(other.Attributes().Where(a => !a.IsNamespaceDeclaration), AttributeComparer))
				return false;
			return element.Nodes().SequenceEqual(other.Nodes(), ElementComparer);
		}

		private static bool NodeEquals(XNode node1, XNode node2)
		{
			if (ReferenceEquals(node1, node2))
				return true;
			// CDATA nodes derive from XText, so CDATA and plain text with the same value compare
			// equal, and whitespace-only text nodes count as content.
			if (node1 is XText textNode1 && node2 is XText textNode2)
				return string.Equals(textNode1.Value, textNode2.Value, StringComparison.Ordinal);
			// Comments, processing instructions and other node kinds are equal only when they are
			// the same instance.
			return node1 is XElement element1 &&
				node2 is XElement element2 &&
				DeepSemanticEquals(element1, element2);
		}

		/// <summary>
		/// SequenceEqual calls only the equality delegate, so these reference-based hashes matter
		/// only if the comparers are used in hashed collections.
		/// </summary>
		private static int NodeHashCode(XNode node)
		{
			return node.GetHashCode();
		}

		private static bool AttributeEquals(XAttribute attribute1, XAttribute attribute2)
		{
			if (ReferenceEquals(attribute1, attribute2))
				return true;
			if (attribute1 == null || attribute2 == null)
				return false;
			if (!Equals(attribute1.Name, attribute2.Name))
				return false;
			return string.Equals(attribute1.Value, attribute2.Value, StringComparison.Ordinal);
		}

		private static int AttributeHashCode(XAttribute attribute)
		{
			return attribute.GetHashCode();
		}

		/// <summary>
		/// Calls with two XName arguments in this class bind to this overload instead of
		/// object.Equals, comparing the name strings ordinally.
		/// </summary>
		private static bool Equals(XName node1, XName node2)
		{
			return string.Equals(node1.LocalName, node2.LocalName, StringComparison.Ordinal) &&
				string.Equals(node1.NamespaceName, node2.NamespaceName, StringComparison.Ordinal);
		}

		private static readonly IEqualityComparer<XNode> ElementComparer =
			new Utilities.DelegatedEqualityComparer<XNode>(NodeEquals, NodeHashCode);

		private static readonly IEqualityComparer<XAttribute> AttributeComparer =
			new Utilities.DelegatedEqualityComparer<XAttribute>(AttributeEquals, AttributeHashCode);
	}
}
