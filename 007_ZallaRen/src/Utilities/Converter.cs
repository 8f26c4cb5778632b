using ZallaRen.Logging;
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Threading;
using static System.FormattableString;

namespace ZallaRen.Utilities
{
  /// <summary>
  /// Supports application-specific conversions from one type to another.
  /// </summary>
  public sealed class Converter
    : IConverter
  {
    private readonly ILogger m_logger;

    /// <summary>
    /// Initializes a new instance of the <see cref="Converter"/> class.
    /// </summary>
    /// <param name="logger">The logger; or <c>null</c> if unspecified.</param>
    public Converter(ILogger logger)
    {
      m_logger = logger;
    }

    /// <summary>
    /// Attempts to convert a value to a specified type.
    /// </summary>
    /// <param name="type">The type to which to convert the value.</param>
    /// <param name="value">An object that implements the <see cref="IConvertible"/> interface,
    /// or <c>null</c> to convert <see langword="null"/> from a reference type.</param>
    /// <param name="result">The converted value.</param>
    /// <returns>
    ///   <c>true</c> if the value was successfully converted; otherwise, false.
    /// </returns>
    bool IConverter.TryChangeType(
      Type type,
      object? value,
      [NotNullIfNotNull("value")] out object? result)
    {
      // Only cast, format and overflow failures become a false result. Any other exception,
      // including ArgumentNullException for a null type, still propagates to the caller.
      try
      {
        result = ChangeType(type, value);
        return true;
      }
      catch (InvalidCastException x)
      {
        // m_logger may be null according to the constructor docs, so it is called only when set.
        m_logger?.LogWarningFormat(x, FailedToConvertFormat, value, type);
        result = null;
        return false;
      }
      catch (FormatException x)
      {
        m_logger?.LogWarningFormat(x, FailedToConvertFormat, value, type);
        result = null;
        return false;
      }
      catch (OverflowException x)
      {
        m_logger?.LogWarningFormat(x, FailedToConvertFormat, value, type);
        result = null;
        return false;
      }
    }

    /// <summary>
    /// Attempts to convert a value to a specified type, as specified by type code.
    /// </summary>
    /// <param name="typeCode">The type code to which to convert the value.</param>
    /// <param name="value">An object that implements the <see cref="IConvertible"/> interface,
    /// or <c>null</c> to convert <see langword="null"/> from a reference type.</param>
    /// <param name="result">The converted value.</param>
    /// <returns>
    ///   <c>true</c> if the value was successfully converted; otherwise, false.
    /// </returns>
    bool IConverter.TryChangeType(
      TypeCode typeCode,
      object? value,
      [NotNullIfNotNull("value")] out object? result)
    {
      // Same failure handling as the Type overload: the three conversion exceptions are logged and
      // reported as false.
      try
      {
        result = ChangeType(typeCode, value);
        return true;
      }
      catch (InvalidCastException x)
      {
        m_logger?.LogWarningFormat(x, FailedToConvertFormat, value, typeCode);
        result = null;
        return false;
      }
      catch (FormatException x)
      {
        m_logger?.LogWarningFormat(x, FailedToConvertFormat, value, typeCode);
        result = null;
        return false;
      }
      catch (OverflowException x)
      {
        m_logger?.LogWarningFormat(x, FailedToConvertFormat, value, typeCode);
        result = null;
        return false;
      }
    }

    /// <summary>
    /// Returns an object of the specified type whose value is equivalent to the specified object.
    /// </summary>
    /// <param name="type">The type to which to convert the value.</param>
    /// <param name="value">An object that implements the <see cref="IConvertible"/> interface,
    /// or <c>null</c> to convert <see langword="null"/> from a reference type.</param>
    /// <returns>The converted value.</returns>
    object? IConverter.ChangeType(Type type, object? value)
    {
      return ChangeType(type, value);
    }

    /// <summary>
    /// Returns an object, as denoted by type code, whose value is equivalent to the specified object.
    /// </summary>
    /// <param name="typeCode">The type code to which to convert the value.</param>
    /// <param name="value">The object to convert; or <c>null</c> to convert <see langword="null"/>
    /// from a reference type.</param>
    /// <returns>The converted value.</returns>
    object? IConverter.ChangeType(TypeCode typeCode, object? value)
    {
      return ChangeType(typeCode, value);
    }

    /// <summary>
    /// Returns an object, as denoted by type code, whose value is equivalent to the text.
    /// </summary>
    /// <param name="typeCode">The type code to which to convert the value.</param>
    /// <param name="text">The text to convert.</param>
    /// <returns>The converted value.</returns>
    object? IConverter.ChangeType(TypeCode typeCode, ReadOnlySpan<char> text)
    {
      return ChangeType(typeCode, text);
    }

    /// <summary>
    /// Returns an object of the specified type whose value is equivalent to the specified object.
    /// </summary>
    /// <param name="type">The type to which to convert the value.</param>
    /// <param name="value">An object that implements the <see cref="IConvertible"/> interface,
    /// or <c>null</c> to convert <see langword="null"/> from a reference type.</param>
    /// <returns>The converted value.</returns>
    private object? ChangeType(Type type, object? value)
    {
      ArgumentNullExceptionEx.ThrowIfNull(type, nameof(type));

      // Primitives, string, DateTime, decimal and enums have a TypeCode other than Object, so they
      // take the TypeCode path. An enum maps to its underlying integer TypeCode, and the result is
      // then boxed back into the enum type.
      TypeCode typeCode = Type.GetTypeCode(type);
      if (typeCode != TypeCode.Object)
      {
        var result = ChangeType(typeCode, value);
        return type.IsEnum ? Enum.ToObject(type, result!) : result;
      }

      // Null is a valid result only for reference types. A non-primitive struct such as
      // DateTimeOffset throws here.
      if (value is null)
      {
        if (type.IsValueType)
        {
          throw new InvalidCastException("Cannot convert null to a value type.");
        }
        return null;
      }

      if (type == typeof(object))
      {
        return value;
      }

      if (type == typeof(string))
      {
        // DateTimeOffset is written in XML round-trip form rather than through its TypeConverter,
        // so the text parses back through the DateTimeOffset branch below.
        if (value is DateTimeOffset msdtOffset)
        {
          return System.Xml.XmlConvert.ToString(msdtOffset);
        }

        var sourceConverter = TypeDescriptor.GetConverter(value.GetType());
        // A type converter is accepted only if it converts both to and from string, so the text it
        // produces can be parsed back.
        if (sourceConverter != null
          && sourceConverter.CanConvertFrom(typeof(string))
          && sourceConverter.CanConvertTo(typeof(string)))
        {
          return sourceConverter.ConvertToInvariantString(value);
        }

        throw new InvalidCastException("Type converter for " + value.GetType() + " cannot convert to and from string.");
      }

      if (value is string valueString)
      {
        // Only value types and PointInTime are cached. Reference results are not cached, because a
        // shared cached instance could be mutated by a caller.
        if (type.IsValueType || type == typeof(DataSeries.PointInTime))
        {
          // CompareExchange resets the flag atomically, so only one thread clears the cache when a
          // clear is pending. Other threads see 0 and skip the clear.
          if (Interlocked.CompareExchange(ref ClearCache, 0, 1) == 1)
          {
            m_logger?.LogDebug("Clearing Converter cache");
            Cache.Clear();
          }

          // The key is the pair of text and target type, so "1" cached as int never collides with
          // "1" cached as double. The factory can run more than once for the same key under
          // contention, so it must have no side effects other than the counter.
          return Cache.GetOrAdd((valueString, type), t =>
          {
            // Every 50,000th cache miss sets a flag, and the next conversion clears the whole
            // cache. This limits the cache size without evicting entries one by one.
            if (Interlocked.Increment(ref CacheCount) % 50000  == 0)
            {
              ClearCache = 1;
            }

            if (t.Item2 == typeof(DateTimeOffset))
            {
              // This mirrors the DateTimeOffset writer above, using the XML round-trip format.
              return System.Xml.XmlConvert.ToDateTimeOffset(t.Item1);
            }

            var converter2 = TypeDescriptor.GetConverter(t.Item2);
            if (converter2 != null
              && converter2.CanConvertFrom(typeof(string))
              && converter2.CanConvertTo(typeof(string)))
            {
              return converter2.ConvertFromInvariantString(t.Item1);
            }

            throw new InvalidCastException("Type converter for " + t.Item2 + " cannot convert to and from string.");
          });
        }

        var destConverter = TypeDescriptor.GetConverter(type);
        if (destConverter != null
          && destConverter.CanConvertFrom(typeof(string))
          && destConverter.CanConvertTo(typeof(string)))
        {
          return destConverter.ConvertFromInvariantString(valueString);
        }

        throw new InvalidCastException("Type converter for " + type + " cannot convert to and from string.");
      }

      // This handles non-string values converting to a non-primitive type, through the destination
      // type's converter, using the invariant culture.
      var converter = TypeDescriptor.GetConverter(type);
      if (converter != null
        && converter.CanConvertFrom(value.GetType())
        && converter.CanConvertTo(value.GetType()))
      {
        return converter.ConvertFrom(context: null, System.Globalization.CultureInfo.InvariantCulture, value);
      }

      throw new InvalidCastException("No conversion found for " + value.GetType() + " to " + type + ".");
    }

    /// <summary>
    /// Returns an object of the specified type and whose value is equivalent to the specified object.
    /// </summary>
    /// <param name="typeCode">A <see cref="TypeCode"/> object that represents the type to which value is to be converted.</param>
    /// <param name="value">An object that implements the <see cref="IConvertible"/> interface,
    /// or <c>null</c> to convert <see langword="null"/> from a reference type.</param>
    /// <returns>The converted value.</returns>
    private static object? ChangeType(TypeCode typeCode, object? value)
    {
      // Null converts only to String, as null. Every other TypeCode throws, including Object.
      if (value is null)
      {
        if (typeCode == TypeCode.String)
        {
          return null;
        }

        throw new InvalidCastException("Cannot convert null to " + typeCode + ".");
      }

      if (value is string valueString)
      {
        switch (typeCode)
        {
          case TypeCode.Boolean:
            // Only space, tab, CR and LF are trimmed, which is narrower than string.Trim().
            valueString = valueString.Trim(WhitespaceChars);
            // The exact lowercase forms are tested first with ordinal equality, before the
            // case-insensitive checks, which cost more.
            if (valueString == "1" || valueString == "true") { return BooleanBoxes.TrueBox; }
            if (valueString == "0" || valueString == "false") { return BooleanBoxes.FalseBox; }
            if (string.Equals(valueString, "true", StringComparison.OrdinalIgnoreCase)) { return BooleanBoxes.TrueBox; }
            if (string.Equals(valueString, "false", StringComparison.OrdinalIgnoreCase)) { return BooleanBoxes.FalseBox; }
            throw new FormatException(
              string.Format(
                System.Globalization.CultureInfo.InvariantCulture,
                "The string '{0}' is not a valid Boolean value.",
                valueString));
          case TypeCode.Char:
            // The XmlConvert parsers use XML Schema lexical rules and ignore the current culture.
            // For example, "1,5" is rejected as a double.
            return System.Xml.XmlConvert.ToChar(valueString);
          case TypeCode.SByte:
            return System.Xml.XmlConvert.ToSByte(valueString);
          case TypeCode.Byte:
            return System.Xml.XmlConvert.ToByte(valueString);
          case TypeCode.Int16:
            return System.Xml.XmlConvert.ToInt16(valueString);
          case TypeCode.UInt16:
            return System.Xml.XmlConvert.ToUInt16(valueString);
          case TypeCode.Int32:
            return System.Xml.XmlConvert.ToInt32(valueString);
          case TypeCode.UInt32:
            return System.Xml.XmlConvert.ToUInt32(valueString);
          case TypeCode.Int64:
            return System.Xml.XmlConvert.ToInt64(valueString);
          case TypeCode.UInt64:
            return System.Xml.XmlConvert.ToUInt64(valueString);
          case TypeCode.Single:
            return System.Xml.XmlConvert.ToSingle(valueString);
          case TypeCode.Double:
            return System.Xml.XmlConvert.ToDouble(valueString);
          case TypeCode.Decimal:
            return System.Xml.XmlConvert.ToDecimal(valueString);
          case TypeCode.DateTime:
            // RoundtripKind keeps the Kind that the text implies: a "Z" suffix gives Utc, an
            // offset gives Local, and no zone gives Unspecified.
            return System.Xml.XmlConvert.ToDateTime(valueString, System.Xml.XmlDateTimeSerializationMode.RoundtripKind);
          case TypeCode.String:
            return valueString;
          // The Object TypeCode returns the string unchanged.
          case TypeCode.Object:
            return valueString;
          case TypeCode.Empty:
          case TypeCode.DBNull:
            throw new InvalidCastException("Cannot convert string to " + typeCode + ".");
          default:
            throw new ArgumentOutOfRangeException(nameof(typeCode), typeCode, "Unknown TypeCode.");
        }
      }

      // Non-string values are written as invariant XML text, so the string branch above can parse
      // them back.
      if (typeCode == TypeCode.String)
      {
        switch (Type.GetTypeCode(value.GetType()))
        {
          case TypeCode.Boolean: return System.Xml.XmlConvert.ToString((bool)value);
          case TypeCode.Char: return System.Xml.XmlConvert.ToString((char)value);
          case TypeCode.SByte: return System.Xml.XmlConvert.ToString((sbyte)value);
          case TypeCode.Byte: return System.Xml.XmlConvert.ToString((byte)value);
          case TypeCode.Int16: return System.Xml.XmlConvert.ToString((short)value);
          case TypeCode.UInt16: return System.Xml.XmlConvert.ToString((ushort)value);
          case TypeCode.Int32: return System.Xml.XmlConvert.ToString((int)value);
          case TypeCode.UInt32: return System.Xml.XmlConvert.ToString((uint)value);
          case TypeCode.Int64: return System.Xml.XmlConvert.ToString((long)value);
          case TypeCode.UInt64: return System.Xml.XmlConvert.ToString((ulong)value);
          case TypeCode.Single: return System.Xml.XmlConvert.ToString((float)value);
          case TypeCode.Double: return System.Xml.XmlConvert.ToString((double)value);
          case TypeCode.Decimal: return System.Xml.XmlConvert.ToString((decimal)value);
          case TypeCode.DateTime: return System.Xml.XmlConvert.ToString((DateTime)value, System.Xml.XmlDateTimeSerializationMode.RoundtripKind);
          case TypeCode.String: return value;
          case TypeCode.Empty:
          case TypeCode.DBNull:
            throw new InvalidCastException("Cannot convert '" + value.GetType() + "' to string.");
          default:
            if (value is DateTimeOffset msdtOffset)
            {
              return System.Xml.XmlConvert.ToString(msdtOffset);
            }

            // This overload takes the instance, so any per-instance TypeDescriptor customisation
            // applies here, unlike the type-based lookup in ChangeType(Type, object).
            var sourceConverter = TypeDescriptor.GetConverter(value);
            if (sourceConverter != null
              && sourceConverter.CanConvertFrom(typeof(string))
              && sourceConverter.CanConvertTo(typeof(string)))
            {
              return sourceConverter.ConvertToInvariantString(value);
            }

            throw new InvalidCastException("Cannot convert '" + value.GetType() + "' to string.");
        }
      }

      // Every other non-string conversion falls through to Convert.ChangeType with the invariant
      // culture. It can throw InvalidCastException or OverflowException, for example when a value
      // of 300 is converted to Byte.
      return System.Convert.ChangeType(value, typeCode, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Returns an object of the specified type and whose value is equivalent to the specified object.
    /// </summary>
    /// <param name="typeCode">A <see cref="TypeCode"/> object that represents the type to which value is to be converted.</param>
    /// <param name="text">The text to convert.</param>
    /// <returns>The converted value.</returns>
    private static object ChangeType(TypeCode typeCode, ReadOnlySpan<char> text)
    {
      switch (typeCode)
      {
        case TypeCode.Boolean:
          // Unlike the string overload, this trims all Unicode whitespace, and it compares "true"
          // and "false" case-insensitively right away.
          text = text.Trim();
          if (text.Equals("1".AsSpan(), StringComparison.Ordinal) || text.Equals("true".AsSpan(), StringComparison.OrdinalIgnoreCase))
          {
            return BooleanBoxes.TrueBox;
          }

          if (text.Equals("0".AsSpan(), StringComparison.Ordinal) || text.Equals("false".AsSpan(), StringComparison.OrdinalIgnoreCase))
          {
            return BooleanBoxes.FalseBox;
          }
          throw new FormatException($"Failed to parse {text.ToString()} as a Boolean");
        case TypeCode.Char:
          // Char requires exactly one character. Unlike XmlConvert.ToChar, there is no trimming.
          if (text.Length != 1)
          {
            throw new FormatException($"The value {text.ToString()} is not a character since the length is not 1");
          }
          return text[0];
        case TypeCode.SByte:
          // The text must be copied into a string here, because XmlConvert accepts only strings.
          // This overload does not use the cache.
          return System.Xml.XmlConvert.ToSByte(text.ToString());
        case TypeCode.Byte:
          return System.Xml.XmlConvert.ToByte(text.ToString());
        case TypeCode.Int16:
          return System.Xml.XmlConvert.ToInt16(text.ToString());
        case TypeCode.UInt16:
          return System.Xml.XmlConvert.ToUInt16(text.ToString());
        case TypeCode.Int32:
          return System.Xml.XmlConvert.ToInt32(text.ToString());
        case TypeCode.UInt32:
          return System.Xml.XmlConvert.ToUInt32(text.ToString());
        case TypeCode.Int64:
          return System.Xml.XmlConvert.ToInt64(text.ToString());
        case TypeCode.UInt64:
          return System.Xml.XmlConvert.ToUInt64(text.ToString());
        case TypeCode.Single:
          return System.Xml.XmlConvert.ToSingle(text.ToString());
        case TypeCode.Double:
          return System.Xml.XmlConvert.ToDouble(text.ToString());
        case TypeCode.Decimal:
          return System.Xml.XmlConvert.ToDecimal(text.ToString());
        case TypeCode.DateTime:
          return System.Xml.XmlConvert.ToDateTime(text.ToString(), System.Xml.XmlDateTimeSerializationMode.RoundtripKind);
        case TypeCode.Object:
        case TypeCode.String:
          return text.ToString();
        case TypeCode.Empty:
        case TypeCode.DBNull:
          throw new InvalidCastException(Invariant($"Cannot convert '{text.ToString()}' to {typeCode}."));
        default:
          throw new ArgumentOutOfRangeException(nameof(typeCode), typeCode, "Unknown TypeCode.");
      }
    }

    /// <summary>
    /// Characters that are recognized and trimmed when parsing strings.
    /// </summary>
    private static readonly char[] WhitespaceChars = { ' ', '\t', '\n', '\r' };

    private static int CacheCount = 0;

    private static int ClearCache = 0;

    /// <summary>
    /// Cache for values converted from strings.
    /// </summary>
    private static readonly ConcurrentDictionary<(string, Type), object?> Cache =
      new ConcurrentDictionary<(string, Type), object?>();

    /// <summary>
    /// Format string used to log failures.
    /// </summary>
    private const string FailedToConvertFormat = "Failed to convert {0} to {1}.";
  }
}
