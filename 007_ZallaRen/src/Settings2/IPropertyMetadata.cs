using System;

namespace ZallaRen.Settings2
{
    /// <summary>
    /// Describes one settings property: its name, default, value type and owning type, plus flags
    /// that govern how it is stored, edited and converted.
    /// </summary>
    public interface IPropertyMetadata
    {
        string Name { get; }
        object DefaultValue { get; }
        Type PropertyType { get; }
        Type TargetType { get; }
        bool IsLocalOnly { get; }
        bool IsReadOnly { get; }
        bool IsDictionary { get; }
        bool IsImmutableMap { get; }
        bool UseDefault { get; }
        bool IsContentReadOnly { get; }
        bool IsEnumerable { get; }

        /// <summary>
        ///     Converts existing property to type 'PropertyType'
        /// </summary>
        object Convert(object value);

        /// <summary>
        ///     Attempts to convert provided value into type 'PropertyType'
        /// </summary>
        bool TryConvertBack(object value, out object convertedValue);
    }
}
