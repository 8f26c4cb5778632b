/*
 * Pairs a comparable struct value with a coordinate and radius.
 */
using System;

namespace ZallaRen.WpfClient.ChartCommon
{
    /// <summary>
    /// Equality compares all three fields, as with any record struct.
    /// </summary>
    public readonly record struct ValueSize<TValue>(TValue Value, double Coordinate, double Radius) where TValue : struct, IComparable;
}
