/*
 * Integer-indexed values returned as object, with their type given by PropertyType.
 */
using System;

namespace ZallaRen.Analytics.DynamicText
{
    public interface ICustomIndexedProperty
    {
        TypeCode PropertyType { get; }
        object this[int index] { get; }
    }
}
