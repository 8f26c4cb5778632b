/*
 * XML helpers that read a required child element, throwing ElementNotFoundException when it is
 * absent, or a child's boolean value with a fallback.
 */
using System.Globalization;
using System.Xml.Linq;

namespace ZallaRen.Common.Extensions
{
	public static class XContainerExtensions
	{
		public static XElement ElementOrThrow(this XContainer source, XName name)
		{
			ArgumentNullExceptionEx.ThrowIfNull(source, nameof(source));
			return source.Element(name) ?? throw new ElementNotFoundException(string.Format(CultureInfo.InvariantCulture,
				"The element {0} could not be found. ", name));
		}

		public static bool ValueOrDefault(this XContainer source, XName name, bool defaultValue)
		{
			ArgumentNullExceptionEx.ThrowIfNull(source, nameof(source));
			var element = source.Element(name);
			if (element == null)
				return defaultValue;
			// The explicit bool conversion parses the text as xs:boolean and throws
			// FormatException on other text; only a missing element gives the default.
			return (bool)(element);
		}
	}
}
