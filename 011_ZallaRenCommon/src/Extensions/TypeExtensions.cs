/*
 * Reflection helpers that turn a missing embedded resource or public property into an
 * ArgumentOutOfRangeException instead of a null result.
 */
using System;
using System.IO;
using System.Reflection;

namespace ZallaRen.Common.Extensions
{
	public static class TypeExtensions
	{
		public static Stream GetManifestResourceStreamOrThrow(this Type type, string name)
		{
			// The resource name is scoped by the namespace of the given type.
			return type.Assembly.GetManifestResourceStream(type, name) ??
				throw new ArgumentOutOfRangeException(nameof(name), name, "The specified resource could not be found.");
		}

		public static PropertyInfo GetPropertyOrThrow(this Type type, string name)
		{
			return type.GetProperty(name) ??
				throw new ArgumentOutOfRangeException(nameof(name), $"Property {name} not found");
		}
	}
}
