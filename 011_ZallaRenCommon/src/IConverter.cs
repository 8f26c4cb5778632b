using System;
using System.Diagnostics.CodeAnalysis;

using JetBrains.Annotations;

namespace ZallaRen.Common
{
    /// <summary>
    /// Helper for converting values.
    /// </summary>
    [PublicAPI]
    public interface IConverter
    {
        /// <summary>
        /// Converts the specified <paramref name="value"/> to a <see cref="Type"/>.
        /// </summary>
        /// <param name="type">The <see cref="Type"/> to convert to.</param>
        /// <param name="value">The value to convert.</param>
        /// <param name="result">The resulting converted value.</param>
        /// <returns>
        /// <see langword="true" /> if <paramref name="value"/> was converted to an instance of the <paramref name="type"/> specified;
        /// otherwise, <see langword="false" />.
        /// </returns>
        [ContractAnnotation("value:null => false")]
        bool TryChangeType(Type type, object value, [NotNullIfNotNull("value")] out object result);

        /// <summary>
        /// Converts the specified <paramref name="value"/> to a <see cref="TypeCode"/>.
        /// </summary>
        /// <param name="typeCode">The <see cref="TypeCode"/> to convert to.</param>
        /// <param name="value">The value to convert.</param>
        /// <param name="result">The resulting converted value.</param>
        /// <returns>
        /// <see langword="true" /> if <paramref name="value"/> was converted to an instance of the <paramref name="typeCode"/> specified;
        /// otherwise, <see langword="false" />.
        /// </returns>
        [ContractAnnotation("value:null => false")]
        bool TryChangeType(TypeCode typeCode, object value, [NotNullIfNotNull("value")] out object result);

        /// <summary>
        /// Converts the specified <paramref name="value"/> to a <see cref="Type"/>.
        /// </summary>
        /// <param name="type">The <see cref="Type"/> to convert to.</param>
        /// <param name="value">The value to convert.</param>
        /// <returns>An instance of the <see cref="Type"/> with the converted value.</returns>
        [return: NotNullIfNotNull("value")]
        object ChangeType(Type type, [JetBrains.Annotations.NotNull] object value);

        /// <summary>
        /// Converts the specified <paramref name="text"/> to a <see cref="TypeCode"/>.
        /// </summary>
        /// <param name="typeCode">The <see cref="TypeCode"/> to convert to.</param>
        /// <param name="text">The value to convert.</param>
        /// <returns>An instance of the <see cref="TypeCode"/> with the converted value.</returns>
        [return: System.Diagnostics.CodeAnalysis.NotNull]
        object ChangeType(TypeCode typeCode, ReadOnlySpan<char> text);

        /// <summary>
        /// Converts the specified <paramref name="value"/> to a <see cref="TypeCode"/>.
        /// </summary>
        /// <param name="typeCode">The <see cref="TypeCode"/> to convert to.</param>
        /// <param name="value">The value to convert.</param>
        /// <returns>An instance of the <see cref="TypeCode"/> with the converted value.</returns>
        [return: NotNullIfNotNull("value")]
        object ChangeType(TypeCode typeCode, [JetBrains.Annotations.NotNull] object value);

        /// <summary>
        /// Creates an instance of the specified <paramref name="type"/> using its parameterless constructor.
        /// </summary>
        /// <param name="type">The <see cref="Type"/> to create.</param>
        /// <returns>An instance of the <see cref="Type"/>.</returns>
        object CreateType([DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicParameterlessConstructor)] Type type);
    }
}
