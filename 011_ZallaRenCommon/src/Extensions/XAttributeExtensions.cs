/*
 * Parses an XML attribute's value into an enum, with variants that throw on a null attribute, fall
 * back to a default, or return null when parsing fails.
 */
using System;
using System.Xml.Linq;

namespace ZallaRen.Common.Extensions
{
	public static class XAttributeExtensions
	{
		public static TEnum AsEnum<TEnum>(this XAttribute attribute) where TEnum : struct, Enum
		{
			if (!typeof(TEnum).IsEnum)
				throw new ArgumentException("TEnum must be an enum.");

			ArgumentNullExceptionEx.ThrowIfNull(attribute, nameof(attribute));

			return EnumPoly.Parse<TEnum>(attribute.Value);
		}
		public static TEnum AsEnum<TEnum>(this XAttribute attribute, TEnum defaultValue) where TEnum : struct, Enum
		{
			if (!typeof(TEnum).IsEnum)
				throw new ArgumentException("TEnum must be an enum.");

			// Only a missing attribute yields the default; a present attribute with an unparsable
			// value still goes to the parser.
			if (attribute == null)
				return defaultValue;

			return EnumPoly.Parse<TEnum>(attribute.Value);
		}

		public static TEnum? AsEnumOrNull<TEnum>(this XAttribute attribute) where TEnum : struct, Enum
		{
			if (!typeof(TEnum).IsEnum)
				throw new ArgumentException("TEnum must be an enum.");

			ArgumentNullExceptionEx.ThrowIfNull(attribute, nameof(attribute));

			// Enum.TryParse makes an unparsable value yield null, while a missing attribute still
			// throws.
			return Enum.TryParse<TEnum>(attribute.Value, out var result) ? result : null;
		}
	}
}
