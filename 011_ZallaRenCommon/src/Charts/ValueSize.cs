/*
 * Pairs a chart value with its screen coordinate and radius, and widens integer-valued pairs to
 * double.
 */
using System;

namespace ZallaRen.Common.Charts;

public readonly record struct ValueSize<TValue>(TValue Value, double Coordinate, double Radius) where TValue : struct, IComparable<TValue>;

public static class ValueSizeExtensions {
	/// <summary>
	/// Only Value is converted; Coordinate and Radius are copied unchanged.
	/// </summary>
	public static ValueSize<double> ToDouble(this ValueSize<int> value)
		=> new(value.Value, value.Coordinate, value.Radius);
}
