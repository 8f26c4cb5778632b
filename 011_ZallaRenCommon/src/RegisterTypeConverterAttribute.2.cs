/*
 * An assembly-level attribute that may appear many times, pairing a type with a converter type and
 * storing both as read-only properties.
 */
using System;

namespace ZallaRen.Common;

[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
public sealed class RegisterTypeConverterAttribute : Attribute
{
    public RegisterTypeConverterAttribute(Type type, Type converterType)
    {
        Type = type;
        ConverterType = converterType;
    }

    public Type Type { get; }

    public Type ConverterType { get; }
}
