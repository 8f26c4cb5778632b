/*
 * Declares conversion to a Type or TypeCode from objects or character spans, in throwing and Try
 * forms, plus instance creation through a public parameterless constructor. The nullability
 * attributes promise non-null results for non-null input.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace ZallaRen.Common
{
	public interface IConverter
	{
		bool TryChangeType(Type type, object value, [NotNullIfNotNull("value")] out object result);

		bool TryChangeType(TypeCode typeCode, object value, [NotNullIfNotNull("value")] out object result);

		[return: NotNullIfNotNull("value")]
		object ChangeType(Type type, object value);

		[return: NotNull]
		object ChangeType(TypeCode typeCode, ReadOnlySpan<char> text);

		[return: NotNullIfNotNull("value")]
		object ChangeType(TypeCode typeCode, object value);

		object CreateType([DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicParameterlessConstructor)] Type type);
	}
}
