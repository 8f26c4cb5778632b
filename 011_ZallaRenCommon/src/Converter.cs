/*
 * Converts values between types and serves as the shared conversion service behind IConverter.
 * Primitive targets go through XmlConvert, so text uses invariant, XML-style formats. Other
 * targets use a static registry of TypeConverters, with TypeDescriptor as the fallback. The
 * registry is static and shared by every instance: registrations write to a dictionary under a
 * lock, and lookups read a lazily rebuilt copy, so writes never disturb a lookup in progress.
 * Strings parsed to value types, or to PointInTime, are memoised in a process-wide cache that is
 * emptied after every 50,000 misses. The Try methods wrap ChangeType and turn cast, format and
 * overflow failures into false plus a debug log entry.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Xml;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.Common.Utilities;

namespace ZallaRen.Common
{
    /// <summary>
    /// Provides methods for converting values to other types.
    /// </summary>
    public class Converter : IConverter
    {
        /// <summary>
        /// Serialises writes to Registrations and the rebuilding of Snapshot; readers that find a
        /// ready snapshot never take it.
        /// </summary>
        private static readonly object RegistryLock = new object();
        /// <summary>
        /// Only these four characters are trimmed from Boolean text in the object overload; the
        /// span overload trims all whitespace instead.
        /// </summary>
        private static readonly char[] WhitespaceChars = new[] { ' ', '\t', '\n', '\r' };
        /// <summary>
        /// Keyed by the exact input text plus the target type, so "A" and "a", or the same text for
        /// two types, are separate entries; values are boxed results shared by every caller that
        /// hits the entry.
        /// </summary>
        private static readonly ConcurrentDictionary<(string Text, Type Type), object> Cache = new ConcurrentDictionary<(string Text, Type Type), object>();

        /// <summary>
        /// A list of <see cref="System.ComponentModel.TypeConverter"/>'s for specific types.
        /// </summary>
        private static readonly Dictionary<Type, TypeConverter> Registrations = new Dictionary<Type, TypeConverter>();
        /// <summary>
        /// CacheCount counts cache value-factory runs; ClearCache is a 0/1 flag that asks the next
        /// parse to empty the cache.
        /// </summary>
        private static int CacheCount = 0;
        private static int ClearCache = 0;
        /// <summary>
        /// A read-only copy of Registrations, or null when a registration has made it stale;
        /// volatile so every thread sees the reset at once.
        /// </summary>
        private static volatile Dictionary<Type, TypeConverter>? Snapshot;
        private readonly ILogger logger;

        /// <summary>
        /// The logger is only used for debug messages about failed Try conversions and cache
        /// clearing.
        /// </summary>
        public Converter(ILogger logger)
        {
            this.logger = logger;
        }

        /// <summary>
        /// Registers a <see cref="System.ComponentModel.TypeConverter"/> for a given <see cref="System.Type"/>. Registrations are
        /// inherited by all types derived from the type the converter is registered on.
        /// </summary>
        /// <param name="type">The <see cref="System.Type"/> the <paramref name="converter"/> is for.</param>
        /// <param name="converter">The <see cref="System.ComponentModel.TypeConverter"/> to use when converting values of type <paramref name="type"/>.</param>
        public static void RegisterTypeConverter(Type type, TypeConverter converter)
        {
            // A second registration for the same type replaces the first.
            lock(RegistryLock)
            {
                Registrations[type] = converter;
                // Dropping the snapshot makes the next lookup copy Registrations again, so the new
                // entry becomes visible to readers.
                Snapshot = null;
            }
        }

        /// <summary>
        /// Whether a type registration exists.
        /// </summary>
        /// <param name="type">The type to check for.</param>
        /// <returns>Returns true if the type exists as a registration, false if it doesn't.</returns>
        /// <seealso cref="RegisterTypeConverter(Type, TypeConverter)"/>
        public static bool IsTypeRegistered(Type type)
        {
            // Also true when only a base type is registered, and in that case the lookup registers
            // the queried type itself as a side effect.
            return FindInRegistry(type) is not null;
        }

        /// <summary>
        /// Searches for the type converter for a given <paramref name="type"/> and all base types (if any).
        /// </summary>
        /// <param name="type">The <see cref="Type"/> we want a <see cref="TypeConverter"/> for.</param>
        /// <returns>The first <see cref="TypeConverter"/> find for <paramref name="type"/> or one of its base types; otherwise
        /// a null refernce if a <see cref="TypeConverter"/> for <paramref name="type"/> cannot be
        /// found.</returns>
        private static TypeConverter? FindInRegistry(Type type)
        {
            // A snapshot is needed so that iteration doesn't fail in cases 
            // when the underlying dictionary gets modified during enumeration
            var snapshot = Snapshot;
            // Double-checked: the volatile field is read again under the lock, so concurrent
            // readers build only one copy.
            if(snapshot is null)
            {
                lock(RegistryLock)
                {
                    snapshot = Snapshot ??= new Dictionary<Type, TypeConverter>(Registrations);
                }
            }

            // Walks the class chain only, never interfaces; for a struct the chain ends at
            // ValueType and then Object, so a converter registered on object applies to every
            // type.
            for(var t = type; t is not null; t = t.BaseType)
            {
                if(snapshot.TryGetValue(t, out var converter))
                {
                    // Copies a base-type match onto the derived type so later lookups hit
                    // directly, which again invalidates the snapshot. Example: with a converter on
                    // Animal, looking up Dog registers Dog too; a later re-registration on Animal
                    // no longer reaches Dog, because Dog now has its own entry.
                    if(t != type) RegisterTypeConverter(type, converter);
                    return converter;
                }
            }

            // GetConverter then falls back to TypeDescriptor.
            return null;
        }

        /// <summary>
        /// Retrieves the <see cref="TypeConverter"/> for a given <see cref="Type"/>.
        /// </summary>
        /// <param name="type">The <see cref="Type"/> to get the converter for.</param>
        /// <returns>The first <see cref="TypeConverter"/> find for <paramref name="type"/> or one of its base types; otherwise
        /// a <see cref="TypeConverter"/> obtains from the <see cref="TypeDescriptor"/>.</returns>
        private static TypeConverter? GetConverterFallback(Type type)
            => TypeDescriptor.GetConverter(type);

        /// <summary>
        /// Retrieves the <see cref="TypeConverter"/> for a given <see cref="Type"/>.
        /// </summary>
        /// <param name="type">The <see cref="Type"/> to get the converter for.</param>
        /// <returns>The first <see cref="TypeConverter"/> find for <paramref name="type"/> or one of its base types; otherwise
        /// a <see cref="TypeConverter"/> obtains from the <see cref="TypeDescriptor"/>.</returns>
        internal static TypeConverter? GetConverter(Type type)
            => FindInRegistry(type)
            ?? GetConverterFallback(type);

        /// <summary>
        /// Only these three exception types become false; anything else, such as an
        /// ArgumentNullException for a null type or a NotSupportedException from a TypeConverter,
        /// still propagates to the caller.
        /// </summary>
        bool IConverter.TryChangeType(Type type, object? value, [NotNullIfNotNull(nameof(value))] out object? result)
        {
            try
            {
                result = ChangeType(type, value);
                return true;
            }
            catch(InvalidCastException e)
            {
                LogTryChangeTypeFailure(e, value, type);
                result = null;
                return false;
            }
            catch(FormatException e)
            {
                LogTryChangeTypeFailure(e, value, type);
                result = null;
                return false;
            }
            catch(OverflowException e)
            {
                LogTryChangeTypeFailure(e, value, type);
                result = null;
                return false;
            }
        }

        /// <summary>
        /// Same contract as the Type overload, but for a primitive type code; an undefined code
        /// throws ArgumentOutOfRangeException, which is not caught.
        /// </summary>
        bool IConverter.TryChangeType(TypeCode typeCode, object? value, [NotNullIfNotNull(nameof(value))] out object? result)
        {
            try
            {
                result = ChangeType(typeCode, value);
                return true;
            }
            catch(InvalidCastException e)
            {
                LogTryChangeTypeFailure(e, value, typeCode);
                result = null;
                return false;
            }
            catch(FormatException e)
            {
                LogTryChangeTypeFailure(e, value, typeCode);
                result = null;
                return false;
            }
            catch(OverflowException e)
            {
                LogTryChangeTypeFailure(e, value, typeCode);
                result = null;
                return false;
            }
        }

        /// <summary>
        /// type is taken as object so both a Type and a TypeCode can be written into the message.
        /// </summary>
        private void LogTryChangeTypeFailure(Exception e, object? value, object? type)
        {
            var logger = this.logger;
            logger.LogDebug(e, $"Failed to convert {value} to {type}.");
        }

        /// <summary>
        /// The public surface is reached only through IConverter; these members forward to the
        /// private overloads.
        /// </summary>
        object? IConverter.ChangeType(Type type, object? value)
            => ChangeType(type, value);

        object? IConverter.ChangeType(TypeCode typeCode, object? value)
            => ChangeType(typeCode, value);

        object? IConverter.ChangeType(TypeCode typeCode, ReadOnlySpan<char> text)
            => ChangeType(typeCode, text);

        /// <summary>
        /// Checks run in a fixed order: Nullable, primitive type code, null input, object, string
        /// target, string source, and finally a general TypeConverter conversion.
        /// </summary>
        private object? ChangeType(Type type, object? value)
        {
            ArgumentNullExceptionEx.ThrowIfNull(type);
            // Null stays null for Nullable targets; any other value is converted to the underlying
            // type, so int? from "5" yields a boxed int 5.
            var nullableType = Nullable.GetUnderlyingType(type);
            if(nullableType is not null)
            {
                if(value is null) return null;
                return ChangeType(nullableType, value);
            }

            // An enum reports the type code of its underlying integer, so only numeric text or
            // numbers work here: "2" parses to int 2 and Enum.ToObject then wraps it.
            var typeCode = Type.GetTypeCode(type);
            if(typeCode != TypeCode.Object)
            {
                var result = ChangeType(typeCode, value);

                if(type.IsEnum)
                {
                    return Enum.ToObject(type, result);
                }

                return result;
            }

            // Reaching here means the type code is Object, so a non-nullable struct such as Guid
            // cannot take null, while a class target passes null through.
            if(value is null)
            {
                if(type.IsValueType)
                    throw new InvalidCastException("Cannot convert null to a value type.");

                return null;
            }

            if(type == typeof(object)) return value;

            // Guid uses the hyphenated "D" form and DateTimeOffset the XmlConvert form, matching
            // the parse path below so values round-trip. Any other type needs a converter that can
            // go both to and from string.
            if(type == typeof(string))
            {
                if(value is DateTimeOffset dateTimeOffset)
                    return XmlConvert.ToString(dateTimeOffset);

                if(value is Guid guid)
                    return guid.ToString("D");

                if(value is BitField f)
                    return f.ToBase64String();

                var converter = GetConverter(value.GetType());
                if(converter is not null
                && converter.CanConvertFrom(typeof(string))
                && converter.CanConvertTo(typeof(string)))
                {
                    return converter.ConvertToInvariantString(value);
                }

                throw new InvalidCastException($"Type converter for {value.GetType()} cannot convert to and from string.");
            }

            if(value is string s)
            {
                // BitField text is decoded from Base64 on every call and never enters the cache.
                if(type == typeof(BitField))
                    return BitField.FromBase64String(s);

                // Cache parsed values for value types (structs) because they cause the most amount of conversions
                // (e.g. GUIDs).
                // Note: Since ConcurrentDictionary is built for concurrency, we don't bother using the write lock mutex here.
                if(type.IsValueType || type == typeof(PointInTime))
                {
                    // Resets the flag atomically, so of several threads that see it set, only one
                    // clears the cache.
                    if(Interlocked.CompareExchange(ref ClearCache, 0, 1) == 1)
                    {
                        this.logger.LogDebug("Clearing Converter cache");
                        Cache.Clear();
                    }

                    // GetOrAdd may run the factory more than once for the same key under
                    // contention, and only one result is stored. An exception from the factory
                    // propagates and nothing is cached for that key.
                    return Cache.GetOrAdd((s, type), t =>
                    {
                        // Example: the 50,000th factory run sets the flag; the clear happens at
                        // the start of the next call on this path, so the cache holds roughly
                        // 50,000 entries at most.
                        if(Interlocked.Increment(ref CacheCount) % 50000 == 0)
                            ClearCache = 1;

                        // XmlConvert and the exact "D" format mirror the to-string path, so a
                        // braced or unhyphenated Guid is rejected with a FormatException.
                        if(t.Type == typeof(DateTimeOffset))
                            return XmlConvert.ToDateTimeOffset(t.Text);

                        if(t.Type == typeof(Guid))
                            return Guid.ParseExact(t.Text, "D");

                        var converter = GetConverter(t.Type);
                        if(converter is not null
                        && converter.CanConvertFrom(typeof(string))
                        && converter.CanConvertTo(typeof(string)))
                        {
                            return converter.ConvertFromInvariantString(t.Text);
                        }

                        throw new InvalidCastException($"Type converter for {t.Type} cannot convert to and from string.");
                    });
                }

                {
                    // Reference targets other than PointInTime are parsed on every call, with no
                    // caching.
                    var converter = GetConverter(type);
                    if(converter is not null
                    && converter.CanConvertFrom(typeof(string))
                    && converter.CanConvertTo(typeof(string)))
                    {
                        return converter.ConvertFromInvariantString(s);
                    }

                    throw new InvalidCastException($"Type converter for {type} cannot convert to and from string.");
                }
            }

            {
                // The converter belongs to the target type and must accept the source type in both
                // directions; the conversion runs with the invariant culture.
                var converter = GetConverter(type);
                if(converter is not null
                && converter.CanConvertFrom(value.GetType())
                && converter.CanConvertTo(value.GetType()))
                {
                    return converter.ConvertFrom(null, CultureInfo.InvariantCulture, value);
                }
            }

            throw new InvalidCastException($"No conversion found for {value.GetType()} to {type}.");
        }

        /// <summary>
        /// Handles primitive targets: string input is parsed, string output is formatted, and every
        /// other pair goes to Convert.ChangeType.
        /// </summary>
        private static object? ChangeType(TypeCode typeCode, object? value)
        {
            if(value is null)
            {
                // String is the only type code for which null is a valid result.
                if(typeCode == TypeCode.String)
                    return null;
                throw new InvalidCastException($"Cannot convert null to {typeCode}.");
            }

            if(value is string s)
            {
                switch(typeCode)
                {
                    case TypeCode.Boolean:
                        // Example: " TRUE\n" trims to "TRUE" and matches bool.TrueString ignoring
                        // case; "yes" ends in a FormatException. The lowercase checks only catch
                        // the common forms early.
                        s = s.Trim(WhitespaceChars);
                        if(s == "1" || s == "true") return BooleanBoxes.TrueBox;
                        if(s == "0" || s == "false") return BooleanBoxes.FalseBox;
                        if(string.Equals(s, bool.TrueString, StringComparison.OrdinalIgnoreCase)) return BooleanBoxes.TrueBox;
                        if(string.Equals(s, bool.FalseString, StringComparison.OrdinalIgnoreCase)) return BooleanBoxes.FalseBox;
                        throw new FormatException(string.Format(CultureInfo.InvariantCulture, "The string '{0}' is not a valid Boolean value.", s));
                    // XmlConvert parses XML Schema lexical forms regardless of culture, e.g. "1E3"
                    // or "INF" for Double; Char requires exactly one character.
                    case TypeCode.Char: return XmlConvert.ToChar(s);
                    case TypeCode.SByte: return XmlConvert.ToSByte(s);
                    case TypeCode.Byte: return XmlConvert.ToByte(s);
                    case TypeCode.Int16: return XmlConvert.ToInt16(s);
                    case TypeCode.UInt16: return XmlConvert.ToUInt16(s);
                    case TypeCode.Int32: return XmlConvert.ToInt32(s);
                    case TypeCode.UInt32: return XmlConvert.ToUInt32(s);
                    case TypeCode.Int64: return XmlConvert.ToInt64(s);
                    case TypeCode.UInt64: return XmlConvert.ToUInt64(s);
                    case TypeCode.Single: return XmlConvert.ToSingle(s);
                    case TypeCode.Double: return XmlConvert.ToDouble(s);
                    case TypeCode.Decimal: return XmlConvert.ToDecimal(s);
                    // RoundtripKind keeps the kind the text implies: a trailing "Z" gives Utc, no
                    // offset gives Unspecified.
                    case TypeCode.DateTime: return XmlConvert.ToDateTime(s, XmlDateTimeSerializationMode.RoundtripKind);
                    case TypeCode.String: return s;
                    // Object as a target code means no narrowing, so the original string is
                    // returned.
                    case TypeCode.Object: return s;

                    // Empty and DBNull cannot hold a parsed value; undefined codes fall to default
                    // and throw ArgumentOutOfRangeException, which TryChangeType does not catch.
                    case TypeCode.Empty:
                    case TypeCode.DBNull:
                        throw new InvalidCastException($"Cannot convert string to {typeCode}.");

                    default:
                        throw new ArgumentOutOfRangeException(nameof(typeCode), typeCode, "Unknown TypeCode.");
                }
            }

            if(typeCode == TypeCode.String)
            {
                // Dispatches on the value's own type code, so an enum is written as its number: a
                // value backed by 2 becomes "2".
                var valueTypeCode = Type.GetTypeCode(value.GetType());
                switch(valueTypeCode)
                {
                    // XmlConvert writes lowercase "true"/"false" and invariant numbers, all of
                    // which the string branch above parses back.
                    case TypeCode.Boolean: return XmlConvert.ToString((bool)value);
                    case TypeCode.Char: return XmlConvert.ToString((char)value);
                    case TypeCode.SByte: return XmlConvert.ToString((sbyte)value);
                    case TypeCode.Byte: return XmlConvert.ToString((byte)value);
                    case TypeCode.Int16: return XmlConvert.ToString((short)value);
                    case TypeCode.UInt16: return XmlConvert.ToString((ushort)value);
                    case TypeCode.Int32: return XmlConvert.ToString((int)value);
                    case TypeCode.UInt32: return XmlConvert.ToString((uint)value);
                    case TypeCode.Int64: return XmlConvert.ToString((long)value);
                    case TypeCode.UInt64: return XmlConvert.ToString((ulong)value);
                    case TypeCode.Single: return XmlConvert.ToString((float)value);
                    case TypeCode.Double: return XmlConvert.ToString((double)value);
                    case TypeCode.Decimal: return XmlConvert.ToString((decimal)value);
                    case TypeCode.DateTime: return XmlConvert.ToString((DateTime)value, XmlDateTimeSerializationMode.RoundtripKind);
                    case TypeCode.String: return value;

                    // Something is wrong if there's a value that returns one of these.
                    case TypeCode.Empty:
                    case TypeCode.DBNull:
                        throw new InvalidCastException($"Cannot convert '{value.GetType()}' to string.");

                    // Values with TypeCode.Object end up here and reuse the same special cases as
                    // the Type overload, so both paths write identical text.
                    default:
                        if(value is DateTimeOffset dateTimeOffset)
                            return XmlConvert.ToString(dateTimeOffset);

                        if(value is Guid guid)
                            return guid.ToString("D");

                        if(value is BitField f)
                            return f.ToBase64String();

                        {
                            var converter = GetConverter(value.GetType());
                            if(converter is not null
                            && converter.CanConvertFrom(typeof(string))
                            && converter.CanConvertTo(typeof(string)))
                            {
                                return converter.ConvertToInvariantString(value);
                            }

                            throw new InvalidCastException($"Cannot convert '{value.GetType()}' to string.");
                        }
                }
            }

            // Non-string to non-string conversions follow Convert.ChangeType with the invariant
            // culture. For example, int 300 to Byte throws OverflowException, double 2.5 to Int32
            // gives 2 (rounding to even), and any non-zero number to Boolean gives true.
            return Convert.ChangeType(value, typeCode, CultureInfo.InvariantCulture);

        }

        /// <summary>
        /// The span form has no null input. It avoids allocation only for Boolean and Char; every
        /// numeric, date and string case copies the text into a new string first.
        /// </summary>
        private static object ChangeType(TypeCode typeCode, ReadOnlySpan<char> text)
        {
            switch(typeCode)
            {
                case TypeCode.Boolean:
                    text = text.Trim();
                    // "1" must match exactly, while "True" in any letter case is accepted after
                    // trimming all whitespace.
                    if(text.Equals("1".AsSpan(), StringComparison.Ordinal) || text.Equals(bool.TrueString.AsSpan(), StringComparison.OrdinalIgnoreCase)) return BooleanBoxes.TrueBox;
                    if(text.Equals("0".AsSpan(), StringComparison.Ordinal) || text.Equals(bool.FalseString.AsSpan(), StringComparison.OrdinalIgnoreCase)) return BooleanBoxes.FalseBox;
                    throw new FormatException($"Failed to parse {text.ToString()} as a Boolean");

                case TypeCode.Char:
                    // Checked here rather than relying on XmlConvert, because this overload reads
                    // the character straight from the span.
                    if(text.Length != 1)
                        throw new FormatException($"The value {text.ToString()} is not a character since the length is not 1");
                    return text[0];
                case TypeCode.SByte: return XmlConvert.ToSByte(text.ToString());
                case TypeCode.Byte: return XmlConvert.ToByte(text.ToString());
                case TypeCode.Int16: return XmlConvert.ToInt16(text.ToString());
                case TypeCode.UInt16: return XmlConvert.ToUInt16(text.ToString());
                case TypeCode.Int32: return XmlConvert.ToInt32(text.ToString());
                case TypeCode.UInt32: return XmlConvert.ToUInt32(text.ToString());
                case TypeCode.Int64: return XmlConvert.ToInt64(text.ToString());
                case TypeCode.UInt64: return XmlConvert.ToUInt64(text.ToString());
                case TypeCode.Single: return XmlConvert.ToSingle(text.ToString());
                case TypeCode.Double: return XmlConvert.ToDouble(text.ToString());
                case TypeCode.Decimal: return XmlConvert.ToDecimal(text.ToString());
                case TypeCode.DateTime: return XmlConvert.ToDateTime(text.ToString(), XmlDateTimeSerializationMode.RoundtripKind);
                case TypeCode.String: return text.ToString();
                case TypeCode.Object: return text.ToString();
                case TypeCode.Empty:
                case TypeCode.DBNull:
                    // Invariant formatting keeps the message independent of the current culture.
                    throw new InvalidCastException(FormattableString.Invariant($"Cannot convert '{text.ToString()}' to {typeCode}."));
                default:
                    throw new ArgumentOutOfRangeException(nameof(typeCode), typeCode, "Unknown TypeCode.");
            }
        }

        /// <summary>
        /// Calls the public parameterless constructor; the attribute tells trimming tools to keep
        /// that constructor on any type passed in. A value type yields its boxed default.
        /// </summary>
        public object CreateType([DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicParameterlessConstructor)] Type type)
            => Activator.CreateInstance(type)!;
    }
}
